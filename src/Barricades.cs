/*
 * Scrolls a barricade toward negative z by one unit per physics step, scaled by the player's boost
 * multiplier, and destroys it once it passes z -40.
 */
using UnityEngine;
using System.Collections;

public class Barricades : MonoBehaviour {
	public float speed;
	private float accel;
	public int laneNumber;
	
	private Transform myTransform;
	
	// Use this for initialization
	void Start () {
		myTransform = transform;
	}
	
	void FixedUpdate () {
		myTransform.Translate (0, 0, -1f * Player.BoostMultiplier);
		
		if (myTransform.position.z < -40) {
			StartCoroutine (RemoveBarricade ());
		}
	}
	
	IEnumerator RemoveBarricade () {
		Destroy (gameObject);
		yield return true;
	}
	
	
}
