// Replacement for the standard assets' pause menu (not its code): only what the game calls.
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    /// <summary>Resumes the game.</summary>
    public void MenuOff()
    {
        Time.timeScale = 1;
    }
}
