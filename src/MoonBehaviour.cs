/*
 * A moon with three hit points that drops one height step per hit. ReceiveHit schedules a hit that
 * Update applies two seconds later. Each frame, Update clamps the moon to a floor height set by
 * its health, pins x and z to the starting position, and limits fall speed to 12 per second. The
 * last hit disables the collider and calls SongEventScheduler.HandleMoonDown.
 */
using UnityEngine;

public class MoonBehaviour : MonoBehaviour {
	private bool hasBeenHit;
	private float timeSinceLastHit;
	private float timeUntilHitHandle = 2.0f;
	private int health = 3;
	private Vector3 initPos;
	private Rigidbody rb;
	private float rbVelMin = -12.0f;

	// Use this for initialization
	void Start () {
		initPos = transform.position;
		rb = GetComponent<Rigidbody> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (hasBeenHit) {
			HandleHit ();
		}

		float minY = initPos.y;
		if (health == 3) {
			minY = initPos.y;
		} else if (health == 2) {
			// With initPos.y = 30, the floors are 30, 20, 7.5 and 0 for health 3, 2, 1 and 0.
			minY = initPos.y * 2.0f / 3.0f;
		} else if (health == 1) {
			minY = initPos.y * 1.0f / 4.0f;
		} else if (health <= 0) {
			minY = 0.0f;
		}

		if (rb != null) {
			if (transform.position.y > minY) {
				// Max with -12 limits the downward speed, and x and z velocity are zeroed.
				rb.velocity = new Vector3(0, Mathf.Max(rb.velocity.y, rbVelMin), 0);
				if (rb.velocity.y < 0.0f) {
					Debug.Log("Moon velocity: " + rb.velocity);
				}
			} else {
				rb.velocity = new Vector3(0, 0, 0);
			}
		}

		transform.position = new Vector3(initPos.x, Mathf.Max(transform.position.y, minY), initPos.z);
	}

	private void HandleHit() {
		if (health <= 0) {
			return;
		}

		Debug.Log ("Ouch!");

		health--;

		if (health == 2) {
			GetComponentInChildren<ParticleSystem>().startLifetime = 30.0f;

			if (rb != null) {
				rb.useGravity = true;
			}
		} else if (health <= 0) {
			GetComponentInChildren<ParticleSystem>().startLifetime = 30.0f;

			if (rb != null) {
				rb.useGravity = true;
			}

			GetComponent<SphereCollider> ().enabled = false;

			// For Song 1
			FindObjectOfType<SongEventScheduler> ().HandleMoonDown ();
		}

		hasBeenHit = false;
	}

	private void SetHasBeenHitTrue() {
		hasBeenHit = true;
	}

	public void ReceiveHit() {
		// Every call schedules its own Invoke, but two that fire before the next Update set the
		// same flag and count as one hit.
		Invoke ("SetHasBeenHitTrue", timeUntilHitHandle);
	}

	public void SetFallen() {
		// From full health, three calls bring health to 0 and trigger HandleMoonDown; at lower
		// health the extra calls return early.
		HandleHit ();
		HandleHit ();
		HandleHit ();

		transform.position = new Vector3 (transform.position.x, 0.0f, transform.position.z);
	}

	public void SetFallenSong1() {
		// This actually just means drop it to the lowest level
		// In song 2 it will finish falling to the bench
		HandleHit ();
		HandleHit ();
		HandleHit ();
	}

	/// <summary>
	/// Lowers only health: no particles, gravity or HandleMoonDown, just a lower floor in Update.
	/// </summary>
	public void DecrementHealth() {
		health--;
	}
}
