using UnityEngine;
using UnityEngine.AI;

public class VillagerBehaviour : MonoBehaviour
{
    public float interactionDistance = 4f;

    private bool hasInteracted;

    // Use this for initialization
    void Start()
    {
        // Villagers stand still until SongEventScheduler sets them moving.
        SetIsMoving(false);
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// True while this villager has not talked yet and Yi stands within talking distance.
    /// </summary>
    public bool ShouldInteract()
    {
        GameObject yi = GameObject.Find("Yi");
        return !hasInteracted && Vector3.Distance(yi.transform.position, transform.position) <= interactionDistance;
    }

    public void SetHasInteracted(bool interacted)
    {
        hasInteracted = interacted;
    }

    /// <summary>
    /// The NavMeshAgent walks toward the AICharacterControl target at the speed SongEventScheduler
    /// sets.
    /// </summary>
    public void SetIsMoving(bool isMoving)
    {
        GetComponent<NavMeshAgent>().isStopped = !isMoving;
    }
}
