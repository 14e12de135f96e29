/*
 * Sets a shared flag while a car tagged AICar stays in this trigger and Player.IsStuntDone is
 * false. When the car leaves, both flags are cleared.
 */
using UnityEngine;

public class LeftSideCarCheck : MonoBehaviour {

	public static bool isLeftSideCar=false;
	// Use this for initialization
	void Start () {
		isLeftSideCar=false;
	}
	
	void OnTriggerStay (Collider coll) {
		
		if(coll.gameObject.tag == "AICar" && !Player.IsStuntDone ) {
			isLeftSideCar=true;
		}		
	}
	
	void OnTriggerExit (Collider col) {
		if(col.gameObject.tag == "AICar" ) {
			isLeftSideCar=false;
			Player.IsStuntDone=false;
		}		
	}
}
