using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class GPlusManager : MonoBehaviour {

	private GameObject callBackObject=null;
	private bool isScoreHandlerSet=false;
	public static List<GPGScore> topScoreToday=null;
	public tk2dTextMesh lblTopRanker;

	void Awake()
	{
		lblTopRanker.text="Setting Handler";
		lblTopRanker.Commit();

		// Scores are requested only after authentication succeeds. The score handler is added on
		// the first authentication only, so each score load updates the label once.
		GPGManager.authenticationSucceededEvent += status => 
		{
			lblTopRanker.text="Loading the Scores";
			lblTopRanker.Commit();
			if(!isScoreHandlerSet)
			GPGManager.loadScoresSucceededEvent += scores =>
			{
				// The list is sorted by rank, so entry 0 holds rank 1.
				topScoreToday = scores.OrderBy(s=>s.rank).ToList();
				// With an empty leaderboard, the label keeps showing "Loading the Scores".
				if(topScoreToday.Count==0)
					return;
				lblTopRanker.text=topScoreToday[0].value.ToString()+" - "+topScoreToday[0].displayName+" - "+topScoreToday[0].formattedScore;
				lblTopRanker.Commit();
			};
			isScoreHandlerSet=true;
			PlayGameServices.loadScoresForLeaderboard("YOUR_LEADERBOARD_ID",GPGLeaderboardTimeScope.AllTime, true, true);
		};
	}

	// Use this for initialization
	void Start () {

		DontDestroyOnLoad(gameObject);

		GPGManager.finishedSharingEvent += status => {

			// An empty or null status from the share dialog means success, and any text means
			// failure.
			if(string.IsNullOrEmpty(status))
			{
				callBackObject.SendMessage("GPlusShareSucceeded");
			}
			else
			{
				callBackObject.SendMessage("GPlusShareFailed");
			}

		};
	}

	void Share(GameObject cbObj)
	{
		callBackObject=cbObj;
		PlayGameServices.showShareDialog("Guys! Check out this awesome game!","http://game-link.example/share");
	}



}
