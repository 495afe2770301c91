/*
 * Turns the player character's animation events (FootL, Jump, DrawArrow, Shoot and others) into
 * FMOD sound effects, aiming, moon hits and arrow spawning. Start caches the armed arrow, the
 * bowstring, every MoonBehaviour present and this object's emitters, then waits one second before
 * Update starts writing the current song index into the emitters' "songNum" parameter every frame.
 * The song index read from GameManagerBehaviour's "curSongIdx" key (default 1) chooses the
 * behaviour: Raindrops allows the bow pickup and its sound, Orange Grey Skies disables drawing and
 * shooting, and Poster Child spawns a second arrow prefab.
 */
using UnityEngine;

public class MainCharacterBehaviour : MonoBehaviour {
	public  SongEventScheduler  songEventScheduler;
	public  GameObject          arrowPrefabSong1;
	public  GameObject          arrowPrefabSong3;
	public  GameObject          cameraRig;

	/// <summary>
	/// Both are found by name in Start, and DrawArrow and Shoot use them without null checks, so
	/// objects with these exact names must exist in the scene.
	/// </summary>
	GameObject arrowArmed;
	GameObject bowStringArmed;
	/// <summary>
	/// A snapshot of the moons that exist when Start runs; a moon created later is never matched in
	/// DrawArrow.
	/// </summary>
	GameObject[] moons;
	/// <summary>
	/// Each emitter field stays null if no emitter's event path contains its keyword. Update checks
	/// for null, but the PlayFX methods do not.
	/// </summary>
	FMODUnity.StudioEventEmitter fxWalkingEmitter;
	FMODUnity.StudioEventEmitter fxJumpingEmitter;
	FMODUnity.StudioEventEmitter fxArrowDrawEmitter;
	FMODUnity.StudioEventEmitter fxArrowShootEmitter;
	FMODUnity.StudioEventEmitter fxMoonHitEmitter;
	FMODUnity.StudioEventEmitter fxPickUpEmitter;
	/// <summary>
	/// Set false in Start and not changed elsewhere in this class; while it is true, DrawArrow and
	/// Shoot leave the character's facing alone.
	/// </summary>
	bool glamourShot;
	bool shouldHandleFx;

	enum GroundTypes {
		kIce = 0,
		kEarth = 1,
	};

	// Use this for initialization
	void Start () {
		arrowArmed = GameObject.Find ("Arrow Armed");
		bowStringArmed = GameObject.Find ("Bow Armed Animated String");

		// Init Moons array
		MoonBehaviour[] moonsAsBehaviours = (MoonBehaviour[])FindObjectsOfType(typeof(MoonBehaviour));
		moons = new GameObject[moonsAsBehaviours.Length];
		for (int i = 0; i < moonsAsBehaviours.Length; ++i)
		{
			moons [i] = moonsAsBehaviours [i].gameObject;
		}

		glamourShot = false;

		// Init Emitters
		FMODUnity.StudioEventEmitter[] emitters = GetComponents<FMODUnity.StudioEventEmitter>();
		// Keywords are tested in order, so an emitter whose event matches several keywords goes to
		// the earliest one. If two emitters match the same keyword, the later one wins.
		foreach (FMODUnity.StudioEventEmitter emitter in emitters)
		{
			if (emitter.Event.Contains("Walking"))
			{
				fxWalkingEmitter = emitter;
			}
			else if (emitter.Event.Contains("Jumping"))
			{
				fxJumpingEmitter = emitter;
			}
			else if (emitter.Event.Contains("ArrowDraw"))
			{
				fxArrowDrawEmitter = emitter;
			}
			else if (emitter.Event.Contains("ArrowShoot"))
			{
				fxArrowShootEmitter = emitter;
			}
			else if (emitter.Event.Contains("MoonHit"))
			{
				fxMoonHitEmitter = emitter;
			}
			else if (emitter.Event.Contains("PickUp"))
			{
				fxPickUpEmitter = emitter;
			}
		}

		// Wait a bit before allowing fx, because setting the songNum seems to fail sometimes
		shouldHandleFx = false;
		// Invoke looks the method up by its string name, so renaming SetShouldHandleFXTrue would
		// break this without a compile error. Until it fires, Update skips the parameter writes.
		Invoke ("SetShouldHandleFXTrue", 1f);
	}
	
	// Update is called once per frame
	void Update () {
		// Ensure songNum is set
		if (shouldHandleFx) {
			int curSongIdx = GameManagerBehaviour.GetIntForKey ("curSongIdx", 1);
			if (fxWalkingEmitter != null) {
				fxWalkingEmitter.SetParameter ("songNum", curSongIdx);
			}
			if (fxJumpingEmitter != null) {
				fxJumpingEmitter.SetParameter ("songNum", curSongIdx);
			}
			if (fxArrowDrawEmitter != null) {
				fxArrowDrawEmitter.SetParameter ("songNum", curSongIdx);
			}
			if (fxArrowShootEmitter != null) {
				fxArrowShootEmitter.SetParameter ("songNum", curSongIdx);
			}
			if (fxPickUpEmitter != null) {
				fxPickUpEmitter.SetParameter ("songNum", curSongIdx);
			}
		}
	}

	void OnCollisionEnter(Collision c)
	{
		string name = c.collider.name;

		// Song 1
		int curSongIdx = GameManagerBehaviour.GetIntForKey ("curSongIdx", 1);
		// Only during Raindrops, and only when the collider's object is named exactly "Bow".
		if (curSongIdx == (int)SongEventScheduler.Songs.kRaindrops && name == "Bow") {
			songEventScheduler.HandleBowPickup ();
		}
	}

	private void SetGroundType(float groundType) {
	}

	/// <summary>
	/// Each PlayFX method rewinds to 0 before Play, so a trigger that arrives while the sound is
	/// still playing restarts it.
	/// </summary>
	void PlayFXWalking()
	{
		fxWalkingEmitter.SetTimelinePosition (0);
		fxWalkingEmitter.Play ();
		FabricPlayFX ("Walking");
	}
	void PlayFXJumping()
	{
		fxJumpingEmitter.SetTimelinePosition (0);
		fxJumpingEmitter.Play ();
		FabricPlayFX ("Jumping");
	}
	void PlayFXArrowDraw()
	{
		fxArrowDrawEmitter.SetTimelinePosition (0);
		fxArrowDrawEmitter.Play ();
		FabricPlayFX ("Draw");
	}
	void PlayFXArrowShoot()
	{
		fxArrowShootEmitter.SetTimelinePosition (0);
		fxArrowShootEmitter.Play ();
		FabricPlayFX ("Shoot");
	}
	void PlayFXMoonHit()
	{
		fxMoonHitEmitter.SetTimelinePosition (0);
		fxMoonHitEmitter.Play ();
		FabricPlayFX ("MoonHit");
	}
	public void PlayFXPickUp()
	{
		fxPickUpEmitter.SetTimelinePosition (0);
		fxPickUpEmitter.Play ();
		FabricPlayFX ("Pickup");
	}
	public void FabricPlayFX(string fxName)
	{
	}

	// Animation Events

	public void FootL()
	{
		PlayFXWalking ();
	}

	public void FootR()
	{
		PlayFXWalking ();
	}

	public void Jump()
	{
		PlayFXJumping ();
	}

	public void Land()
	{
	}

	public void Crouch()
	{
		PlayFXWalking ();
	}

	/// <summary>
	/// The pickup sound is played only in Raindrops.
	/// </summary>
	public void PickUp()
	{
		int curSongIdx = GameManagerBehaviour.GetIntForKey ("curSongIdx", 1);
		if (curSongIdx == (int)SongEventScheduler.Songs.kRaindrops) {
			PlayFXPickUp ();
		}
	}

	public void Hit() {
	}

	public void DrawArrow()
	{
		int curSongIdx = GameManagerBehaviour.GetIntForKey ("curSongIdx", 1);
		// In Orange Grey Skies, drawing does nothing, and Shoot returns early the same way.
		if (curSongIdx == (int)SongEventScheduler.Songs.kOrangeGreySkies) {
			return;
		}

		// This scale shows the armed arrow, and Shoot hides it again by setting the scale to zero.
		arrowArmed.GetComponent<Transform> ().localScale = new Vector3 (4.0f, 2.0f, 4.0f);

		Debug.Log ("Drawing arrow...");

		// Animate
		bowStringArmed.GetComponent<Animator> ().SetBool ("DrawArrow", true);
		bowStringArmed.GetComponent<Animator> ().SetBool ("Shoot", false);
		PlayFXArrowDraw ();


		// For example, on a 1920x1080 screen this is (960, 540, 0).
		Vector3 screenCenter = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
		Vector3 mousePosition = Input.mousePosition;

		Vector3 adjustedMousePosition = screenCenter - mousePosition;

		Debug.Log("screenCenter=" + screenCenter + ", mousePosition=" + mousePosition + ", adjustedMousePosition=" + adjustedMousePosition);
	
		// The ray is always cast through the screen center; the mouse offset computed above is
		// only logged.
		adjustedMousePosition = screenCenter;

		Ray mouseRay = Camera.main.ScreenPointToRay (adjustedMousePosition);
		RaycastHit hit;

		bool hitMoon = false;
		bool didHit = Physics.Raycast (mouseRay, out hit);
		// Only objects whose name contains "Sphere Moon" count. Moons are then matched by exact
		// name, so every cached moon with that name receives the hit.
		if (didHit && hit.transform.name.Contains ("Sphere Moon")) {
			string name = hit.transform.name;
			Debug.Log ("Hit " + name);
			for (int i = 0; i < moons.Length; ++i)
			{
				GameObject moon = moons[i];
				if (moon.name == name) {
					moon.GetComponent<MoonBehaviour>().ReceiveHit();
				}
			}
			hitMoon = true;

			songEventScheduler.HandleMoonHit ();

			// The 2-second delay matches MoonBehaviour's timeUntilHitHandle, so the sound lines up
			// with the moment the hit is processed.
			Invoke ("PlayFXMoonHit", 2.0f);
		}

		if (!glamourShot) {
			if (hitMoon) {
				transform.LookAt (hit.transform.position);
			} else {
				Vector3 camForward = cameraRig.GetComponent<Transform> ().forward;
				// The camera-rig forward, scaled by 100, is added in screen space, and its z
				// component becomes the depth that ScreenToWorldPoint measures from the camera.
				Vector3 lookPoint = Camera.main.ScreenToWorldPoint (adjustedMousePosition + camForward * 100.0f);
				transform.LookAt (lookPoint);
			}
		}

	}

	public void Shoot()
	{
		int curSongIdx = GameManagerBehaviour.GetIntForKey ("curSongIdx", 1);
		if (curSongIdx == (int)SongEventScheduler.Songs.kOrangeGreySkies) {
			return;
		}

		arrowArmed.GetComponent<Transform> ().localScale = new Vector3 (0.0f, 0.0f, 0.0f);

		Transform camTransform = cameraRig.GetComponent<Transform> ();

		// The arrow spawns 2 units ahead of the armed arrow, along the character's forward.
		Vector3 arrowPosition = arrowArmed.GetComponent<Transform> ().position + transform.forward * 2.0f;
		Quaternion arrowRotation = Quaternion.LookRotation (transform.position + transform.forward * 20.0f, Vector3.up);

		GameObject arrow = null;
		// Only Raindrops and Poster Child spawn an arrow; other songs still run the shoot
		// animation and sound.
		if (curSongIdx == (int)SongEventScheduler.Songs.kRaindrops) {
			arrow = Instantiate(arrowPrefabSong1, arrowPosition, transform.rotation);
		} else if (curSongIdx == (int)SongEventScheduler.Songs.kPosterChild) {
			arrow = Instantiate(arrowPrefabSong3, arrowPosition, transform.rotation);
		}

		if (arrow != null) {
			// A push of 20 along the character's forward in the default force mode; each arrow is
			// destroyed after 5 seconds.
			arrow.GetComponent<Rigidbody> ().AddForce (transform.forward * 20.0f);

			Destroy (arrow, 5.0f);

			Debug.Log ("Shoot!");
		}


		// Animate
		bowStringArmed.GetComponent<Animator> ().SetBool ("Shoot", true);
		bowStringArmed.GetComponent<Animator> ().SetBool ("DrawArrow", false);
		PlayFXArrowShoot ();

		// Cinematics lol
		if (!glamourShot) {
			Vector3 lookPoint = Camera.main.transform.forward * 100.0f;
			// Setting y to the character's height keeps the LookAt turn level.
			lookPoint.y = transform.position.y;

			// When shooting the "zero" statue, make him look at the moon above
			if (curSongIdx == (int)SongEventScheduler.Songs.kPosterChild) {
				// Forcing z to 1000 points the turn far along +z.
				lookPoint.z = 1000.0f;
			}

			transform.LookAt (lookPoint);
		}
	}

	private void LowerBarriers(string name)
	{
		// GameObject.Find returns null when no active object has this name, and the next call
		// would then throw. GetComponentsInChildren also includes the named object itself, so its
		// own y scale changes too.
		Transform[] posts = GameObject.Find(name).GetComponentsInChildren<Transform>();
		foreach (Transform post in posts)
		{
			post.localScale = new Vector3 (post.localScale.x, 0.0f, post.localScale.z);
		}
	}

	private void RaiseBarriers(string name)
	{
		Transform[] posts = GameObject.Find(name).GetComponentsInChildren<Transform>();
		foreach (Transform post in posts)
		{
			// Sets y scale to 10, the reverse of LowerBarriers setting it to 0; x and z are kept.
			post.localScale = new Vector3 (post.localScale.x, 10.0f, post.localScale.z);
		}
	}

	/// <summary>
	/// The target of the delayed Invoke in Start.
	/// </summary>
	public void SetShouldHandleFXTrue() {
		shouldHandleFx = true;
	}

}
