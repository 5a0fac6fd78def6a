using UnityEngine;

public class Restart : MonoBehaviour
{
    //Just a methode to restart scene
    public void RestartGame()
    {
        // Reloads the active scene, which resets all scene state. PlayerPrefs values persist.
        Application.LoadLevel(Application.loadedLevel);
    }
    public void QuitGame()
    {
        Application.Quit();
    }
}
