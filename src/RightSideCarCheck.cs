/*
 * Raises a static flag while an AI car stays in this trigger; when the car leaves, the flag and
 * Player.IsStuntDone clear so another pass can count.
 */
using UnityEngine;

public class RightSideCarCheck : MonoBehaviour {

	public static bool isRightSideCar;
	void Start () {
		isRightSideCar=false;
	}
	void OnTriggerStay(Collider coll){
	
		if(coll.gameObject.tag=="AICar" && !Player.IsStuntDone)
			isRightSideCar=true;
		
	}
	void OnTriggerExit(Collider col){
	
		if(col.gameObject.tag=="AICar"){
			isRightSideCar=false;
			Player.IsStuntDone=false;
			
			
		}
	}

}
