using UnityEngine;

/// <summary>
/// Holds a fixed 54° X rotation so the bar keeps facing the camera regardless of the unit's
/// turning.
/// </summary>
public class healthbar : MonoBehaviour {
    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
        transform.eulerAngles = new Vector3(54, 0, 0);
    }
}
