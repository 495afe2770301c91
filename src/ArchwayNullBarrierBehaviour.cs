/*
 * When an object whose name contains "Yi" enters this trigger, it clears the archway teleporter's
 * flag, so the teleporter's next such entry only re-arms it instead of teleporting.
 */
using UnityEngine;

public class ArchwayNullBarrierBehaviour : MonoBehaviour
{
    private ArchwayTeleporterBehaviour teleporter;

    // Use this for initialization
    void Start()
    {
        teleporter = GameObject.Find("Village Archway Barrier").GetComponent<ArchwayTeleporterBehaviour>();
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
        teleporter.SetCanTeleport(false);
        Debug.Log("can teleport is now false");
    }
}
