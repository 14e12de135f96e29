/*
 * Fetches and shows an online best-distance leaderboard and posts scores to the same endpoint, and
 * the object survives scene loads. GetScores posts a get request, opens the lb panel and passes
 * the reply to PopulateScores, which fills scorePanels in order. CloseLB hides the panels and
 * resets counter for the next showing.
 */
using UnityEngine;
using System.Collections;

public class LeaderboardManager : MonoBehaviour {

	public Transform[] scorePanels;
	private int counter;
	public Transform lb;
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(this.gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator GetScores()
	{
		WWWForm f = new WWWForm();
		f.AddField("op", "get");
		f.AddField("lb", "BestDistance");
		
		WWW w = new WWW("https://leaderboard.example/", f);
		yield return w;
		Debug.Log(w.text);


		lb.gameObject.SetActive(true);
		PopulateScores(w.text);
	}
	
	IEnumerator SubmitRandomScore()
	{
		WWWForm f = new WWWForm();
		f.AddField("op", "set");
		f.AddField("lb", "BestDistance");
		f.AddField("score", Random.Range(10000, 100000));
		f.AddField("did", "215452");
		
		WWW w = new WWW("https://leaderboard.example/", f);
		yield return w;
		Debug.Log(w.text);
	}
	
	void PopulateScores(string scoresData)
	{
		// Expects entries like "Ann#500|Bob#400|", which give two panels ranked 1 and 2, and the
		// empty piece after the last bar is skipped. Each entry needs a '#', and the number of
		// entries must not exceed the length of scorePanels.
		string[] data = scoresData.Split("|"[0]);
		foreach(string s in data)
		{
			if(!string.IsNullOrEmpty(s))
			{
				string[] d = s.Split("#"[0]);
				
				scorePanels[counter].gameObject.SetActive(true);
				scorePanels[counter].SendMessage("SetRank", (counter+1));
				scorePanels[counter].SendMessage("SetName", d[0]);
				scorePanels[counter].SendMessage("SetScore", d[1]);
				counter++;
			}
		}
		
	}

	void ShowLeaderboard()
	{
		StartCoroutine("GetScores");
	}

	IEnumerator SubmitBestScore(int score)
	{
		WWWForm f = new WWWForm();
		f.AddField("op", "set");
		f.AddField("lb", "BestDistance");
		f.AddField("score", score.ToString());
		f.AddField("did", SystemInfo.deviceUniqueIdentifier);
		f.AddField("name", SystemInfo.deviceName);
		
		WWW w = new WWW("https://leaderboard.example/", f);
		yield return w;
		Debug.Log(w.text);
	}

	void CloseLB()
	{
		lb.gameObject.SetActive(false);
		// Without this reset, the next PopulateScores would continue from the old index.
		counter = 0;
		foreach(Transform i in scorePanels)
		{
			i.gameObject.SetActive(false);
		}
	}
}
