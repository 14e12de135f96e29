/*
 * Drives a car toward negative z at a per-lane speed scaled by Player.BoostMultiplier, can tween
 * it one lane sideways, and destroys it once it passes z = -40.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class CopCar : MonoBehaviour {

	public float speed;
	private float accel;
	public int laneNumber;
	private Transform myTransform;

	// Use this for initialization
	void Start () {
		// Speed is picked by exact x, so only the lane centres -8, -4, 0, 4 and 8 set it; any
		// other x keeps the speed set in the Inspector.
		if(transform.position.x==-8)
			speed=0.8f;
		else if(transform.position.x==-4)
			speed=0.5f;
		else if(transform.position.x==0)
			speed=1f;
		else if(transform.position.x==4)
			speed=0.6f;
		else if(transform.position.x==8)
			speed=0.7f;

		myTransform=transform;
	}


	IEnumerator SwitchLane(string WhereToTurn)
	{
		// The tween is relative: it shifts x by -4 or +4 and z by -BoostMultiplier over 0.1 s.
		if(WhereToTurn=="TurnLeft")
			HOTween.To(transform,0.1f,new TweenParms().Prop("position",new Vector3(-4,0,-1f*(Player.BoostMultiplier)),true).Ease(EaseType.Linear));
		else
			HOTween.To(transform,0.1f,new TweenParms().Prop("position",new Vector3(4,0,-1f*(Player.BoostMultiplier)),true).Ease(EaseType.Linear));

		// The wait matches the tween length, so the speed table below reads the x where the tween
		// finished.
		yield return new WaitForSeconds(0.1f);


		if(transform.position.x==-8)
			speed=0.8f;
		else if(transform.position.x==-4)
			speed=0.5f;
		else if(transform.position.x==0)
			speed=1f;
		else if(transform.position.x==4)
			speed=0.6f;
		else if(transform.position.x==8)
			speed=0.7f;

	}
	
	void FixedUpdate () {
		myTransform.Translate(0,0,-speed*(Player.BoostMultiplier));

		if(myTransform.position.z<-40)
			StartCoroutine(RemoveAICar());
	}

	void OnTriggerEnter(Collider coll)
	{
		// Touching another AI car or a barricade sets speed to 1, the highest value in the lane
		// table; WillCollideWithBarricade below does the same on request.
		if(coll.gameObject.tag=="AICar" || coll.gameObject.tag=="Barricade")
		{
			speed=1f;
		}
	}

	IEnumerator RemoveAICar()
	{
		Destroy(gameObject);
		yield return true;
	}

	public void WillCollideWithBarricade()
	{
		speed=1f;
	}
}
