using UnityEngine;

public class AudioEngineSettingsBehaviour : MonoBehaviour {

    /// <summary>
    /// Inspector choice between the FMOD and Fabric audio back ends.
    /// </summary>
    public enum Engine
    {
        kFMOD,
        kFabric
    }

    public Engine engine;

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {	
	}
}
