using UnityEngine;

public class PersistentObjectBehaviour : MonoBehaviour
{
    void Awake()
    {
        // Copies share this object's name. The count includes this object, so more than one means
        // an earlier copy already exists.
        if (System.Array.FindAll(FindObjectsOfType(GetType()), o => o.name == name).Length > 1)
        {
            // The newcomer is removed and the earlier copy kept.
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
