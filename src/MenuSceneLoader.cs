using UnityEngine;
using UnityEngine.Events;

public class MenuSceneLoader : MonoBehaviour
{
    /// <summary>
    /// Instantiated once per Awake, so every loader in a scene adds its own copy of the menu.
    /// </summary>
    public GameObject menuUI;               //Set this in inspector

    GameObject m_Go;

    void Awake()
    {
        if (m_Go == null)
        {
            //This unity object is instantiated
            m_Go = GameObject.Instantiate(menuUI);
        }
    }
}
