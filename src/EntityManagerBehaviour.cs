/*
 * Scatters randomly chosen prefab copies over a square of the XZ plane and tracks them so they can
 * be destroyed later. Start sizes the tracking array and can spawn at once. RespawnEntities fills
 * the array with fresh instances. DestroyEntities removes whatever the current array still holds.
 */
using UnityEngine;

public class EntityManagerBehaviour : MonoBehaviour
{
    public GameObject[] entityTypes;
    public GameObject entitiesParent;
    public int numEntities;
    /// <summary>
    /// Half the side of the square: x and z are each drawn from [-positionRange, positionRange]
    /// before the offsets are added.
    /// </summary>
    public float positionRange; // distance from (0, 0)
    public float positionOffsetX;
    /// <summary>
    /// Every entity is placed at exactly this height; y is never randomised.
    /// </summary>
    public float positionOffsetY; // min y
    public float positionOffsetZ;
    public bool spawnOnStart;

    private GameObject[] entities;

    // Start is called before the first frame update
    void Start()
    {
        // Allocated even when nothing spawns, so DestroyEntities can run before any spawn and only
        // sees null slots.
        entities = new GameObject[this.numEntities];

        if (spawnOnStart)
        {
            this.RespawnEntities();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void RespawnEntities()
    {
        // A new array replaces the old one, so DestroyEntities can only reach objects from the
        // latest respawn.
        this.entities = new GameObject[this.numEntities];
        float actualMinY = this.positionOffsetY;

        for (int i = 0; i < this.numEntities; i++)
        {
            // Example: positionRange 10 and positionOffsetX 5 give x anywhere from -5 to 15.
            float x = UnityEngine.Random.Range(this.positionRange * -1.0f, this.positionRange);
            float z = Random.Range(this.positionRange * -1.0f, this.positionRange);
            x += this.positionOffsetX;
            z += this.positionOffsetZ;

            // An empty entityTypes array throws here.
            GameObject o = this.entityTypes[Random.Range(0, this.entityTypes.Length)];
            // The integer Random.Range excludes its maximum, so each entry of entityTypes is
            // equally likely.
            GameObject go = Object.Instantiate(o, new Vector3(x, actualMinY, z), Quaternion.identity);
            // Random yaw from 0 to 360 degrees, so copies of one prefab don't all face the same
            // way.
            go.transform.Rotate(new Vector3(0.0f, Random.value * 360f, 0.0f));

            if (this.entitiesParent != null)
            {
                go.transform.parent = this.entitiesParent.transform;
            }
            this.entities[i] = go;
        }
    }

    public void DestroyEntities()
    {
        // Can also use GameObject.FindGameObjectsWithTag
        for (int i = 0; i < this.entities.Length; i++)
        {
            GameObject e = this.entities[i];

            // Unity objects that were already destroyed compare equal to null, so they are skipped
            // here.
            if (e != null)
            {
                GameObject.Destroy(e);
            }
        }
    }
}
