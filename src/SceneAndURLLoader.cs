using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneAndURLLoader : MonoBehaviour
{
    private PauseMenu m_PauseMenu;


    /// <summary>
    /// Requires a PauseMenu on this object or a child, or SceneLoad will throw.
    /// </summary>
    void Awake()
    {
        //Find current Pause Menu Script
        m_PauseMenu = GetComponentInChildren<PauseMenu>();
    }

    //Call this Function with the name of the scene as a parameter to load it
    public void SceneLoad(string sceneName)
    {
        // Closes the pause menu before the load so its state does not carry into the new scene.
        m_PauseMenu.MenuOff();

        //Load level with name
        SceneManager.LoadScene(sceneName);

    }

    public void LoadURL(string url)
    {
        // Opens in the platform's external handler, such as the browser.
        Application.OpenURL(url);
    }

}
