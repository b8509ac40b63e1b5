using UnityEngine;

namespace UnityStandardAssets.SceneUtils
{
    /// <summary>
    /// Clicking moves this object to the surface under the cursor and hands its transform to
    /// setTargetOn.
    /// </summary>
    public class PlaceTargetWithMouse : MonoBehaviour
    {

        // when placing a new game object with the mouse, surfaceOffset determines how high off the Surface
        // the game object should be placed
        public GameObject setTargetOn;
        public float surfaceOffset = 1.5f;


        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Camera.main needs a camera tagged MainCamera.
                Ray myRay = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hitInfo;
                if (Physics.Raycast(myRay, out hitInfo))
                {
                    // The offset follows the surface normal, e.g. flat ground with 1.5 puts it 1.5
                    // above the hit point.
                    transform.position = hitInfo.point + (hitInfo.normal*surfaceOffset);
                    if (setTargetOn != null)
                    {
                        // SendMessage needs a SetTarget method on the receiver.
                        setTargetOn.SendMessage("SetTarget", transform);
                    }
                }
            }

        }


    }
}
