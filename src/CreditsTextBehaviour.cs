using UnityEngine;

using UnityEngine.UI;   // for accessing Text components

public class CreditsTextBehaviour : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {	
	}

    public void ToMainMenu()
    {
        // Goes to the main menu only while the end credits are playing; otherwise does nothing.
        bool doCredits = GameObject.Find("Song Event Scheduler").GetComponent<SongEventScheduler>().isPlayingEndCredits;

        if (doCredits)
        {
            Debug.Log("to main menu!");
            GameObject.Find("Exit Button").GetComponent<PauseMenuPanelItemBehaviour>().ToMainMenu();
        }
    }
}
