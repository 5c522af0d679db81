using UnityEngine;

public class SelfDestruct : MonoBehaviour {

	/// <summary>
	/// Seconds before the object is destroyed.
	/// </summary>
	public float time_to_live = 0.25f; // I'm not sure 0.25 is enough time, so I'll leave it editable for later

	// Makes the objects it is attached to auto destruct after x seconds
	void Start () {
		Invoke ("DestroyPrefab", time_to_live);
	}
	
	void DestroyPrefab()
	{
		Destroy (this.gameObject);
	}
}
