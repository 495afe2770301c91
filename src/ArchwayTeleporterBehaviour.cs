/*
 * Moves the archway portal between two fixed spots when an object whose name contains "Yi" enters
 * its trigger, carrying that object, the archway mesh, the null barrier, the portal surface and
 * the portal camera pair along with it. Which way it goes depends on whether the trigger still
 * sits at its starting position. The flag set through SetCanTeleport lets one entry re-arm the
 * trigger instead of teleporting. Every real teleport is reported to the song event scheduler.
 */
using UnityEngine;

public class ArchwayTeleporterBehaviour : MonoBehaviour
{
    private Vector3 initPos;
    private Vector3 targetPos;
    private Vector3 archwayTargetPos;

    private SongEventScheduler songEventScheduler;

    private GameObject archway;
    private GameObject portalSurface;
    private Portal portalLogic;
    private GameObject nullBarrier;

    private float otherPosZOffset = 1f;
    private float nullBarrierPosZOffset = 0.15f;

    /// <summary>
    /// When false, the next qualifying entry only sets this back to true and returns; the null
    /// barrier is what clears it.
    /// </summary>
    private bool canTeleport = true;

    // Use this for initialization
    void Start()
    {
        initPos = transform.position;
        targetPos = new Vector3(0.4f, 259.57f, 899.93f);
        archwayTargetPos = new Vector3(0, 258.5f, 900);

        songEventScheduler = GameObject.Find("Song Event Scheduler").GetComponent<SongEventScheduler>();

        archway = GameObject.Find("Village Archway");
        portalSurface = GameObject.Find("Portal Surface");
        portalLogic = GameObject.Find("Portal Logic").GetComponent<Portal>();
        nullBarrier = GameObject.Find("Village Archway Null Barrier");
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        if(!other.name.Contains("Yi"))
        {
            return;
        }
        Debug.Log("yi entered");
        if(!canTeleport)
        {
            canTeleport = true;
            Debug.Log("can teleport was false and is now true");
            return;
        }

        // Start() records initPos, so a trigger that has not moved sends the object up, and one
        // moved by ToHighLands sends it back; Unity's Vector3 == compares within a small
        // tolerance.
        if (transform.position == initPos)
        {
            ToHighLands(other);
        }
        else
        {
            ToVillage(other);
        }

        songEventScheduler.HandleArchwayTeleportation();
    }

    public void ToHighLands(Collider other)
    {
        transform.position = targetPos;
        float otherPosZ = transform.position.z + otherPosZOffset;
        // Example: with the trigger at targetPos, the entering object lands at (0.4, 261.57,
        // 900.93), which is 2 above the trigger and 1 ahead of it along z.
        other.transform.position = new Vector3(transform.position.x, transform.position.y + 2, otherPosZ);

        archway.transform.position = archwayTargetPos;
        archway.transform.eulerAngles = new Vector3(archway.transform.eulerAngles.x, archway.transform.eulerAngles.y, -4);

        // The barrier goes 0.15 behind the trigger on z, here 899.78, on the side opposite the one
        // the object was placed on; ToVillage mirrors both offsets.
        nullBarrier.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - nullBarrierPosZOffset);

        portalSurface.transform.position = transform.position;
        portalSurface.transform.eulerAngles = new Vector3(0, 190, 0);
        portalLogic.Source = GameObject.Find("Highland Portal Camera Source").GetComponent<Transform>();
        portalLogic.Destination = GameObject.Find("Village Portal Camera Destination").GetComponent<Transform>();

    }

    public void ToVillage(Collider other)
    {
        transform.position = initPos;
        float otherPosZ = transform.position.z - otherPosZOffset;
        other.transform.position = new Vector3(transform.position.x, transform.position.y + 2, otherPosZ);

        archway.transform.position = transform.position;
        archway.transform.eulerAngles = new Vector3(archway.transform.eulerAngles.x, archway.transform.eulerAngles.y, 0);

        nullBarrier.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + nullBarrierPosZOffset);

        portalSurface.transform.position = transform.position;
        portalSurface.transform.eulerAngles = new Vector3(0, 10, 0);
        portalLogic.Source = GameObject.Find("Village Portal Camera Source").GetComponent<Transform>();
        portalLogic.Destination = GameObject.Find("Highland Portal Camera Destination").GetComponent<Transform>();
        
    }

    public void SetCanTeleport(bool t)
    {
        canTeleport = t;
    }
}
