/*
 * Moves a traffic car toward negative z each physics step and destroys it once it passes z -40.
 * Start picks its speed from its exact starting x lane, keeping the Inspector value otherwise;
 * touching another AICar or Barricade trigger sets speed to 1.
 */
using UnityEngine;
using System.Collections;

public class AICar : MonoBehaviour {
	public float speed;
	private float accel;
	public int laneNumber;
	
	private Transform myTransform;
	
	// Use this for initialization
	void Start () {
		myTransform = transform;
		
		// motorbike
		if (myTransform.position.x == -8f) {
			speed = .8f;
		// racing
		} else if (myTransform.position.x == -4f) {
			speed = .5f;
		// small
		} else if (myTransform.position.x == 0f) {
			speed = .77f;
		// truck
		} else if (myTransform.position.x == 4f) {
			speed = .6f;
		// bus
		} else if (myTransform.position.x == 8f) {
			speed = .7f;
		}
	}
	
	void FixedUpdate () {
		// The step is scaled by the player's shared boost multiplier, so speed .5 with multiplier
		// 2 moves 1 unit per physics step.
		myTransform.Translate (0, 0, -speed * Player.BoostMultiplier);
		
		if (myTransform.position.z < -40) {
			StartCoroutine (RemoveAICar ());
		}
	}
	
	IEnumerator RemoveAICar () {
		Destroy (gameObject);
		yield return true;
	}
	
	void OnTriggerEnter (Collider coll) {
		if (coll.gameObject.tag == "AICar" || coll.gameObject.tag == "Barricade") {
			speed = 1f;
		}
	}
	
	void BlastedCar () {
		Invoke ("RemoveAICar", 1.5f);
	}
}
