using UnityEngine;

public class DestroyThisObject : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// The object is destroyed 1.5 seconds after it starts.
		Invoke("DestroyThis",1.5f);
	}
	
	void DestroyThis()
	{
		Destroy(gameObject);
	}
}
