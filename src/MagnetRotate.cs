/*
 * Moves the object along -Z by Player.BoostMultiplier each physics step and destroys it once it
 * passes z = -40.
 */
using UnityEngine;

public class MagnetRotate : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
		transform.Translate(0,0,(-1)*Player.BoostMultiplier);
		if(transform.position.z < -40)
			Destroy(this.gameObject);
	}
}
