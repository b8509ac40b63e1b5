using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Needs a PauseMenu on this object or a child, because SceneLoad calls MenuOff on it before every
/// load.
/// </summary>
public class SceneAndURLLoader : MonoBehaviour
{
    private PauseMenu m_PauseMenu;                  // Reference to the PauseMenu component

    private void Awake()
    {
        // Look for a component on a child called PauseMenu
        m_PauseMenu = GetComponentInChildren<PauseMenu>();
    }

    //Loads the scene with the parameter name
    public void SceneLoad (string sceneName)
    {
        //Avoid menu reset on scene reload
        m_PauseMenu.MenuOff();
        //Loads the Scene with the name given
        SceneManager.LoadScene(sceneName);
    }

    //Loads the url give to the function
    public void LoadURL (string url)
    {
        // Opens the link outside the game, and the current scene stays loaded.
        Application.OpenURL(url);
    }
}
