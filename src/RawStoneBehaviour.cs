/*
 * A collectible stone. On its first contact with a "Yi" collider while the scheduler allows it, it
 * sets the character's pick-up state, notifies the scheduler, moves to a random spot near the
 * village and plays its FMOD emitter.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class RawStoneBehaviour : MonoBehaviour
{
    SongEventScheduler songEventScheduler;
    ThirdPersonUserControl yiUserControl;
    bool isCollected;
    float posRange = 5f;

    // Use this for initialization
    void Start()
    {
        songEventScheduler = GameObject.Find("Song Event Scheduler").GetComponent<SongEventScheduler>();
        yiUserControl = GameObject.Find("Yi").GetComponent<ThirdPersonUserControl>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnCollisionEnter(Collision collision)
    {
        // Don't collide if the key GameObjects haven't been set yet!
        if (songEventScheduler == null || yiUserControl == null)
        {
            // Collisions that happen before Start has found both objects are ignored.
            return;
        }

        // Don't interact if we've already been collected
        if (isCollected)
        {
            return;
        }

        if (songEventScheduler.CanHandleRawStoneContact() && collision.collider.name.Contains("Yi"))
        {
            Debug.Log("And another one!!");
            yiUserControl.SetPickUp(true);
            songEventScheduler.HandleRawStoneContact();
            MoveToVillage();

            // This flag blocks every later contact, so each stone is counted only once.
            isCollected = true;
            this.GetComponent<FMODUnity.StudioEventEmitter>().Play();
        }
    }

    public bool IsCollected()
    {
        return isCollected;
    }

    public void MoveToVillage()
    {
        // X ranges from -7 to 3, Y from 0.75 to 1 and Z from 200 to 205. For example, an X draw of
        // 1.5 gives -0.5.
        float randX = -2f + Random.Range((posRange * -1), posRange);
        float randY = 1f + Random.Range(0, -0.25f);
        float randZ = 200f + Random.Range(0, posRange);

        this.transform.position = new Vector3(randX, randY, randZ);
    }
}
