/*
 * Shakes this object once, starting when the scene starts. DoShake saves the current pose and sets
 * the intensity to 0.5. Each frame, Update then offsets the position within that radius and
 * jitters the rotation slightly.
 */
using UnityEngine;

public class ShakeGameobject : MonoBehaviour {
	public bool Shaking;
	float ShakeDecay;
	float ShakeIntensity;
	Vector3 OriginalPos;
	Quaternion OriginalRot;
	// Use this for initialization
	void Start () {
		Shaking = false;
		DoShake ();
	}
	
	// Update is called once per frame
	void Update () {
		if (ShakeIntensity > 0){
			transform.position = OriginalPos + UnityEngine.Random.insideUnitSphere * ShakeIntensity;
			transform.rotation = new Quaternion(
				OriginalRot.x + UnityEngine.Random.Range(-0.001f, 0.001f) * .01f,
				OriginalRot.y + UnityEngine.Random.Range(-0.001f, 0.001f) * .01f,
				OriginalRot.z + UnityEngine.Random.Range(-0.001f, 0.001f) * .01f,
				OriginalRot.w + UnityEngine.Random.Range(-0.001f, 0.001f) * .01f);
			// The intensity drops 0.001 per frame, so 0.5 reaches zero after about 500 frames.
			// After that, Update leaves the last random offset in place.
			ShakeIntensity -= ShakeDecay;
		}
	}
	public void DoShake(){
		OriginalPos = transform.position;
		OriginalRot = transform.rotation;
		ShakeIntensity = .5f;
		ShakeDecay = 0.001f;
		Shaking = true;
	}
}
