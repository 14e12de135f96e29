/*
 * Spins a coin every physics step, pulls it toward the Player-tagged object while
 * Player.IsMagnetActive is set, and on contact with the player sends CoinCollected to the main
 * camera and then destroys itself.
 */
using UnityEngine;
using System.Collections;

public class Coin : MonoBehaviour {

	private Transform myTransform;
	private Transform player;

	// Use this for initialization
	void Start () {
		myTransform=transform;
		myTransform.rotation=Quaternion.Euler(0,Random.Range(0, 360),90);

		player=GameObject.FindGameObjectWithTag("Player").transform;
	}
	
	void FixedUpdate () {
		myTransform.RotateAround(myTransform.position,Vector3.up,7);

		// MoveTowards limits each step to 1.5 units, so the coin stops on the player's position
		// rather than passing it.
		if(Player.IsMagnetActive)
			myTransform.position=Vector3.MoveTowards(myTransform.position,player.position,1.5f);
	}

	void OnTriggerEnter(Collider coll)
	{
		if(coll.gameObject.tag=="Player")
		{
			Camera.main.SendMessage("CoinCollected");
			StartCoroutine (DestroyMe ());
		}
	}

	IEnumerator DestroyMe()
	{
		Destroy(gameObject);
		yield return true;
	}
}
