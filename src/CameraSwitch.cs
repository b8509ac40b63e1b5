using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only one entry in objects is active at a time. The array must not be empty, or indexing it
/// throws.
/// </summary>
public class CameraSwitch : MonoBehaviour
{
    public GameObject[] objects;     // The array of cameras the user can switch between.
    public Text text;                // Used to display the current camera name.


    private int m_CurrentActiveObject;


    /// <summary>
    /// The index starts at 0, so the label names objects[0] until NextCamera is first called.
    /// </summary>
    private void OnEnable()
    {
        // Set the text to the currently selected camera's name.
        text.text = objects[m_CurrentActiveObject].name;
    }


    public void NextCamera()
    {
        // This is used by the right arrow to move to the "next" camera in the objcet array.

        int nextObject = m_CurrentActiveObject + 1 >= objects.Length ? 0 : m_CurrentActiveObject + 1;

        for (int i = 0; i < objects.Length; i++)
        {
            objects[i].SetActive(i == nextObject);
        }

        m_CurrentActiveObject = nextObject;

        text.text = objects[m_CurrentActiveObject].name;
    }

}
