/*
 * Tells the song event scheduler when a collider whose name contains "Yi" touches this barrier.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class PosterChildOutroBarrierBehaviour : MonoBehaviour
{
    SongEventScheduler songEventScheduler;

    // Use this for initialization
    void Start()
    {
        // The lookup is by object name, so a scene without "Song Event Scheduler" throws here.
        songEventScheduler = GameObject.Find("Song Event Scheduler").GetComponent<SongEventScheduler>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnCollisionEnter(Collision other)
    {
        // The match is on a substring, and every new contact calls the scheduler again.
        if (other.collider.name.Contains("Yi"))
        {
            songEventScheduler.HandlePosterChildOutroBarrierCrossed();
        }
    }
}
