using UnityEngine;

/// <summary>
/// Floating gold popup that rises at escalating_rate units per second and disappears after 1
/// second.
/// </summary>
public class gold_text : MonoBehaviour {

    public float escalating_rate;

	// Use this for initialization
	void Start () {
        Destroy(this.gameObject, 1);
	}

	// Update is called once per frame
	void Update () {
        // The angle is reset each frame so the popup keeps facing the fixed camera tilt.
        transform.eulerAngles = new Vector3(54, 0, 0);
        transform.position += new Vector3(0,escalating_rate * Time.deltaTime,0);
	}
}
