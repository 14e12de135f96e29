/*
 * Flips the renderer's visibility, then schedules itself again after a random 0.1 to 0.3 seconds.
 */
using UnityEngine;

public class LightBlink : MonoBehaviour {
	// Use this for initialization
	void Start () {
		blinking ();
	}
	
	void blinking () {
		renderer.enabled = !renderer.enabled;
		
		Invoke ("blinking", Random.Range (0.1f, 0.3f));
	}
}
