/*
 * Spins the pickup 10 degrees per physics step. On touching the player, it starts the player's
 * shield, counts it, unlocks an achievement and destroys its parent object.
 */
using UnityEngine;

public class Shield : MonoBehaviour {

	void Start () {
	
	}
	void FixedUpdate(){
		transform.RotateAround(transform.position,Vector3.up,10);
	}
	void OnTriggerEnter(Collider coll){
	if(coll.gameObject.tag=="Player"){
		coll.gameObject.SendMessage("ActivatShield");
		Gameplay.ShieldCollected++;
		PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_SHIELD_COLLECTED",true);
		Destroy(transform.parent.gameObject);
		}
	}
}
