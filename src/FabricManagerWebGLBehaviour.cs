using UnityEngine;
using UnityEngine.SceneManagement;
using Fabric;
using Fabric.Internal;
using Slate;
using UnityEngine.Events;

/// <summary>
/// Destroys the Fabric Manager on load if not on WebGL.
/// </summary>
public class FabricManagerWebGLBehaviour : MonoBehaviour
{
    private MusicComponent[] musicComponents;
    private RandomComponent[] randomComponents;

    /// <summary>
    /// Destroys its own GameObject on the first frame unless this is a WebGL build, where the
    /// Fabric Manager is kept.
    /// </summary>
    // Use this for initialization
    void Start()
    {
#if !UNITY_WEBGL
        Debug.Log("Fabric Manager: not WebGL, destroying self");
        Destroy(gameObject);
#endif
    }

    // Update is called once per frame
    void Update()
    {

    }
}
