using UnityEngine;

public class ArrowIgnorerBehaviour : MonoBehaviour
{
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.name.Contains("Arrow"))
        {
            Debug.Log("hey!");
            // Only colliders named with "Arrow" are ignored. After this, that pair no longer
            // collides.
            Physics.IgnoreCollision(collision.collider, GetComponent<Collider>());
        }
    }
}
