/*
 * A magnet pickup that spins 10 degrees about its own vertical axis each physics step and powers
 * up the player on contact.
 */
using UnityEngine;

public class Magnet : MonoBehaviour {

	Transform myTransform;

	// Use this for initialization
	void Start () {
		myTransform = transform;
	}
	
	void FixedUpdate () {
		myTransform.RotateAround(myTransform.position, Vector3.up, 10);
	}
	
	void OnTriggerEnter(Collider coll)
	{
		if(coll.gameObject.tag == "Player")
		{
			coll.gameObject.SendMessage("ActivateMagnet");
			Gameplay.MagnetCollected ++;
			PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_MAGNET", true);
			// Destroys the parent so the whole pickup is removed, not just this trigger.
			Destroy(this.transform.parent.gameObject);
		}
	}
}
