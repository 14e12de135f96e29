/*
 * Runs the store scene. On load it reads levels, coins and gems from GameConstants to fill price
 * labels, filled upgrade slots and buy buttons, then opens a tab if a static flag asks for one.
 * Upgrade handlers spend coins using the three price tables. Pack handlers grant coins or gems
 * after rewarded videos and share isVideoClicked, so only one video request is open at a time.
 * Every change to a total goes through UpdateCoin so the labels stay in step.
 */
using UnityEngine;
using System;

public class Store : MonoBehaviour {
	public GameObject PowerupTab, GemsTab, CoinsTab, PowerupTabButton, GemsTabButton, CoinsTabButton, FromMenu, FromWinscreen, NoCoinsDialog, NoVideoDialog, StoreInit, UpgradedSuccess;
	public tk2dTextMesh MagnetNextUpgradeText, BulletTimeNextUpgradeText, ShieldNextUpgradeText, CoinText, GemsText, CoinPackText, GemsPackText;
	/// <summary>
	/// Read once in Start and cleared there, so a request to open on the coins or gems tab applies
	/// to a single scene load; coins wins if both are set.
	/// </summary>
	public static bool ShowCoinsTab, ShowGemsTab;
	/// <summary>
	/// Set when a rewarded video is requested and cleared when it completes, is closed early or the
	/// no-video dialog is dismissed; while it is set, every pack button does nothing.
	/// </summary>
	bool isVideoClicked = false;
	/// <summary>
	/// Compared with "Winscreen" in Start to choose which back button shows; null or any other
	/// value shows the menu one.
	/// </summary>
	public static string FromWhere = null;
	public Transform upgradeTut;

	/// <summary>
	/// Cost of the next upgrade, indexed by the current level from 0 to 5; the sixth entry, 0, is
	/// what the price label shows once level 5 is reached and the buy button is gone. Example: at
	/// magnet level 2 the next upgrade costs 1000.
	/// </summary>
	public static int[] MagnetUpgradeSlots = {
		250, 600, 1000, 2500, 5000, 0
	};
	public static int[] BulletTimeUpgradeSlots = {
		150, 700, 1350, 2250, 3500, 0
	};
	public static int[] ShieldUpgradeSlots = {
		200, 450, 1100, 2000, 4000, 0
	};
	public AudioClip PurchaseSound;

	// Use this for initialization
	void Start () {
		if (GameConstants.IsSoundEnabled){
			Camera.main.GetComponent<AudioSource>().Play();
		}

		UDAdsManager.ShowBanner();
		FromWinscreen.SetActive(FromWhere == "Winscreen");
		FromMenu.SetActive(FromWhere != "Winscreen");

		MagnetNextUpgradeText.text = MagnetUpgradeSlots[GameConstants.CurrentMagnetLevel].ToString();		
		BulletTimeNextUpgradeText.text = BulletTimeUpgradeSlots[GameConstants.CurrentBulletTimeLevel].ToString();		
		ShieldNextUpgradeText.text = ShieldUpgradeSlots[GameConstants.CurrentShieldLevel].ToString();	

		UpdateCoin();
		 
		if (GameConstants.IsSoundEnabled){
			Camera.main.GetComponent<AudioSource>().Play();
		}
		// Slots are numbered 1 to 5, and every slot up to the current level gets the filled
		// sprite, so magnet level 3 fills M_Slot_1 to M_Slot_3.
		for (int i = 1; i < 6; i++){
			if (i <= GameConstants.CurrentMagnetLevel){
				GameObject.Find("M_Slot_" + i).gameObject.GetComponent<tk2dSprite>().SetSprite("UpgradeSpot2");
			}
		}
		for (int i = 1; i < 6; i++){
			if (i <= GameConstants.CurrentBulletTimeLevel){
				GameObject.Find("B_Slot_" + i).gameObject.GetComponent<tk2dSprite>().SetSprite("UpgradeSpot2");
			}
		}
		for (int i = 1; i < 6; i++){
			if (i <= GameConstants.CurrentShieldLevel){
				GameObject.Find("S_Slot_" + i).gameObject.GetComponent<tk2dSprite>().SetSprite("UpgradeSpot2");
			}
		}

		if (ShowCoinsTab){
			ShowCoinsTab = false;
			OpenCoinsTab();
		}else if (ShowGemsTab){
			ShowGemsTab = false;
			OpenGemsTab();
		}

		// Re-enables Android immersive mode every 2 seconds, starting at once, for as long as this
		// object lives.
		InvokeRepeating("CheckImmersion", 0f, 2f);

		// The tutorial overlay stays up until UpgradeMagnet hides it and sets the flag.
		if (!GameConstants.IsStoreIntroduced){
			upgradeTut.gameObject.SetActive(true);
		}

		// Level 5 has no further step, so that power-up's buy button is removed.
		if (GameConstants.CurrentMagnetLevel >= 5){
			GameObject.Find("Buy_Magnet").gameObject.SetActive(false);
		}

		if (GameConstants.CurrentBulletTimeLevel >= 5){
			GameObject.Find("Buy_BulletTime").gameObject.SetActive(false);
		}

		if (GameConstants.CurrentShieldLevel >= 5){
			GameObject.Find("Buy_Shield").gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Escape is the Android back key here; it returns to the menu scene.
		if (Input.GetKeyUp(KeyCode.Escape)){
			OpenMenu();
		}
	}

	private void CheckImmersion(){
		EtceteraAndroid.enableImmersiveMode(true);
	}

	/// <summary>
	/// The selected tab's button is raised to y 0.3 while the others sit at 0.28; x positions never
	/// change.
	/// </summary>
	void OpenPowerupTab(){
		PowerupTab.SetActive(true);
		PowerupTabButton.transform.position = new Vector3(-0.335f, 0.3f, -1);
		GemsTabButton.transform.position = new Vector3(-0f, 0.28f, -1);
		CoinsTabButton.transform.position = new Vector3(0.335f, 0.28f, -1);
		GemsTab.SetActive(false);
		CoinsTab.SetActive(false);

		UDAnalytics.LogEvent("PowerUp Tab Opened");
	}

	void OpenGemsTab(){
		UDAnalytics.LogEvent("Cars Tab Opened");

		PowerupTab.SetActive(false);
		GemsTab.SetActive(true);
		PowerupTabButton.transform.position = new Vector3(-0.335f, 0.28f, -1);
		GemsTabButton.transform.position = new Vector3(-0f, 0.3f, -1);
		CoinsTabButton.transform.position = new Vector3(0.335f, 0.28f, -1);
		CoinsTab.SetActive(false);
		// Shows how many videos remain before the large gem pack pays out; "video" is singular for
		// any count of 1 or less.
		GemsPackText.text = (GameConstants.VideoViewedGemsPack.ToString() + (GameConstants.VideoViewedGemsPack > 1 ? " videos" : " video"));
		GemsPackText.Commit();
	}

	void OpenCoinsTab(){
		UDAnalytics.LogEvent("Coins Tab Opened");

		PowerupTab.SetActive(false);
		GemsTab.SetActive(false);
		CoinsTab.SetActive(true);
		PowerupTabButton.transform.position = new Vector3(-0.335f, 0.28f, -1);
		GemsTabButton.transform.position = new Vector3(-0f, 0.28f, -1);
		CoinsTabButton.transform.position = new Vector3(0.335f, 0.3f, -1);
		CoinPackText.text = (GameConstants.VideoViewedCoinPack.ToString() + (GameConstants.VideoViewedCoinPack > 1 ? " videos" : " video"));
		CoinPackText.Commit();
	}

	void UpgradeMagnet(){
		// Because || binds looser than &&, a pending tutorial passes without any price or level
		// check, and no coins are taken below, so that first magnet upgrade is free. Otherwise it
		// needs enough coins and a level below 5. Example: level 2 with 1200 coins pays 1000,
		// leaving 200, fills M_Slot_3 and shows the next price, 2500.
		if (GameConstants.TotalCoins >= MagnetUpgradeSlots[GameConstants.CurrentMagnetLevel] && GameConstants.CurrentMagnetLevel < 5 || !GameConstants.IsStoreIntroduced){
			if (GameConstants.IsStoreIntroduced){
				GameConstants.TotalCoins -= MagnetUpgradeSlots[GameConstants.CurrentMagnetLevel];
			}
			GameConstants.CurrentMagnetLevel++;
			GameObject.Find("M_Slot_" + GameConstants.CurrentMagnetLevel).gameObject.GetComponent<tk2dSprite>().SetSprite("UpgradeSpot2");
			// The tutorial overlay has its own copy of the slots, named with a _Tut suffix, which
			// is filled as well.
			if (!GameConstants.IsStoreIntroduced){
				GameObject.Find("M_Slot_" + GameConstants.CurrentMagnetLevel + "_Tut").gameObject.GetComponent<tk2dSprite>().SetSprite("UpgradeSpot2");
			}
			MagnetNextUpgradeText.text = MagnetUpgradeSlots[GameConstants.CurrentMagnetLevel].ToString();		
			UpgradedSuccess.SetActive(true);
			UpdateCoin();
			if (GameConstants.IsSoundEnabled){
				Camera.main.GetComponent<AudioSource>().PlayOneShot(PurchaseSound);
			}
			UDAnalytics.LogEvent("Upgraded Magnet", "To Level", GameConstants.CurrentMagnetLevel.ToString());
		}else{
			NoCoinsDialog.SetActive(true);
		}

		// Runs after the upgrade so the checks above still saw the tutorial as pending.
		if (!GameConstants.IsStoreIntroduced){
			upgradeTut.gameObject.SetActive(false);
			GameConstants.IsStoreIntroduced = true;
		}
	}

	/// <summary>
	/// Same steps as the magnet upgrade without the tutorial case: it needs coins at least equal to
	/// the next price and a level below 5, or the no-coins dialog opens.
	/// </summary>
	void UpgradeBulletTime(){
		if (GameConstants.TotalCoins >= BulletTimeUpgradeSlots[GameConstants.CurrentBulletTimeLevel] && GameConstants.CurrentBulletTimeLevel < 5){
			GameConstants.TotalCoins -= BulletTimeUpgradeSlots[GameConstants.CurrentBulletTimeLevel];
			GameConstants.CurrentBulletTimeLevel++;
			GameObject.Find("B_Slot_" + GameConstants.CurrentBulletTimeLevel).gameObject.GetComponent<tk2dSprite>().SetSprite("UpgradeSpot2");
			BulletTimeNextUpgradeText.text = BulletTimeUpgradeSlots[GameConstants.CurrentBulletTimeLevel].ToString();	
			UpdateCoin();
			if (GameConstants.IsSoundEnabled){
				Camera.main.GetComponent<AudioSource>().PlayOneShot(PurchaseSound);
			}
			UpgradedSuccess.SetActive(true);
			UDAnalytics.LogEvent("Upgraded Bullet Time", "To Level", GameConstants.CurrentBulletTimeLevel.ToString());
		}else{
			NoCoinsDialog.SetActive(true);
		}

	}

	void UpgradeShield(){
		
		if (GameConstants.TotalCoins >= ShieldUpgradeSlots[GameConstants.CurrentShieldLevel] && GameConstants.CurrentShieldLevel < 5){
			GameConstants.TotalCoins -= ShieldUpgradeSlots[GameConstants.CurrentShieldLevel];
			GameConstants.CurrentShieldLevel++;
			GameObject.Find("S_Slot_" + GameConstants.CurrentShieldLevel).gameObject.GetComponent<tk2dSprite>().SetSprite("UpgradeSpot2");
			ShieldNextUpgradeText.text = ShieldUpgradeSlots[GameConstants.CurrentShieldLevel].ToString();	
			UpdateCoin();
			if (GameConstants.IsSoundEnabled){
				Camera.main.GetComponent<AudioSource>().PlayOneShot(PurchaseSound);
			}
			UpgradedSuccess.SetActive(true);
			UDAnalytics.LogEvent("Upgraded Shield", "To Level", GameConstants.CurrentShieldLevel.ToString());
		}else{
			NoCoinsDialog.SetActive(true);
		}
	}

	void OpenWinscreen(){
		Application.LoadLevel("4. WinScreen");
	}

	void OpenMenu(){
		Application.LoadLevel("2. Intro");
	}

	/// <summary>
	/// Commit pushes the changed text into the tk2d text mesh; both totals are refreshed because
	/// rewards may change either one.
	/// </summary>
	private void UpdateCoin(){
		CoinText.text = GameConstants.TotalCoins.ToString();
		CoinText.Commit();
		GemsText.text = GameConstants.TotalGems.ToString();
		GemsText.Commit();
	}

	/// <summary>
	/// The flag blocks a second tap while a video is pending. The listener is set right after show,
	/// and a completed view is the only result that pays.
	/// </summary>
	void CoinPack1Clicked(){
		if (!isVideoClicked){
			isVideoClicked = true;
			UDAnalytics.LogEvent("CoinPack1 video clicked");
			if (HZIncentivizedAd.isAvailable("default") == true){
				HZIncentivizedAd.show("default");
				HZIncentivizedAd.AdDisplayListener listener = new HZIncentivizedAd.AdDisplayListener((string adState, string adTag) => {
					if (adState.Equals("incentivized_result_complete")){
						WatchedCoinpack1Video();
					}else if (adState.Equals("incentivized_result_incomplete")){
						// A video closed before its end pays nothing, and the packs take taps again.
						isVideoClicked = false;
					}
				});
				HZIncentivizedAd.setDisplayListener(listener);
			}else{
				// With no video ready the flag stays set until HideNoVideoDialog clears it.
				NoVideoDialog.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Pays 300 coins for each completed video and fetches the next one so it is ready for the
	/// following tap.
	/// </summary>
	void WatchedCoinpack1Video(){
		GameConstants.TotalCoins += 300;
		HZIncentivizedAd.fetch("default");
		UDAnalytics.LogEvent("Got", "Coin Pack", "1");
		if (GameConstants.IsSoundEnabled){
			Camera.main.GetComponent<AudioSource>().PlayOneShot(PurchaseSound);
		}
		UpdateCoin();
		isVideoClicked = false;
	}

	void CoinPack2Clicked(){
		if (!isVideoClicked){
			isVideoClicked = true;
			if (HZIncentivizedAd.isAvailable("default") == true){
				HZIncentivizedAd.show("default");
				HZIncentivizedAd.AdDisplayListener listener = new HZIncentivizedAd.AdDisplayListener((string adState, string adTag) => {
					if (adState.Equals("incentivized_result_complete")){
						WatchedCoinpack2Video();
					}else if (adState.Equals("incentivized_result_incomplete")){
						isVideoClicked = false;
					}
				});
				HZIncentivizedAd.setDisplayListener(listener);
			}else{
				NoVideoDialog.SetActive(true);
			}
		}
	}

	/// <summary>
	/// VideoViewedCoinPack counts down the videos still needed; at 0 it pays 2000 coins and
	/// restarts at 5. Example: 2 becomes 1 and the label reads "1 video"; the next view makes 0,
	/// pays out, and the label reads "5 videos".
	/// </summary>
	void WatchedCoinpack2Video(){
		GameConstants.VideoViewedCoinPack--;
		HZIncentivizedAd.fetch("default");
		if (GameConstants.VideoViewedCoinPack == 0){
			GameConstants.TotalCoins += 2000;
			GameConstants.VideoViewedCoinPack = 5;
			UDAnalytics.LogEvent("Got", "Coin Pack", "2");
			if (GameConstants.IsSoundEnabled){
				Camera.main.GetComponent<AudioSource>().PlayOneShot(PurchaseSound);
			}
			UpdateCoin();
		}
		CoinPackText.text = (GameConstants.VideoViewedCoinPack.ToString() + (GameConstants.VideoViewedCoinPack > 1 ? " videos" : " video"));
		CoinPackText.Commit();
		isVideoClicked = false;
	}

	void GemsPack1Clicked(){
		if (!isVideoClicked){
			isVideoClicked = true;
			if (HZIncentivizedAd.isAvailable("default") == true){
				HZIncentivizedAd.show("default");
				HZIncentivizedAd.AdDisplayListener listener = new HZIncentivizedAd.AdDisplayListener((string adState, string adTag) => {
					if (adState.Equals("incentivized_result_complete")){
						WatchedGemspack1Video();
					}else if (adState.Equals("incentivized_result_incomplete")){
						isVideoClicked = false;
					}
				});
				HZIncentivizedAd.setDisplayListener(listener);
			}else{
				NoVideoDialog.SetActive(true);
			}
		}
	}

	void WatchedGemspack1Video(){
		// Each completed video pays 2 gems, with no countdown.
		GameConstants.TotalGems += 2;
		HZIncentivizedAd.fetch("default");
		UDAnalytics.LogEvent("Got", "Gems Pack", "1");
		if (GameConstants.IsSoundEnabled){
			Camera.main.GetComponent<AudioSource>().PlayOneShot(PurchaseSound);
		}
		UpdateCoin();
		isVideoClicked = false;
	}

	void GemsPack2Clicked(){
		if (!isVideoClicked){
			isVideoClicked = true;
			if (HZIncentivizedAd.isAvailable("default") == true){
				HZIncentivizedAd.show("default");
				HZIncentivizedAd.AdDisplayListener listener = new HZIncentivizedAd.AdDisplayListener((string adState, string adTag) => {
					if (adState.Equals("incentivized_result_complete")){
						WatchedGemsPack2Video();
					}else if (adState.Equals("incentivized_result_incomplete")){
						isVideoClicked = false;
					}
				});
				HZIncentivizedAd.setDisplayListener(listener);
			}else{
				NoVideoDialog.SetActive(true);
			}
		}
	}

	void WatchedGemsPack2Video(){
		// Same countdown as WatchedCoinpack2Video: reaching 0 pays 15 gems and resets the count to
		// 5.
		GameConstants.VideoViewedGemsPack--;
		HZIncentivizedAd.fetch("default");
		if (GameConstants.VideoViewedGemsPack == 0){
			GameConstants.TotalGems += 15;
			GameConstants.VideoViewedGemsPack = 5;
			UDAnalytics.LogEvent("Got", "Gems Pack", "2");
			if (GameConstants.IsSoundEnabled){
				Camera.main.GetComponent<AudioSource>().PlayOneShot(PurchaseSound);
			}
			UpdateCoin();
		}
		GemsPackText.text = (GameConstants.VideoViewedGemsPack.ToString() + (GameConstants.VideoViewedGemsPack > 1 ? " videos" : " video"));
		GemsPackText.Commit();
		isVideoClicked = false;
	}

	void HideNoCoinsDialog(){
		NoCoinsDialog.SetActive(false);
	}

	void HideNoVideoDialog(){
		NoVideoDialog.SetActive(false);
		// This re-enables the pack buttons after a tap that found no video.
		isVideoClicked = false;
	}

	void Retry(){
		UDAnalytics.LogEvent("Retry from Win");
		Application.LoadLevel("6. Garage");
	}

	void HideUpgradedSuccess(){
		UpgradedSuccess.SetActive(false);
	}
}
