/*
 * Recycles a loop of four road tiles. Each tile moves toward negative z by Player.BoostMultiplier
 * per physics step. Once a tile reaches z = -90 it jumps to 100 units past the tile before it in
 * the cycle and randomly shows or hides its extra object. The tile's place in the cycle comes from
 * the digits in its GameObject name, which Start reads once.
 */
using UnityEngine;

public class Environment : MonoBehaviour {
	
	public GameObject Env1; 
	public GameObject Env2; 
	public GameObject Env3; 
	public GameObject Env4; 
	public GameObject Env5;
	public GameObject ExtraObj1;
	public GameObject ExtraObj2;
	public GameObject ExtraObj3;
	public GameObject ExtraObj4;
	public GameObject ExtraObj5;
	
	private Transform myTransform;
	private bool contains1;
	private bool contains2;
	private bool contains3;
	private bool contains4;
	private bool contains5;
	
	
	
	// Use this for initialization
	void Start () {
		myTransform=transform;
		// FixedUpdate tests these flags from 1 to 4 in order, so a name that contains several
		// digits takes the lowest one.
		contains1=myTransform.name.Contains("1");
		contains2=myTransform.name.Contains("2");
		contains3=myTransform.name.Contains("3");
		contains4=myTransform.name.Contains("4");
		contains5=myTransform.name.Contains("5");
	}
	
	void FixedUpdate () {
		// The check runs before this step's move, so a tile is recycled on the first step after it
		// reaches -90.
		if(myTransform.position.z<=-90)
		{
			if(contains1)
			{
				// Integer Random.Range excludes the upper bound, so (1,5) gives 1 to 4 and the
				// extra object is shown one time in four; on level 3 it is always hidden.
				if(Gameplay.WhichLevelLoaded!=3)
					ExtraObj1.SetActive(Random.Range(1,5)==1);
				else
					ExtraObj1.SetActive(false);
				
				// Tile 1 goes after tile 4, tile 2 after tile 1, tile 3 after tile 2 and tile 4
				// after tile 3; for example, with Env4 at z = 210 this tile moves to z = 310.
				myTransform.position=new Vector3(myTransform.position.x,
				                                 myTransform.position.y,
				                                 Env4.gameObject.transform.position.z+100);
			}
			else if(contains2)
			{
				// Here (1,3) gives 1 or 2, so this extra object is shown half the time.
				if(Gameplay.WhichLevelLoaded!=3)
					ExtraObj2.SetActive(Random.Range(1,3)==1);
				else
					ExtraObj2.SetActive(false);
								
				myTransform.position=new Vector3(myTransform.position.x,
				                                 myTransform.position.y,
				                                 Env1.gameObject.transform.position.z+100);
			}
			else if(contains3)
			{
				if(Gameplay.WhichLevelLoaded!=3)
				{
					ExtraObj3.SetActive(Random.Range(1,5)==1);
					// This half turn is applied on every recycle, whether or not the object ends
					// up shown.
					ExtraObj3.transform.Rotate(0,180,0);
				}
				else
					ExtraObj3.SetActive(false);
								
				myTransform.position=new Vector3(myTransform.position.x,
				                                 myTransform.position.y,
				                                 Env2.gameObject.transform.position.z+100);
			}
			else if(contains4)
			{
				if(Gameplay.WhichLevelLoaded!=3)
					ExtraObj4.SetActive(Random.Range(1,5)==1);
				else
					ExtraObj4.SetActive(false);
								
				myTransform.position=new Vector3(myTransform.position.x,
				                                 myTransform.position.y,
				                                 Env3.gameObject.transform.position.z+100);
			}
			
			
		}
		
		
		myTransform.Translate(0,0,-1f*(Player.BoostMultiplier));
		
	}
}
