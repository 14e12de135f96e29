/*
 * Holds the rank, name and score labels of one score row. Each setter writes one label and calls
 * Commit so tk2d rebuilds that mesh with the new text.
 */
using UnityEngine;

public class ScoreItem : MonoBehaviour {
	public tk2dTextMesh lblRank;
	public tk2dTextMesh lblName;
	public tk2dTextMesh lblScore;
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	void ClearTextMesh (tk2dTextMesh textmesh)
	{
		textmesh.text = string.Empty;
        textmesh.Commit();
	}
	
	void SetRank (int rank)
	{
		lblRank.text = rank.ToString();
		lblRank.Commit();
	}
	
	void SetName (string name)
	{
		lblName.text = name;
		lblName.Commit();
	}
	
	void SetScore (string score)
	{
		lblScore.text = score;
		lblScore.Commit();
	}
	}
