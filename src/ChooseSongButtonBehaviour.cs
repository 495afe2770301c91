/*
 * Drives one song-select button. Each frame it compares its song index with the highest unlocked
 * index, which comes from stored settings, or from the start menu manager in demo mode. It then
 * either disables and blanks the button, or enables it and reapplies the stored language through
 * the child localization component. Start must resolve these references first.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseSongButtonBehaviour : MonoBehaviour {

    public int songIdx;
    
    private Button buttonComponent;
    private Text textComponent;
    private string defaultText;
    private StartMenuManagerBehaviour startMenuManager;
    private string[] localizationTexts;        ///< to save OnLanguageChanged called repeatedly, store the (possibly) localized texts of the button
    private TextLocalizationBehaviour textLocalization;

	// Use this for initialization
	void Start ()
    {
        buttonComponent = GetComponent<Button>();
        textComponent = GetComponentInChildren<Text>();
        defaultText = textComponent.text;
        startMenuManager = GameObject.Find("Start Menu Manager").GetComponent<StartMenuManagerBehaviour>();
        textLocalization = GetComponentInChildren<TextLocalizationBehaviour>();     ///< the child object
        localizationTexts = textLocalization.localizationTexts;
	}
	
	// Update is called once per frame
	void Update ()
    {
        // This defaults to 1 when nothing is stored, so with songIdx 2 and no saved value the
        // button is disabled and empty.
        int maxSongIdx = GameManagerBehaviour.GetIntForKey("maxSongIdx", 1);
        if (startMenuManager.isDemoMode)
        {
            maxSongIdx = startMenuManager.demoModeMaxSongIdx;
        }

        if (maxSongIdx < songIdx)
        { 
            buttonComponent.interactable = false;
            textComponent.text = string.Empty;
        }
        else
        { 
            buttonComponent.interactable = true;

            int languageInt = GameManagerBehaviour.GetIntForKey("language", 0);
            GameManagerBehaviour.Language language = (GameManagerBehaviour.Language)languageInt;
            textLocalization.OnLanguageChanged(this, language);
        }
	}
}
