using UnityEngine;

public class MusicEmitterBehaviour : MonoBehaviour {
	// Use this for initialization
	void Start () {
		int curSongIdx = GameManagerBehaviour.GetIntForKey ("curSongIdx", 1);
		// The song index is pushed each frame so the music follows a song change.
		GetComponent<FMODUnity.StudioEventEmitter> ().SetParameter ("songNum", curSongIdx);
	}
	
	// Update is called once per frame
	void Update () {
		int curSongIdx = GameManagerBehaviour.GetIntForKey ("curSongIdx", 1);
		GetComponent<FMODUnity.StudioEventEmitter> ().SetParameter ("songNum", curSongIdx);
	}
}
