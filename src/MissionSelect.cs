/*
 * Maps a mission number to the text shown for it and keeps both in static fields, so other code
 * can read the current mission. Numbers 1 to 30 have text. Any other number still sets MissionID
 * but leaves MissionName as it was.
 */
using UnityEngine;

public class MissionSelect : MonoBehaviour {
	
	public static int MissionID;
	public static string MissionName;
	
	public static void CallMission(int MissionNumber)
	{	
		MissionID = MissionNumber;
		
		
		switch(MissionNumber)
		{
		case 1:
			MissionName = "Collect 150 Coins in one run!";
			break;
		case 2:
			MissionName = "Run for 300 Meters without getting Busted!";
			break;
		case 3:
			MissionName = "Collect 1 Shield Power on your Journey!";
			break;
		case 4:
			MissionName = "Collect 1 Magnet Power on your Way!";
			break;
		case 5:
			MissionName = "Speed through a gap between 2 Cars ONCE!";
			break;
		case 6:
			MissionName = "Blast 2 Barricades using Boost!";
			break;
		case 7:
			MissionName = "Smash 5 Cars in one run!";
			break;
		case 8:
			MissionName = "Collect 300 Coins on your way!";
			break;
		case 9:
			MissionName = "Run for 800 Meters without getting Busted!";
			break;
		case 10:
			// The high score is read when CallMission runs, so the text keeps that value even if
			// HighScore changes later, until CallMission is called again.
			MissionName = "Beat your own Highscore!\n"+GameConstants.HighScore;
			break;
		case 11:
			MissionName = "Smash 15 Cars using Shield Power!";
			break;
		case 12:
			MissionName = "Drive by and achieve 2 Near Misses!";
			break;
		case 13:
			MissionName = "Collect 500 Coins on your Quest!";
			break;
		case 14:
			MissionName = "Collect 5 Magnet Powers to attract more coins!";
			break;
		case 15:
			MissionName = "Achieve 5 Near Misses!";
			break;
		case 16:
			MissionName = "Collect 5 Shield Powers for Domination on Streets!";
			break;
		case 17:
			MissionName = "Collect 1000 Coins drifting all the way!";
			break;
		case 18:
			MissionName = "Smash 30 Cars!!!";
			break;
		case 19:
			MissionName = "Run for 1500 Meters Nonstop!!";
			break;
		case 20:
			MissionName = "Tilt Specialist! Earn 10 Near Misses!!";
			break;	
		case 21:
			MissionName = "Demolish 5 Barricades using Boost!!";
			break;
		case 22:
			MissionName = "Speed through a gap between 2 Cars THRICE!!";
			break;
		case 23:
			MissionName = "Destroy 10 Barricades using Boost!!";
			break;	
		case 24:
			MissionName = "Run for 2500 Meters without Crashing!!";
			break;
		case 25:
			MissionName = "Manage 20 Near Misses!!!";
			break;
		case 26:
			MissionName = "Collect 10 Magnet Powers!!!";
			break;	
		case 27:
			MissionName = "Collect 10 Shield Powers!!!";
			break;
		case 28:
			MissionName = "Crush 20 Barricades using Boost!!!";
			break;
		case 29:
			MissionName = "Collect 2000 Coins Racing all the way!!!";
			break;	
		case 30:
			MissionName = "Run for 5000 Meters Endlessly!!!";
			break;
		}
	}
}
