/*
 * Makes a projectile that, on hitting a collider whose name lacks "Barrier", "Extents" or "Moon",
 * plays a hit sound, spawns a short-lived explosion and destroys itself. From Start it passes
 * through every collider under four named barrier roots. A "Moon" hit removes it silently.
 * Collision rules depend only on collider names.
 */
using UnityEngine;

public class ArrowProjectileBehaviour : MonoBehaviour {

    public GameObject explosionPrefab;
    /// <summary>
    /// Start replaces any inspector value with the emitter on this same object, and PlayFXArrowHit
    /// needs one to be there.
    /// </summary>
    public FMODUnity.StudioEventEmitter fxArrowHitEmitter;

    private void Start()
    {
        // Each named root must exist in the scene when Start runs, or its lookup finds nothing.
        IgnoreCollisionsForBarriers("Mountain Half Barriers");
        IgnoreCollisionsForBarriers("Mountain Barriers");
        IgnoreCollisionsForBarriers("Village Barriers");
        IgnoreCollisionsForBarriers("Highland Barriers");

        fxArrowHitEmitter = GetComponent<FMODUnity.StudioEventEmitter>();
    }

    // Update is called once per frame
    void Update ()
    {
	}

    void OnCollisionEnter(Collision collision)
    {
        Debug.Log("Arrow hit " + collision.collider.name);
        if (ShouldExplode(collision))
        {
            PlayFXArrowHit();

            if (explosionPrefab != null)
            {
                GameObject explosion = GameObject.Instantiate(explosionPrefab, transform.position, transform.rotation);
                GameObject.Destroy(explosion, 1.0f);
            }
            GameObject.Destroy(gameObject);
        }
        // This check is separate from the explode branch, so a Moon hit destroys the arrow with no
        // sound or explosion.
        if (collision.collider.name.Contains("Moon"))
        {
            GameObject.Destroy(gameObject);
        }

        if (collision.collider.name.Contains("Barrier"))
        {
            Debug.Log("ho!");
            Physics.IgnoreCollision(collision.collider, GetComponent<Collider>());
        }
    }

    /// <summary>
    /// Example: "Village Barrier 3" fails the first test and returns false, while "Rock" passes all
    /// three tests and returns true.
    /// </summary>
    bool ShouldExplode(Collision collision)
    {
        string colliderName = collision.collider.name;

        bool explode = true;
        explode &= !colliderName.Contains("Barrier");
        explode &= !colliderName.Contains("Extents");
        explode &= !colliderName.Contains("Moon");
        return explode;
    }

    void DisableBarriers()
    {
        BoxCollider[] boxColliders = GetComponents<BoxCollider>();
        for (int k = 0; k < boxColliders.Length; k++)
            boxColliders[k].enabled = false;
    }

    void EnableBarriers()
    {
        BoxCollider[] boxColliders = GetComponents<BoxCollider>();
        for (int k = 0; k < boxColliders.Length; k++)
            boxColliders[k].enabled = true;
    }

    void IgnoreCollisionsForBarriers(string name)
    {
        Collider[] arrowColliders = GetComponents<Collider>();
        var barrierTransforms = GameObject.Find(name).GetComponentsInChildren<Transform>();
        Debug.Log(barrierTransforms.Length + " transforms for " + name);
        for (int k = 0; k < barrierTransforms.Length; k++)
        {
            Transform trans = barrierTransforms[k];
            Collider otherCollider = trans.GetComponent<Collider>();
            if (otherCollider != null)
            {
                for (int i = 0; i < arrowColliders.Length; i++)
                {
                    Collider myCollider = arrowColliders[i];
                    // Every one of the arrow's colliders is paired with each barrier collider,
                    // including one on the root, since GetComponentsInChildren includes the root
                    // itself.
                    Physics.IgnoreCollision(otherCollider, myCollider);
                }
            }
        }
    }

    void PlayFXArrowHit()
    {
        float value, finalValue;

        fxArrowHitEmitter.GetParameterValue("songNum", out value, out finalValue);
        Debug.Log("Playing arrow fx (songNum=" + value + "/" + finalValue + ")");

        // Rewinding to zero makes each hit restart the event from its beginning.
        fxArrowHitEmitter.SetTimelinePosition(0);
        fxArrowHitEmitter.Play();
    }
}
