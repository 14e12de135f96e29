/*
 * Counts a near miss whenever a non-coin collider leaves this trigger while the boost multiplier
 * is above zero. Achievements unlock on the first miss and again on every miss from 25 and from 50
 * on. A boost of 10 is sent upward for an object named bus, and 5 for anything else.
 */
using UnityEngine;

public class CheckNearMiss : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerExit (Collider coll) {
		if (coll.gameObject.tag != "Coin" && Player.BoostMultiplier > 0f) {
			GameConstants.NEAR_MISS_COUNT++;
			if (GameConstants.NEAR_MISS_COUNT == 1) {
				PlayGameServices.unlockAchievement ("YOUR_EVADER_ACHIEVEMENT_ID", true);
			}
			if (GameConstants.NEAR_MISS_COUNT >= 50) {
				PlayGameServices.unlockAchievement ("YOUR_MASTER_ACHIEVEMENT_ID", true);
			}
			if (GameConstants.NEAR_MISS_COUNT >= 25) {
				PlayGameServices.unlockAchievement ("YOUR_EXPERT_ACHIEVEMENT_ID", true);
			}
			
			UDAnalytics.LogEvent ("Near Miss");
			if (coll.gameObject.name.ToLower () == "bus") {
				SendMessageUpwards ("BoostIncreased", 10);
			} else {
				SendMessageUpwards ("BoostIncreased", 5);
			}
		}
	}
}
