using UnityEngine;

/// <summary>
/// Marker object that removes itself 5 seconds after spawning.
/// </summary>
public class corner : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Destroy(this.gameObject, 5.0f);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
