/*
 * Moves a coin group toward negative z each physics step at Player.BoostMultiplier and destroys it
 * once it passes z = -60.
 */
using UnityEngine;
using System.Collections;

public class CoinWave : MonoBehaviour {

	private Transform myTransform;

	// Use this for initialization
	void Start () {
		myTransform=transform;
	}
	
	void FixedUpdate () {
		myTransform.Translate(0,0,-1f*(Player.BoostMultiplier));

		if(myTransform.position.z<-60)
			StartCoroutine(DestroyMe());
	}

	IEnumerator DestroyMe()
	{
		Destroy(gameObject);
		yield return true;
	}
}
