/*
 * On each left click, moves this object to the point where a ray from the main camera hits a
 * collider, lifted along the surface normal. It then tells an optional object to target it.
 */
using UnityEngine;


namespace UnityStandardAssets.SceneUtils
{
    public class PlaceTargetWithMouse : MonoBehaviour
    {
        public GameObject setTargetOn;
        public float surfaceOffset = 1.5f;

		
		void Update ()
        {
            if (!Input.GetMouseButtonDown(0))
            {
                return;
            }
            
            // We need to actually hit an object
            RaycastHit hit = new RaycastHit();
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (!Physics.Raycast(ray, out hit))
            {
                return;
            }
            // With the default offset and an upward normal, the object ends up 1.5 units above the
            // hit point.
            transform.position = hit.point + hit.normal * surfaceOffset;
            if (setTargetOn)
            {
                setTargetOn.SendMessage("SetTarget", transform);
            }
		}
	}
}
