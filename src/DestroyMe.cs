using UnityEngine;

public class DestroyMe : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// The object is destroyed one second after it starts.
		Invoke ("DestroyThis",1f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private void DestroyThis()
	{
		Destroy(gameObject);
	}
}
