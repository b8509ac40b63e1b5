using UnityEngine;

/// <summary>
/// Rotates toward the cursor's ground point on layer 10 and keeps its parent's height so the
/// indicator stays flat.
/// </summary>
public class pointing_indicator : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        RaycastHit target_HIT;
        Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out target_HIT, float.PositiveInfinity, 1 << 10);
        Vector3 point_look_target = target_HIT.point;
        point_look_target.y = this.transform.parent.position.y;
        this.transform.LookAt(point_look_target);
	}
}
