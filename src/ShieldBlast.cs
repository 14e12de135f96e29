/*
 * Knocks cars and buses off the road when they enter this trigger. Each car whose AICar is still
 * enabled pays one coin, counts toward blast achievements and becomes a loose physics body.
 */
using UnityEngine;

public class ShieldBlast : MonoBehaviour {

	public Transform prefabBzz;
	public GameObject CoinsForBlast;
	public AudioClip BlastSound;
	void Start () {
	
	}
	void OnTriggerEnter(Collider coll){
	
		// Matching is by object name, so any car or bus must carry AICar, DestroyThisObject, a
		// rigidbody and a child named Shadow.
		if(coll.name.ToLower().StartsWith("car") || coll.name.ToLower().StartsWith("bus")){
		
			// Disabling AICar below marks the car as blasted, so entering the trigger again earns
			// nothing.
			if(coll.GetComponent<AICar>().enabled){
			
				Instantiate(CoinsForBlast,new Vector3(0,22,-19),Quaternion.Euler(60,0,0));
            	Gameplay.LevelCoinsCollected+=1;
				Gameplay.CurrentBlastedCars+=1;
				// Achievements unlock only at the exact counts 5, 10, 20 and 30, which the
				// one-step counter passes through.
				if(Gameplay.CurrentBlastedCars==5){
				PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_BLAST_5_CARS",true);
				}
				if(Gameplay.CurrentBlastedCars==10){
				PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_BLAST_10_CARS",true);
				}
				if(Gameplay.CurrentBlastedCars==20){
				PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_BLAST_20_CARS",true);
				}
				if(Gameplay.CurrentBlastedCars==30){
				PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_BLAST_30_CARS",true);
				}
            	Camera.main.SendMessage("CoinCollected");
				if(GameConstants.IsSoundEnabled){
				Camera.main.GetComponent<AudioSource>().PlayOneShot(BlastSound);
				}
				Instantiate(prefabBzz,coll.transform.position,prefabBzz.rotation);
				coll.GetComponent<AICar>().enabled=false;
				coll.GetComponent<DestroyThisObject>().enabled=true;
				coll.transform.Find("Shadow").gameObject.SetActive(false);
				// Freeing the constraints and turning on gravity let the impulses throw and tumble
				// the car, and the −2000 push on z sends it backward.
				coll.rigidbody.constraints=RigidbodyConstraints.None;
				coll.rigidbody.AddExplosionForce(2500,transform.position,9f,15,ForceMode.Impulse);
				coll.rigidbody.AddForce(0,0,-2000,ForceMode.Impulse);
				coll.rigidbody.useGravity=true;
				coll.gameObject.SendMessageUpwards("BlastedCar");
				UDAnalytics.LogEvent("Shield Blasted Car");
			}
		}
	
	}

}
