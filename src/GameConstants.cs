/*
 * Keeps game settings and progress in static properties backed by PlayerPrefs keys. Integer
 * properties read 0 for a key that was never set. Boolean properties store 1 or 0 and read true
 * only for 1, so every flag starts out false. Most setters call PlayerPrefs.Save straight away,
 * but the near-miss, level-reached, store-introduced and per-mission setters leave the write to a
 * later Save.
 */
using UnityEngine;
using System;

public class GameConstants : MonoBehaviour {

	/// <summary>
	/// Removes every key, including purchases and the high score, and then saves, so later reads
	/// return 0, false or the LastStartTicks fallback.
	/// </summary>
	public static void DeleteData()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
	}

	public static int GamePlayCount
	{
		get{
			// Before the first write this reads 0, so a first increment stores 1.
			return PlayerPrefs.GetInt("GAME_PLAY_COUNT");
		}
		set{
			PlayerPrefs.SetInt("GAME_PLAY_COUNT", value);
			PlayerPrefs.Save();
		}
	}


	public static bool IsSoundEnabled
	{
		get{
			// Any stored value other than 1, such as 2, reads as false, so sound counts as off
			// until something sets it true.
			return PlayerPrefs.GetInt("IS_SOUND_ENABLED")==1;
		}
		set{
			PlayerPrefs.SetInt("IS_SOUND_ENABLED", value?1:0);
			PlayerPrefs.Save();
		}
	}
	public static bool IsFreezeTutorialDone
	{
		get{
			// Each tutorial flag reads false on a fresh store, so every tutorial counts as not
			// done until its setter runs.
			return PlayerPrefs.GetInt("IS_FREEZE_TUT_OVER")==1;
		}
		set{
			PlayerPrefs.SetInt("IS_FREEZE_TUT_OVER", value?1:0);
			PlayerPrefs.Save();
		}
	}
	public static bool IsNewCarGiven
	{
		get{
			return PlayerPrefs.GetInt("IS_NEW_CAR_GIVEN")==1;
		}
		set{
			PlayerPrefs.SetInt("IS_NEW_CAR_GIVEN", value?1:0);
			PlayerPrefs.Save();
		}
	}
	public static bool ISMagnetTutorialOver
	{
		get{
			return PlayerPrefs.GetInt("IS_MAGNET_TUTORIAL_OVER")==1;
		}
		set{
			PlayerPrefs.SetInt("IS_MAGNET_TUTORIAL_OVER", value?1:0);
			PlayerPrefs.Save();
		}
	}
	public static bool ISShieldTutorialOver
	{
		get{
			return PlayerPrefs.GetInt("IS_SHIELD_TUTORIAL_OVER")==1;
		}
		set{
			PlayerPrefs.SetInt("IS_SHIELD_TUTORIAL_OVER", value?1:0);
			PlayerPrefs.Save();
		}
	}
	public static int VideoViewedCoinPack
	{
		get{
			// A plain counter: the setter stores whatever int it is given, with no range check.
			return PlayerPrefs.GetInt("VIDEO_VIEWED_COINS_PACK");
		}
		set{
			PlayerPrefs.SetInt("VIDEO_VIEWED_COINS_PACK", value);
			PlayerPrefs.Save();
		}
	}
	public static int VideoViewedGemsPack
	{
		get{
			return PlayerPrefs.GetInt("VIDEO_VIEWED_GEMS_PACK");
		}
		set{
			PlayerPrefs.SetInt("VIDEO_VIEWED_GEMS_PACK", value);
			PlayerPrefs.Save();
		}
	}
	public static int TotalCoins
	{
		get{
			// Balances are stored as 32-bit ints, so callers work out the new total before
			// assigning it; nothing here adds or clamps.
			return PlayerPrefs.GetInt("TOTAL_COINS");
		}
		set{
			PlayerPrefs.SetInt("TOTAL_COINS", value);
			PlayerPrefs.Save();
		}
	}
	public static int TotalGems
	{
		get{
			return PlayerPrefs.GetInt("TOTAL_GEMS");
		}
		set{
			PlayerPrefs.SetInt("TOTAL_GEMS", value);
			PlayerPrefs.Save();
		}
	}
	public static int TotalDistance
	{
		get{
			return PlayerPrefs.GetInt("TOTAL_DISTANCE");
		}
		set{
			PlayerPrefs.SetInt("TOTAL_DISTANCE", value);
			PlayerPrefs.Save();
		}
	}
	public static int HighScore
	{
		get{
			// Whatever is assigned is stored as given; no comparison with the stored value is made
			// here.
			return PlayerPrefs.GetInt("HIGH_SCORE");
		}
		set{
			PlayerPrefs.SetInt("HIGH_SCORE", value);
			PlayerPrefs.Save();
		}
	}

	

	public static int CurrentMagnetLevel
	{
		get{
			// The upgrade levels below all start at 0 on a fresh store.
			return PlayerPrefs.GetInt("MAGNET_LEVEL");
		}
		set{
			PlayerPrefs.SetInt("MAGNET_LEVEL", value);
			PlayerPrefs.Save();
		}
	}
	public static int CurrentBulletTimeLevel
	{
		get{
			return PlayerPrefs.GetInt("BULLETTIME_LEVEL");
		}
		set{
			PlayerPrefs.SetInt("BULLETTIME_LEVEL", value);
			PlayerPrefs.Save();
		}
	}
	public static int CurrentShieldLevel
	{
		get{
			return PlayerPrefs.GetInt("SHIELD_LEVEL");
		}
		set{
			PlayerPrefs.SetInt("SHIELD_LEVEL", value);
			PlayerPrefs.Save();
		}
	}
	public static int CurrentVanSelected
	{
		get{
			// Holds a van index and reads 0 if it was never set.
			return PlayerPrefs.GetInt("CURRENT_VAN");
		}
		set{
			PlayerPrefs.SetInt("CURRENT_VAN", value);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// This class has purchase flags for vans 2 to 10 only; there is no flag for the first van.
	/// </summary>
	public static bool IsVan2Purchased
	{
		get{
			return PlayerPrefs.GetInt("IS_VAN2_PURCHASED")==1;
		}
		set{
			PlayerPrefs.SetInt("IS_VAN2_PURCHASED", value?1:0);
			PlayerPrefs.Save();
		}
	}
	public static bool IsVan3Purchased
	{
		get{
			return PlayerPrefs.GetInt("IS_VAN3_PURCHASED")==1;
		}
		set{
			PlayerPrefs.SetInt("IS_VAN3_PURCHASED", value?1:0);
			PlayerPrefs.Save();
		}
	}
	public static bool IsVan4Purchased
	{
		get{
			return PlayerPrefs.GetInt("IS_VAN4_PURCHASED")==1;
		}
		set{
			PlayerPrefs.SetInt("IS_VAN4_PURCHASED", value?1:0);
			PlayerPrefs.Save();
		}
	}
	public static bool IsVan5Purchased
	{
		get{
			return PlayerPrefs.GetInt("IS_VAN5_PURCHASED")==1;
		}
		set{
			PlayerPrefs.SetInt("IS_VAN5_PURCHASED", value?1:0);
			PlayerPrefs.Save();
		}
	}
	public static bool IsVan6Purchased
	{
		get{
			return PlayerPrefs.GetInt("IS_VAN6_PURCHASED")==1;
		}
		set{
			PlayerPrefs.SetInt("IS_VAN6_PURCHASED", value?1:0);
			PlayerPrefs.Save();
		}
	}
	public static bool IsVan7Purchased
	{
		get{
			return PlayerPrefs.GetInt("IS_VAN7_PURCHASED")==1;
		}
		set{
			PlayerPrefs.SetInt("IS_VAN7_PURCHASED", value?1:0);
			PlayerPrefs.Save();
		}
	}
	public static bool IsVan8Purchased
	{
		get{
			return PlayerPrefs.GetInt("IS_VAN8_PURCHASED")==1;
		}
		set{
			PlayerPrefs.SetInt("IS_VAN8_PURCHASED", value?1:0);
			PlayerPrefs.Save();
		}
	}
	public static bool IsVan9Purchased
	{
		get{
			return PlayerPrefs.GetInt("IS_VAN9_PURCHASED")==1;
		}
		set{
			PlayerPrefs.SetInt("IS_VAN9_PURCHASED", value?1:0);
			PlayerPrefs.Save();
		}
	}
	public static bool IsVan10Purchased
	{
		get{
			return PlayerPrefs.GetInt("IS_VAN10_PURCHASED")==1;
		}
		set{
			PlayerPrefs.SetInt("IS_VAN10_PURCHASED", value?1:0);
			PlayerPrefs.Save();
		}
	}



	public static bool IsTutorialDone
	{
		get{
			return PlayerPrefs.GetInt("IS_TUT_DONE")==1;
		}
		set{
			PlayerPrefs.SetInt("IS_TUT_DONE", value?1:0);
			PlayerPrefs.Save();
		}
	}

	public static bool IsRated
	{
		get{
			return PlayerPrefs.GetInt("IS_RATED")==1;
		}
		set{
			PlayerPrefs.SetInt("IS_RATED", value?1:0);
			PlayerPrefs.Save();
		}
	}
	/// <summary>
	/// This setter and the Level_Reached setter do not call PlayerPrefs.Save, so their values stay
	/// in memory until some later Save call or a normal application quit writes them.
	/// </summary>
	public static int NEAR_MISS_COUNT
	{
		get{
			return PlayerPrefs.GetInt("NEAR_MISS_COUNT");
		}
		set{
			PlayerPrefs.SetInt("NEAR_MISS_COUNT",value);
		}
	}

	public static int Level_Reached
	{
		get{
			return PlayerPrefs.GetInt("LEVEL_REACHED");
		}
		set{
			PlayerPrefs.SetInt("LEVEL_REACHED",value);
		}
	}

	public static bool Is_Game_Shared
	{
		get{
			return PlayerPrefs.GetInt("IS_GAME_SHARED")==1;
		}
		// Saved straight away, unlike the near-miss and level setters just above it.
		set{
			PlayerPrefs.SetInt("IS_GAME_SHARED", value?1:0);
			PlayerPrefs.Save();
		}
	}

	public static bool IsStoreIntroduced
	{
		get{
			return PlayerPrefs.GetInt("STORE_INTRODUCED") == 1;
		}
		set{
			// This setter also skips Save.
			PlayerPrefs.SetInt("STORE_INTRODUCED",value?1:0);
		}
	}

	public static string LastStartTicks
	{
		get{
			// If no start time is stored, the getter returns the current time minus one day as a
			// ticks string without storing it. Each read before the first write therefore gives a
			// new value; a read at noon returns the ticks for noon on the day before.
			if(string.IsNullOrEmpty(PlayerPrefs.GetString("LAST_START")))
				return (System.DateTime.Now.AddDays(-1)).Ticks.ToString();
			else
				return PlayerPrefs.GetString("LAST_START");
		}
		set{
			PlayerPrefs.SetString("LAST_START",value);
			PlayerPrefs.Save();
		}
	}

	public static int ReturnStreak
	{
		get{
			// Reads 0 before the first write and is saved on every set.
			return PlayerPrefs.GetInt("STREAK");
		}
		set{
			PlayerPrefs.SetInt("STREAK",value);
			PlayerPrefs.Save();
		}
	}

	public static int MissionsCompleted
	{
		// This is a separate count, kept apart from the per-mission flags below; nothing here
		// keeps it equal to the number of flags that are true.
		get{
			return PlayerPrefs.GetInt("MISSION_COMPLETED");
		}
		set{
			PlayerPrefs.SetInt("MISSION_COMPLETED",value);
			PlayerPrefs.Save();
		}
	}
	
	#region MISSIONS
	/// <summary>
	/// None of the mission setters call Save, so a batch of flag changes lasts only if a later Save
	/// call or a normal application quit writes it.
	/// </summary>
	public static bool isMission1Completed
	{
		get{return PlayerPrefs.GetInt("MISSION_1_COMPLETED")==1;}
		set{PlayerPrefs.SetInt("MISSION_1_COMPLETED",value?1:0);}
	}
	public static bool isMission2Completed
	{
		get{return PlayerPrefs.GetInt("MISSION_2_COMPLETED")==1;}
		set{PlayerPrefs.SetInt("MISSION_2_COMPLETED",value?1:0);}
	}
	public static bool isMission3Completed
	{
		get{return PlayerPrefs.GetInt("MISSION_3_COMPLETED")==1;}
		set{PlayerPrefs.SetInt("MISSION_3_COMPLETED",value?1:0);}
	}
	public static bool isMission4Completed
	{
		get{return PlayerPrefs.GetInt("MISSION_4_COMPLETED")==1;}
		set{PlayerPrefs.SetInt("MISSION_4_COMPLETED",value?1:0);}
	}
	public static bool isMission5Completed
	{
		get{return PlayerPrefs.GetInt("MISSION_5_COMPLETED")==1;}
		set{PlayerPrefs.SetInt("MISSION_5_COMPLETED",value?1:0);}
	}
	public static bool isMission6Completed
	{
		get{return PlayerPrefs.GetInt("MISSION_6_COMPLETED")==1;}
		set{PlayerPrefs.SetInt("MISSION_6_COMPLETED",value?1:0);}
	}
	public static bool isMission7Completed
	{
		get{return PlayerPrefs.GetInt("MISSION_7_COMPLETED")==1;}
		set{PlayerPrefs.SetInt("MISSION_7_COMPLETED",value?1:0);}
	}
	public static bool isMission8Completed
	{
		get{return PlayerPrefs.GetInt("MISSION_8_COMPLETED")==1;}
		set{PlayerPrefs.SetInt("MISSION_8_COMPLETED",value?1:0);}
	}
	public static bool isMission9Completed
	{
		get{return PlayerPrefs.GetInt("MISSION_9_COMPLETED")==1;}
		set{PlayerPrefs.SetInt("MISSION_9_COMPLETED",value?1:0);}
	}
	public static bool isMission10Completed
	{
		get{return PlayerPrefs.GetInt("MISSION_10_COMPLETED")==1;}
		set{PlayerPrefs.SetInt("MISSION_10_COMPLETED",value?1:0);}
	}
	public static bool isMission11Completed
	{
		get{return PlayerPrefs.GetInt("MISSION_11_COMPLETED")==1;}
		set{PlayerPrefs.SetInt("MISSION_11_COMPLETED",value?1:0);}
	}
	public static bool isMission12Completed
	{
		get{return PlayerPrefs.GetInt("MISSION_12_COMPLETED")==1;}
		set{PlayerPrefs.SetInt("MISSION_12_COMPLETED",value?1:0);}
	}
	public static bool isMission13Completed
	{
		get{return PlayerPrefs.GetInt("MISSION_13_COMPLETED")==1;}
		set{PlayerPrefs.SetInt("MISSION_13_COMPLETED",value?1:0);}
	}
	public static bool isMission14Completed
	{
		get{return PlayerPrefs.GetInt("MISSION_14_COMPLETED")==1;}
		set{PlayerPrefs.SetInt("MISSION_14_COMPLETED",value?1:0);}
	}
	public static bool isMission15Completed
	{
		get{return PlayerPrefs.GetInt("MISSION_15_COMPLETED")==1;}
		set{PlayerPrefs.SetInt("MISSION_15_COMPLETED",value?1:0);}
	}
	public static bool isMission16Completed
	{
		get{return PlayerPrefs.GetInt("MISSION_16_COMPLETED")==1;}
		set{PlayerPrefs.SetInt("MISSION_16_COMPLETED",value?1:0);}
	}
	public static bool isMission17Completed
	{
		get{return PlayerPrefs.GetInt("MISSION_17_COMPLETED")==1;}
		set{PlayerPrefs.SetInt("MISSION_17_COMPLETED",value?1:0);}
	}
	public static bool isMission18Completed
	{
		get{return PlayerPrefs.GetInt("MISSION_18_COMPLETED")==1;}
		set{PlayerPrefs.SetInt("MISSION_18_COMPLETED",value?1:0);}
	}
	public static bool isMission19Completed
	{
		get{return PlayerPrefs.GetInt("MISSION_19_COMPLETED")==1;}
		set{PlayerPrefs.SetInt("MISSION_19_COMPLETED",value?1:0);}
	}
	public static bool isMission20Completed
	{
		get{return PlayerPrefs.GetInt("MISSION_20_COMPLETED")==1;}
		set{PlayerPrefs.SetInt("MISSION_20_COMPLETED",value?1:0);}
	}
	#endregion
}
