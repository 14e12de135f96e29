/*
 * Posts a feed story through FB for a requesting GameObject and reports the result back to it with
 * SendMessage, as either FBShareSucceeded or FBShareFailed. Share logs in first if needed, and
 * OnLogin then calls Share again so that the feed dialog follows the login. DontDestroyOnLoad
 * keeps this object across scene loads, so the stored requester survives a scene change.
 */
using UnityEngine;
using Facebook;

public class FBManager : MonoBehaviour {

	bool isInitted=false;
	private GameObject callBackObject=null;

	void Start () 
	{
		DontDestroyOnLoad(gameObject);
		FB.Init(OnInit,OnUnityHide);
	}

	void OnInit()
	{
		Debug.Log("FB is initted. Use is Logged in? - "+FB.IsLoggedIn);
		isInitted=true;
	}

	void OnStoryDOne(FBResult result)
	{
		Debug.Log("-------------STORY---------------\n"+result.Error+"\n"+result.Text);
	}
	
	void OnLogin(FBResult result)
	{
		Debug.Log("ERR: "+result.Error);
		Debug.Log("TXT: "+result.Text);

		// The text is lower-cased before the check, so "cancel" in any casing counts as a failure,
		// as does any non-empty error.
		if(!string.IsNullOrEmpty(result.Error) || result.Text.ToLower().Contains("cancel"))
		{
			Debug.Log(result.Error);
			callBackObject.SendMessage("FBShareFailed");
		}
		else
		{
			// A successful login goes straight on to the feed dialog with the stored requester; a
			// login that ends signed out is a failure too.
			if(FB.IsLoggedIn)
				Share(callBackObject);
			else
				callBackObject.SendMessage("FBShareFailed");
		}
	}

	void OnUnityHide(bool isGameShown)
	{
		Debug.Log ("Is Unity Shown");
	}


	void OnFeedDone(FBResult result)
	{
		// The feed result uses the same failure test as the login result.
		if(!string.IsNullOrEmpty(result.Error) || result.Text.ToLower().Contains("cancel"))
		{
			Debug.Log(result.Error);
			callBackObject.SendMessage("FBShareFailed");
		}
		else
		{
			callBackObject.SendMessage("FBShareSucceeded");
		}
	}

	void Share(GameObject cbObj)
	{
		// The requester is stored before login so that OnLogin and OnFeedDone can answer it; a
		// later Share call replaces it.
		callBackObject=cbObj;

		if(!FB.IsLoggedIn)
			FB.Login("email,publish_actions",OnLogin);
		else
			FB.Feed("","http://game-link.example/share","Smash Rider!","Example Games Studio","★ Lightning fast Tilt Controls<br/>★ 10 amazing vehicles<br/>★ Super Powerups<br/>★ 50 distance levels to achieve\n★ Global Leaderboards\n★ 50 Awesome Achievements\n★ Immersive mode<br/>★ Intuitive gameplay<br/>★ Fast paced addictive game, easy to play hard to master<br/>★ Generic App with HD optimized graphics<br/>","http://images.example/share.jpg","","","","",null,OnFeedDone);
	}

}
