using UnityEngine;
using UnityEngine.SceneManagement;
using Slate;

public class PauseMenuPanelItemBehaviour : MonoBehaviour {
	GameManagerBehaviour gameManager;

	FMODUnity.StudioEventEmitter musicEmitter;

	// Use this for initialization
	void Start () {
		gameManager = GameObject.Find("Game Manager").GetComponent<GameManagerBehaviour>();
		musicEmitter = GameObject.Find("Music Emitter").GetComponent<FMODUnity.StudioEventEmitter>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Continue() {
		gameManager.ToggleMenu ();
	}

	public void ToMainMenu() {

		// Stop music
		musicEmitter.SetParameter("isStartMenuDone", 0.0f);
		musicEmitter.Stop();

		// Stop ambience sounds
		FMODUnity.RuntimeManager.PauseAllEvents(false);

		// Stop title card cutscene
		GameObject cutscene = GameObject.Find ("Cutscene - Raindrops Verse 1");
		// Throws if the cutscene object is absent from the scene.
		Cutscene cutsceneAsScript = cutscene.GetComponent <Cutscene>();
		cutsceneAsScript.Stop ();

		// Persist info for when we come back
		GameManagerBehaviour.SetIntForKey("curSongIdx", GameManagerBehaviour.GetIntForKey("curSongIdx", 1));
		GameManagerBehaviour.SetIntForKey("subtitlesOn", GameManagerBehaviour.GetIntForKey("subtitlesOn", 1));
		
		// Back to the start menu
		SceneManager.LoadScene (1);
	}

	public void ContinueFromTitleCard() {
		gameManager.SetPlayingPreludeFalse ();
	}
}
