/*
 * Lets the attached trigger collider act as a gong. When a collider named like an arrow projectile
 * enters, it reports the hit to the scheduler, destroys the arrow and plays its FMOD effect.
 */
using UnityEngine;
using FMODUnity;

public class GongBehaviour : MonoBehaviour
{
    private SongEventScheduler scheduler;
    private StudioEventEmitter fxEmitter;

    // Start is called before the first frame update
    void Start()
    {
        scheduler = GameObject.Find("Song Event Scheduler").GetComponent<SongEventScheduler>();
        fxEmitter = this.GetComponent<StudioEventEmitter>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log(other.name);
        if (other.name.Contains("Arrow Projectile"))
        {
            scheduler.HandleGongHit();
            Destroy(other.gameObject);

            // The sound always restarts from the same early timeline position, even on rapid hits.
            fxEmitter.SetTimelinePosition(1);
            fxEmitter.Play();

            Debug.Log("Gong!!");
        }
    }
}
