using UnityEngine;

public class NativeStartMenuLoopBehaviour : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Debug.Log ("destroying native start menu loop");
		// The object removes itself on its first frame.
		Destroy (gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
