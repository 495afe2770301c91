/*
 * Handles the start menu UI: shows one panel at a time through StartMenuManagerBehaviour, stores
 * the song, subtitle and language choices through GameManagerBehaviour, and loads the main scene.
 * Start caches the panels by name, syncs the subtitles toggle from the stored value, and then
 * shows only the main menu. Before it loads, each loading path shows the loading panel and sets
 * the start menu music's "isStartMenuDone" parameter to 1. LoadSceneByIndex then waits one second
 * before loading.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class StartMenuPanelItemBehaviour : MonoBehaviour {

	/// <summary>
	/// Cached by name in Start and used by the Display methods, while DisplayMainMenu looks each
	/// panel up again on every call.
	/// </summary>
	GameObject startMenuPanel;
	GameObject settingsPanel;
	GameObject creditsPanel;
	GameObject songsPanel;
	GameObject journalPanel;
	GameObject loadingScreenPanel;
	GameObject helpPanel;

	FMODUnity.StudioEventEmitter musicEmitter;

	// Use this for initialization
	void Start () {
		startMenuPanel = GameObject.Find("Start Menu Panel");
		settingsPanel = GameObject.Find("Settings Panel");
		creditsPanel = GameObject.Find("Credits Panel");
		songsPanel = GameObject.Find("Songs Panel");
		journalPanel = GameObject.Find("Journal Panel");
		loadingScreenPanel = GameObject.Find("Loading Screen Panel");
		helpPanel = GameObject.Find ("Help Panel");

		// The music emitter only exists in the start menu scene; elsewhere it stays null and the
		// loading methods skip it.
		if (SceneManager.GetActiveScene().buildIndex == 1) {
			musicEmitter = GameObject.Find ("Start Menu Music Emitter").GetComponent<FMODUnity.StudioEventEmitter> ();
		}

		// Init subtitles toggle
		GameObject subtitlesToggle = GameObject.Find("Subtitles Toggle");
		if (subtitlesToggle != null) {
			Toggle subtitlesToggleChecker = subtitlesToggle.GetComponent<Toggle> ();
			// A stored value of 1 or more means on, and the default of 1 turns subtitles on when
			// nothing was ever saved.
			subtitlesToggleChecker.isOn = (GameManagerBehaviour.GetIntForKey ("subtitlesOn", 1) >= 1);
		}

		// Starts with only the main menu panel visible.
		DisplayMainMenu ();
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void DisplaySettingsPanel() {
		StartMenuManagerBehaviour.HidePanel (startMenuPanel);
		StartMenuManagerBehaviour.ShowPanel (settingsPanel);
	}

	public void DisplayCreditsPanel() {
		StartMenuManagerBehaviour.HidePanel (startMenuPanel);
		StartMenuManagerBehaviour.ShowPanel (creditsPanel);
	}

	public void DisplaySongsPanel() {
		StartMenuManagerBehaviour.HidePanel (startMenuPanel);
		StartMenuManagerBehaviour.ShowPanel (songsPanel);
	}

	public void DisplayJournalPanel() {
		StartMenuManagerBehaviour.HidePanel(startMenuPanel);
		// The journal text is refreshed before the panel is shown.
		TitleCardTextBehaviour.UpdateJournalText();
		StartMenuManagerBehaviour.ShowPanel(journalPanel);
	}

	public void DisplayLoadingScreenPanel() {
		// DisplayMainMenu first hides every other panel, then the main menu is swapped for the
		// loading panel, so only the loading panel remains.
		DisplayMainMenu ();
		StartMenuManagerBehaviour.HidePanel(startMenuPanel);
		StartMenuManagerBehaviour.ShowPanel(loadingScreenPanel);
	}

	public void DisplayHelpPanel() {
		StartMenuManagerBehaviour.HidePanel (startMenuPanel);
		StartMenuManagerBehaviour.ShowPanel (helpPanel);
	}

	public void DisplayMainMenu() {
		StartMenuManagerBehaviour.ShowPanel (GameObject.Find("Start Menu Panel"));
		StartMenuManagerBehaviour.HidePanel (GameObject.Find("Settings Panel"));
		StartMenuManagerBehaviour.HidePanel (GameObject.Find("Credits Panel"));
		StartMenuManagerBehaviour.HidePanel (GameObject.Find("Songs Panel"));
		StartMenuManagerBehaviour.HidePanel (GameObject.Find("Journal Panel"));
		StartMenuManagerBehaviour.HidePanel (GameObject.Find("Loading Screen Panel"));
		StartMenuManagerBehaviour.HidePanel (GameObject.Find("Help Panel"));
	}

	public void LoadGame(int songNum) {
		// Stores the chosen song, which the main scene reads as "curSongIdx", and then loads scene
		// 2.
		GameManagerBehaviour.SetIntForKey ("curSongIdx", songNum);
		ContinueGame ();
	}

	public void ContinueGame() {
		LoadSceneByIndex (2);
	}

	public void NewGame() {
		GameManagerBehaviour.SetIntForKey("curSongIdx", (int)SongEventScheduler.Songs.kRaindrops);
		ContinueGame ();
	}

	/// <summary>
	/// Shows the loading panel and signals the music but loads nothing; LoadMainScene loads scene 2
	/// synchronously with no delay.
	/// </summary>
	public void PreloadMainScene() {
		DisplayLoadingScreenPanel ();
		if (musicEmitter != null) {
			musicEmitter.SetParameter ("isStartMenuDone", 1.0f);
		}
	}

	public void LoadMainScene() {
		SceneManager.LoadScene (2);
	}

	public void LoadSceneByIndex(int sceneIndex) {
		DisplayLoadingScreenPanel ();

		if (musicEmitter != null) {
			musicEmitter.SetParameter ("isStartMenuDone", 1.0f);
		}

		StartCoroutine (WaitThenLoadScene(sceneIndex, 1.0f));
	}
		
	IEnumerator LoadSceneAsync(int sceneIndex)
	{
		// Activation is held back until progress reaches 0.9, the value Unity reports while a load
		// waits for activation.
		AsyncOperation ao = SceneManager.LoadSceneAsync (sceneIndex, LoadSceneMode.Single);
		ao.allowSceneActivation = false; 
		while (ao.progress < 0.9f) {
			yield return null;
		}
		ao.allowSceneActivation = true;
	}

	IEnumerator WaitThenLoadScene(int sceneIndex, float delayTime)
	{
		Debug.Log ("loading scene " + sceneIndex + " after " + delayTime + " seconds");

		// WaitForSeconds uses scaled time, so a timeScale left at 0 by a pause would make the wait
		// never end.
		Time.timeScale = 1.0f;
		yield return new WaitForSeconds (delayTime);

		Debug.Log ("loading now");

		SceneManager.LoadScene (sceneIndex);
	}

	public void ExitGame() {
		Application.Quit();
	}

	public void SetSubtitles(bool subtitlesOn) {
		// Stored as 1 or 0, which Start reads back with the "1 or more" test.
		GameManagerBehaviour.SetIntForKey ("subtitlesOn", subtitlesOn ? 1 : 0);
	}

	public void SetLanguage(int languageChoice) {
		// Parse our enum
		GameManagerBehaviour.Language language = LanguageDropdownBehaviour.languageDropdownChoiceToLanguage [languageChoice];
	
		Debug.LogFormat ("setting lang to {0} -> {1}", languageChoice, language);

		// Pass it down
		GameManagerBehaviour.SetLanguage (language);
	}
}
