using UnityEngine;

public class LogoRotate : MonoBehaviour {
	bool ShouldRotate;
	float RotateSpeed;
	float Damp;
	
	// Use this for initialization
	void Start () {
		ShouldRotate = false;
		RotateSpeed = 38;
		Damp = 0.95f;
		
		// The logo stays still for 1.2 seconds first.
		Invoke ("RotateLogo", 1.2f);
	}
	
	void RotateLogo () {
		ShouldRotate = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (ShouldRotate) {
			// Damping is applied each frame, so the spin slows as 38, 36.1, 34.3 degrees and so
			// on.
			RotateSpeed *= Damp;
			transform.Rotate (0f, RotateSpeed, 0f);
		}
	}
}
