/*
 * Pans the camera rig over the map with the screen edges or the arrow keys, and Space recentres it
 * on the player. Start measures the offset from the main camera to the ground point under the
 * screen centre.
 */
using UnityEngine;

public class player_vision : MonoBehaviour
{
    public GameObject player;
    private Vector3 offset;
    void Start() {
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2));
        RaycastHit middle_HIT;
        Physics.Raycast(ray, out middle_HIT);
        offset = middle_HIT.point - Camera.main.transform.position;
    }
    void Update()
    {
        // The outer 5% of the screen on each side acts as a pan zone. Each active direction adds 5
        // units per frame, not scaled by frame time.
        if(Input.mousePosition.x >= Screen.width * 0.95 || Input.GetKey(KeyCode.RightArrow)) {
            this.transform.position += new Vector3(5, 0, 0);
        }
        if(Input.mousePosition.x <= Screen.width * 0.05 || Input.GetKey(KeyCode.LeftArrow)) {
            this.transform.position += new Vector3(-5, 0, 0);
        }
        if(Input.mousePosition.y >= Screen.height * 0.95 || Input.GetKey(KeyCode.UpArrow)) {
            this.transform.position += new Vector3(0, 0, 5);
        }
        if(Input.mousePosition.y <= Screen.height * 0.05 || Input.GetKey(KeyCode.DownArrow)) {
            this.transform.position += new Vector3(0, 0, -5);
        }
        if(Input.GetKey(KeyCode.Space)) {
            // When this object carries the main camera, the player ends up under the screen
            // centre.
            this.transform.position = player.transform.position - offset;
        }
    }
}
