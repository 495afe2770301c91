/*
 * Hides the child pause canvas at start, then, on each frame, passes any pause key press to the
 * game manager's menu toggle.
 */
using UnityEngine;

public class PauseMenuManagerBehaviour : MonoBehaviour
{
    public GameManagerBehaviour gameManager;

    // Use this for initialization
    void Start()
    {
        GetComponentInChildren<Canvas>().enabled = false;

    }

    // Update is called once per frame
    void Update()
    {
        // Any one of the Cancel button, the backquote key or F10 toggles the menu once per frame.
        if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown("Cancel") ||
            Input.GetKeyDown(KeyCode.BackQuote) ||
            Input.GetKeyDown(KeyCode.F10)
            )
        {
            gameManager.ToggleMenu();
        }
    }
}
