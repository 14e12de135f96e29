/*
 * Drives the player's van through one run. Start resets the shared static flags and counters,
 * sizes the boost bar from the bullet-time level, fits mesh, collider and near-miss markers to the
 * chosen van, and starts a between-cars check every 0.2 seconds. Each frame, Update turns a held
 * long tap into boost, which drains the meter and raises BoostMultiplier; without boost the
 * multiplier sinks, and device tilt steers the van. A collision either smashes a barricade while
 * boosting or ends the run. Magnet and shield pickups run one-second countdowns on Invoke timers,
 * and IsStuntDone is shared with RightSideCarCheck.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class Player : MonoBehaviour
{
	public Camera tk2dCam;
	public GameObject N2OAnim;
	public GameObject MagnetAnim;
	public GameObject CollisionAnim;
	public GameObject N2OBar;
	public tk2dSlicedSprite BoostMeter;
	public static int PlayerlaneNumber;
	public tk2dSprite Shadow;
	public GameObject Shield;
	public int MagnetSecondsPassed,ShieldSecondsPassed;
	public GameObject ReviveDialog;
	public int CoinsForRevive;
	public int NoOfRevives;
	private int TiltSensitivity;
	public GameObject NMFront;
	public GameObject NMBack;
	public int NoOfSideCars;
	public  static int PassedThroughCars;
	public static int BrokenBarricades;
	public GameObject PassedCars;
	public tk2dTextMesh CountdownText,CountdownText2;
	public tk2dTextMesh CoinForNMText,ReviveText;
	public Mesh Van1,Van2,Van3,Van4,Van5,Van6,Van7,Van8,Van9,Van10,Van11;
	private float touchTime;
	
	/// <summary>
	/// Static so other scripts can read them; Start resets each of these, since static values
	/// outlive the object and a new run would otherwise inherit them.
	/// </summary>
	public static float BoostMultiplier;
	public static bool IsBoosting,IsMagnetActive,IsShieldActive,IsStuntDone;
	public bool DisablePLayer;
	public bool IsSwiping;
	public ParticleSystem NearMissBoostIncrease;
	public ParticleSystem NearMissBoostIncrease2,SmashBarricades,FlyingNotes;
	private bool longPressDetected;
	private bool newTouch;
	/// <summary>
	/// Per-level tables indexed by GameConstants upgrade levels, and Start overwrites any inspector
	/// values. MagnetTime and ShieldTime hold seconds, bulletTime holds the full meter width and
	/// BoostMeterScales holds the N2O bar width.
	/// </summary>
	public int[] MagnetTime;
	public int[] bulletTime;
	public int[] ShieldTime;
	public int[] BoostMeterScales;
	public AudioClip SwipeSound;
	public AudioClip CrashSound;
	public AudioClip CollectSound;
	public AudioClip BangSound;
	public Transform magnetPanel;
	public Transform shieldPanel;
	
	void Start ()
	{
		IsMagnetActive=false;
		IsStuntDone=false;
		IsShieldActive=false;
		DisablePLayer=false;
		CoinsForRevive=100;
		PassedThroughCars=0;
		BrokenBarricades=0;
		NoOfRevives=0;
	
		// Long taps start a boost; the handler is removed on a crash and by DisableSwiping.
		Gesture.onLongTapE +=HandleonLongTapE;
		PlayerlaneNumber=0;
		BoostMultiplier = 1;
		IsBoosting=false;
		HOTween.Init(true,false,false);
		MagnetTime=new int[]{5,7,9,11,13,15,20};
		bulletTime=new int[]{50,75,100,125,150,175};
		BoostMeterScales=new int[]{265,390,515,640,765,890};
		ShieldTime=new int[]{7,9,11,13,15,17,20};
		
		// The bar and the meter share one level, which must be 0 to 5 here. At level 0 the bar is
		// 265 wide and the meter starts full at 50 units.
		N2OBar.gameObject.GetComponent<tk2dSlicedSprite>().dimensions=new Vector2(BoostMeterScales[GameConstants.CurrentBulletTimeLevel],40);
		BoostMeter.scale=new Vector2(bulletTime[GameConstants.CurrentBulletTimeLevel],1.8f);
	
		// Each van gets its own mesh, tilt value, collider size and near-miss marker positions.
		// Vans 8 and 10 keep the collider size set on the object, and only vans 3, 7 and 8 rescale
		// the shadow; any other value leaves the object as authored.
		if(GameConstants.CurrentVanSelected==1){
			GetComponent<MeshFilter>().mesh=Van1;
			TiltSensitivity=30;
			this.gameObject.GetComponent<BoxCollider>().size=new Vector3(2.5f,3,6.5f);
			NMFront.transform.localPosition=new Vector3(0,-0.2f,3.5f);
			NMBack.transform.localPosition=new Vector3(0,-0.2f,-3.5f);
			
		}
		else if(GameConstants.CurrentVanSelected==2){
			GetComponent<MeshFilter>().mesh=Van2;
			TiltSensitivity=35;
			this.gameObject.GetComponent<BoxCollider>().size=new Vector3(2.5f,3,6.2f);
			NMFront.transform.localPosition=new Vector3(0,-0.2f,3.5f);
			NMBack.transform.localPosition=new Vector3(0,-0.2f,-3.5f);
		}
		else if(GameConstants.CurrentVanSelected==3){
			GetComponent<MeshFilter>().mesh=Van3;
			TiltSensitivity=40;
			
			this.gameObject.GetComponent<BoxCollider>().size=new Vector3(2.6f,3,8.2f);
			NMFront.transform.localPosition=new Vector3(0,-0.2f,4.5f);
			NMBack.transform.localPosition=new Vector3(0,-0.2f,-4.5f);
			Shadow.scale=new Vector3(45,90,1);
		}
		else if(GameConstants.CurrentVanSelected==4){
			GetComponent<MeshFilter>().mesh=Van4;
			TiltSensitivity=45;
			this.gameObject.GetComponent<BoxCollider>().size=new Vector3(2.4f,3,6);
			NMFront.transform.localPosition=new Vector3(0,-0.2f,3.5f);
			NMBack.transform.localPosition=new Vector3(0,-0.2f,-3.5f);
		}
		else if(GameConstants.CurrentVanSelected==5){
			GetComponent<MeshFilter>().mesh=Van5;
			TiltSensitivity=50;
			this.gameObject.GetComponent<BoxCollider>().size=new Vector3(2.4f,3,5.7f);
			NMFront.transform.localPosition=new Vector3(0,-0.2f,3.5f);
			NMBack.transform.localPosition=new Vector3(0,-0.2f,-3.5f);
		}
		else if(GameConstants.CurrentVanSelected==6){
			GetComponent<MeshFilter>().mesh=Van6;
			TiltSensitivity=55;
			this.gameObject.GetComponent<BoxCollider>().size=new Vector3(2.4f,3,5.9f);
			NMFront.transform.localPosition=new Vector3(0,-0.2f,3.5f);
			NMBack.transform.localPosition=new Vector3(0,-0.2f,-3.5f);
		}
		else if(GameConstants.CurrentVanSelected==7){
			GetComponent<MeshFilter>().mesh=Van7;
			TiltSensitivity=60;
			this.gameObject.GetComponent<BoxCollider>().size=new Vector3(2,3,4.8f);
			NMFront.transform.localPosition=new Vector3(0,-0.2f,3f);
			NMBack.transform.localPosition=new Vector3(0,-0.2f,-3f);
			Shadow.scale=new Vector3(40,55,1);
		}
		else if(GameConstants.CurrentVanSelected==8){
			GetComponent<MeshFilter>().mesh=Van8;
			TiltSensitivity=65;
			NMFront.transform.localPosition=new Vector3(0,-0.2f,2.8f);
			NMBack.transform.localPosition=new Vector3(0,-0.2f,-2.8f);
			Shadow.scale=new Vector3(45,50,1);
		}
		else if(GameConstants.CurrentVanSelected==9){
			GetComponent<MeshFilter>().mesh=Van9;
			TiltSensitivity=70;
			this.gameObject.GetComponent<BoxCollider>().size=new Vector3(2.4f,3,5.7f);
			NMFront.transform.localPosition=new Vector3(0,-0.2f,3.5f);
			NMBack.transform.localPosition=new Vector3(0,-0.2f,-3.5f);
			
		}
		else if(GameConstants.CurrentVanSelected==10){
			GetComponent<MeshFilter>().mesh=Van10;
			TiltSensitivity=75;
			NMFront.transform.localPosition=new Vector3(0,-0.2f,3.5f);
			NMBack.transform.localPosition=new Vector3(0,-0.2f,-3.5f);
		}
		else if(GameConstants.CurrentVanSelected==11){
			GetComponent<MeshFilter>().mesh=Van11;
			TiltSensitivity=50;
			this.gameObject.GetComponent<BoxCollider>().size=new Vector3(2.5f,3,5.5f);
			NMFront.transform.localPosition=new Vector3(0,-0.2f,2.96f);
			NMBack.transform.localPosition=new Vector3(0,-0.2f,-2.96f);
		}
		InvokeRepeating("CheckinbetweenCars",0,0.2f);
		
		
	}
	
	/// <summary>
	/// During the tutorial only phase 3 reacts: it starts a boost from multiplier 1 and moves the
	/// tutorial to phase -1. Afterwards a long tap boosts unless timeScale is 0.
	/// </summary>
	void HandleonLongTapE (Tap tap)
	{
		if(!GameConstants.IsTutorialDone){
			if(Gameplay.AtTutPhase==3){
				BoostMultiplier=1;
				IsBoosting=true;
				Gameplay.AtTutPhase=-1;
				Camera.main.SendMessage("HideBoost");
			}
		}
		else{
		if(Time.timeScale>0){
		IsBoosting=true;
		}
		}
	}
	
	void Update()
	{
		
		// Lifting every finger ends a boost, so a boost lasts only while the long tap is held.
		if(Input.touchCount==0){
			IsSwiping=false;
			if(IsBoosting){
				IsBoosting=false;
			}
			
		}
		
		if(!IsBoosting) {
			IsBoosting=false;
			N2OAnim.SetActive(false);
			// Without boost, the multiplier falls 0.01 per frame down to a floor of 1 + level/10.
			// At level 3 it stops once below 1.3, near 1.29. Below the floor it is left alone, so
			// after a crash sets it to 0 it stays 0.
			if(BoostMultiplier>= 1+ (Gameplay.CurrentLevel/10f)){
				BoostMultiplier-=0.01f;
				
			}
		
		}
		if(IsBoosting){
		
			// The meter loses one unit per frame while its width is not negative, and the
			// multiplier climbs 0.02 per frame up to level × 2.2 (from 1 to about 2.22 at level
			// 1). Once the width drops below zero, boosting stops until a near miss refills the
			// meter.
			if(BoostMeter.scale.x>=0){
				if(BoostMultiplier<=(Gameplay.CurrentLevel)*2.2f){
					BoostMultiplier+=0.02f;
					
				}
				if(!N2OAnim.gameObject.activeSelf){
					N2OAnim.SetActive(true);
				}
				
				BoostMeter.scale-=new Vector3(1,0,0);
				IsBoosting=true;
			
			}
			else{
				IsBoosting=false;
				
				N2OAnim.SetActive(false);
				
			}
			
		}
		if(DisablePLayer)
			return;
		Vector2 dir = Vector2.zero;
		
		// Only sideways tilt is used. Normalising caps |x| at 1, so the van moves at most 50 units
		// per second before the clamp.
		dir.x = Input.acceleration.x;
		dir.y =0.0f;
		if (dir.sqrMagnitude > 1)
			dir.Normalize();
		dir *= Time.deltaTime;
		
		//Move the object
		transform.Translate (dir*50);
		// Keeps the van within x −8 to 8; assigning a Vector2 also sets z to 0.
		transform.position=new Vector2(Mathf.Clamp(transform.position.x,-8,8),transform.position.y);
	}
	void OnCollisionEnter(Collision coll){
		// While the shield is up, the collider is a trigger and collisions are ignored here as
		// well.
		if(!IsShieldActive){
			if(coll.gameObject.name!="Road" && coll.gameObject.tag !="Rubble"){
					
					// The tag is compared in lower case, so "Barricade" and "barricade" both
					// count.
					if(IsBoosting && coll.gameObject.tag.ToLower()=="barricade"){		//boost if hit a barricade
					Time.timeScale=0.5f;
					if(GameConstants.IsSoundEnabled){
					Camera.main.GetComponent<AudioSource>().PlayOneShot(BangSound);
					}
					if(SmashBarricades.isStopped){
					SmashBarricades.Play(true);
					}
					SmashBarricades.transform.position=new Vector3(coll.contacts[0].point.x,3.6f,coll.contacts[0].point.z);
					// Every barricade needs a child named Rubble whose children all have
					// rigidbodies. The rubble is detached before its parent is hidden, so it stays
					// active and can fly apart.
					Transform rubbleObj=coll.transform.Find("Rubble");
					
					rubbleObj.parent=null;
					rubbleObj.gameObject.SetActive(true);
					
					coll.gameObject.SetActive(false);
					for(int i=0;i<rubbleObj.childCount;i++){
					rubbleObj.GetChild(i).rigidbody.AddExplosionForce(75f,coll.transform.position,9f,6f,ForceMode.Impulse);
					}
					BrokenBarricades++;
					StartCoroutine("DestroyRubble",rubbleObj);
					UDAnalytics.LogEvent("Object Boosted Into","Object",coll.gameObject.name);
					
				}
				else if(!DisablePLayer){
				if(GameConstants.IsSoundEnabled){
					Camera.main.GetComponent<AudioSource>().PlayOneShot(CrashSound);
					}
					// A crash locks steering, stops the boost and unhooks the long tap before the
					// game-over message goes out half a second later; a crashed van crashes no more.
					DisablePLayer=true;
					Handheld.Vibrate();
					BoostMultiplier=0;
					IsBoosting=false;
					Gesture.onLongTapE -=HandleonLongTapE;
					UDAnalytics.LogEvent("Collided","Object",coll.gameObject.tag);
					Invoke("GoToWinscreen",0.5f);
					CollisionAnim.SetActive(true);
					CollisionAnim.transform.position=new Vector3(coll.contacts[0].point.x,3.6f,coll.contacts[0].point.z);
				}
			}
		}
	}
		
	/// <summary>
	/// WaitForSeconds counts scaled time, so at timeScale 0.5 the 0.65 s pause lasts about 1.3 real
	/// seconds before normal speed returns and the pieces are destroyed.
	/// </summary>
	IEnumerator DestroyRubble(Transform rubbleObj){
	
		UDAnalytics.LogEvent("Broke  Barricade");
		yield return new  WaitForSeconds(0.65f);
		Time.timeScale=1;
		CollisionAnim.SetActive(false);
		Destroy(rubbleObj.gameObject);
	
	}
	void GoToWinscreen()
	{
		Camera.main.SendMessage("GameOver");
	}
	
	void ActivateMagnet ()
	{
		
		// Until the magnet tutorial is over, a pickup only notifies the camera and grants no
		// magnet.
		if(!GameConstants.ISMagnetTutorialOver){
			Camera.main.SendMessage("FirstMagnetCollected");
			return;
		}
		// A magnet picked up while one is active starts afresh: the earlier one's timers stop.
		CancelInvoke("MagnetCountdown");
		CancelInvoke("BlinkMagnetText");
		CancelInvoke("CancelMagnet");
		
		// Blinking can leave the text renderer off, so it is switched back on and reset to white.
		CountdownText.gameObject.renderer.enabled=true;
		CountdownText.color=Color.white;
		if(GameConstants.IsSoundEnabled){
		Camera.main.audio.PlayOneShot(CollectSound);
		}

		IsMagnetActive=true;
		MagnetAnim.SetActive(true);
		MagnetSecondsPassed=0;
		CountdownText.text=MagnetTime[GameConstants.CurrentMagnetLevel].ToString();
		CountdownText.Commit();
		// The countdown ticks at once and then every second, and CancelMagnet ends it after the
		// level's seconds. At level 0 the text reads 5, 4, 3 at 0, 1 and 2 seconds.
		InvokeRepeating("MagnetCountdown",0,1);
		Invoke("CancelMagnet",MagnetTime[GameConstants.CurrentMagnetLevel]);
		magnetPanel.gameObject.SetActive(true);
		UDAnalytics.LogEvent("Magnet Collected");
		
		
	}
	
	void MagnetCountdown ()
	{
		CountdownText.text=(MagnetTime[GameConstants.CurrentMagnetLevel]-MagnetSecondsPassed).ToString();
		CountdownText.Commit();
		// With three seconds left, the text turns red and blinks every 0.2 s until the magnet is
		// cancelled.
		if(MagnetTime[GameConstants.CurrentMagnetLevel]-MagnetSecondsPassed==3){
			CountdownText.color=Color.red;
				InvokeRepeating("BlinkMagnetText",0,0.2f);
		}
		MagnetSecondsPassed++;
	}
	
	void CancelMagnet ()
	{
		IsMagnetActive=false;
		MagnetAnim.SetActive(false);
		
		CountdownText.text=string.Empty;
		CountdownText.Commit();
		CancelInvoke("BlinkMagnetText");
		magnetPanel.gameObject.SetActive(false);
		CancelInvoke("MagnetCountdown");
		
	}
	
	void ActivatShield ()
	{	
		if(!GameConstants.ISShieldTutorialOver){
			Camera.main.SendMessage("FirstShieldCollected");
			return;
		}
		// A shield picked up while one is active starts afresh: the earlier one's timers stop.
		CancelInvoke("ShieldCountdown");
		CancelInvoke("BlinkShieldText");
		CancelInvoke("CancelShield");
		CountdownText2.gameObject.renderer.enabled=true;
		CountdownText2.color=Color.white;
		// Forces normal speed, which cuts short a barricade or SlowTheTime slowdown.
		Time.timeScale=1;
		if(GameConstants.IsSoundEnabled){
		Camera.main.audio.PlayOneShot(CollectSound);
		}
		IsShieldActive=true;
		Shield.SetActive(true);
		// A trigger collider produces no collisions, so the van passes through traffic while
		// shielded; CancelShield restores it.
		transform.gameObject.GetComponent<BoxCollider>().isTrigger=true;
		ShieldSecondsPassed=0;
		CountdownText2.text=ShieldTime[GameConstants.CurrentShieldLevel].ToString();
		CountdownText2.Commit();
		InvokeRepeating("ShieldCountdown",0,1);
		Invoke("CancelShield",ShieldTime[GameConstants.CurrentShieldLevel]);
		shieldPanel.gameObject.SetActive(true);
		UDAnalytics.LogEvent("Shield Collected");
	}
	
	void ShieldCountdown ()
	{
		CountdownText2.text=(ShieldTime[GameConstants.CurrentShieldLevel]-ShieldSecondsPassed).ToString();
		if(ShieldTime[GameConstants.CurrentShieldLevel]-ShieldSecondsPassed==3){
			CountdownText2.color=Color.red;
			InvokeRepeating("BlinkShieldText",0,0.2f);
		}
		CountdownText2.Commit();
		ShieldSecondsPassed++;
	}
	
	void CancelShield ()
	{
		IsShieldActive=false;
		transform.gameObject.GetComponent<BoxCollider>().isTrigger=false;
		CancelInvoke("ShieldCountdown");
		CancelInvoke("BlinkShieldText");
		CountdownText2.text=string.Empty;
		CountdownText2.Commit();
		Shield.SetActive(false);
		
		shieldPanel.gameObject.SetActive(false);
	}

	
	/// <summary>
	/// Near misses during a shield or a boost earn nothing; otherwise they give the coins and 25
	/// units of meter, capped at the level's bullet time.
	/// </summary>
	void BoostIncreased (int coins)
	{
		if(!IsShieldActive && !IsBoosting){
			Gameplay.NearMissCount++;
			Gameplay.LevelCoinsCollected+=coins;
			NearMissBoostIncrease.Play(true);
			NearMissBoostIncrease2.Play();
			
			CoinForNMText.text="+"+coins;
			CoinForNMText.Commit();
			HOTween.Restart("CoinsForNearMiss");
			if(GameConstants.IsSoundEnabled){
			Camera.main.GetComponent<AudioSource>().PlayOneShot(CollectSound);
			}

			// With a full meter of 50 at level 0, a near miss at 40 gives 65, and the next check
			// clamps it to 50. A meter already at 50 also gets +25 and is clamped back.
			if(BoostMeter.scale.x<=bulletTime[GameConstants.CurrentBulletTimeLevel]){
				BoostMeter.scale=new Vector3(BoostMeter.scale.x+25,BoostMeter.scale.y,BoostMeter.scale.z);
			}
			if(BoostMeter.scale.x>bulletTime[GameConstants.CurrentBulletTimeLevel]){
				BoostMeter.scale=new Vector2(bulletTime[GameConstants.CurrentBulletTimeLevel],BoostMeter.scale.y);
			}
			
			
		}
	}
	
	/// <summary>
	/// Time is halved only when it runs at full speed, so this never stacks with another slowdown.
	/// Invoke counts scaled time, so the 3 s wait is about 6 real seconds.
	/// </summary>
	void SlowTheTime ()
	{
		if(Time.timeScale==1){
			Time.timeScale=0.5f;
			Invoke("NormalTime",3);
		}
	}

	void NormalTime(){

		Time.timeScale=1;
	}
	/// <summary>
	/// Unhooks the long tap so no new boost can start; a running boost still ends when touches
	/// lift.
	/// </summary>
	void DisableSwiping ()
	{
		Gesture.onLongTapE -=HandleonLongTapE;
	}
	
	void BlinkMagnetText ()
	{
		CountdownText.gameObject.renderer.enabled=!CountdownText.gameObject.renderer.enabled;
	}
	
	void BlinkShieldText ()
	{
		CountdownText2.gameObject.renderer.enabled=!CountdownText2.gameObject.renderer.enabled;
	}
	
	/// <summary>
	/// Counts one stunt when both side sensors report an AI car. IsStuntDone then blocks repeats
	/// until RightSideCarCheck sees a car leave, and nothing runs while Gameplay.IsGamePaused is
	/// set.
	/// </summary>
	void CheckinbetweenCars ()
	{
		if(!Gameplay.IsGamePaused){
					if(!IsStuntDone){
						if(LeftSideCarCheck.isLeftSideCar && RightSideCarCheck.isRightSideCar){
							IsStuntDone=true;	
							PassedCars.SetActive(true);
							
							HOTween.Restart("PassedbwCars");
							PassedThroughCars++;
							
	
							
							if(GameConstants.IsSoundEnabled){
							Camera.main.GetComponent<AudioSource>().PlayOneShot(CollectSound);
							}
						}
					}	
		}
	}
	
	void HidePassedBwCars ()
	{
		PassedCars.SetActive(false);	
	}
}
