using UnityEngine;

public class OverheadDisplayUIBehaviour : MonoBehaviour {
	public Camera cam;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Turns this display to face the assigned camera every frame; cam must be set or this
		// throws.
		transform.LookAt (cam.transform.position);
	}
}
