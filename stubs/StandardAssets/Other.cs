// Stand-in for Unity's Standard Assets cameras, image effects, cross-platform input, pause menu
// and portal, as the game's scripts call them.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    public class FreeLookCam : MonoBehaviour
    {
        public Transform Target;

        public void SetTarget(Transform newTransform) { Target = newTransform; }

        /// <summary>
        /// Snaps onto the target each frame; Standard Assets' FreeLookCam eases toward it and also
        /// turns with the mouse.
        /// </summary>
        void Update()
        {
            if (Target != null) transform.position = Target.position;
        }
    }

    public class ProtectCameraFromWallClip : MonoBehaviour
    {
        public float closestDistance = 0.5f;
    }
}

namespace UnityStandardAssets.ImageEffects
{
    public class Bloom : MonoBehaviour
    {
        public float bloomIntensity = 0.5f, bloomThreshold = 0.5f;
    }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static bool GetButtonDown(string name) { return Input.GetButtonDown(name); }
    }
}

public class PauseMenu : MonoBehaviour
{
    public bool menuOn;

    public void MenuOff()
    {
        menuOn = false;
        Time.timeScale = 1f;
    }
}

public class Portal : MonoBehaviour
{
    public Transform Source, Destination;
}
