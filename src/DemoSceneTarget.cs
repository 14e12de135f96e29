/*
 * On any trigger entry, emits 30 randomly coloured particles at the target's position, then on the
 * next frame moves the target to a random point within the X and Y bounds at z 0.
 */
using UnityEngine;
using System.Collections;

public class DemoSceneTarget : MonoBehaviour {
	public ParticleSystem hitEffect;
	public float minX = -5f;
	public float maxX = 8f;
	public float minY = -4f;
	public float maxY = 4f;
	
	IEnumerator OnTriggerEnter () {
		hitEffect.transform.position = transform.position;
		
		hitEffect.startColor = new Color (Random.Range (0.0f,1.0f), Random.Range(0.0f, 1.0f), Random.Range (0.0f,1.0f));
		hitEffect.Emit(30);
		
		yield return null;
		
		Vector3 pos = new Vector3 (Random.Range(minX, maxX), Random.Range(minY, maxY), 0);
		transform.position = pos;
	}
}
