using UnityEngine;

public class StartMenuManagerBehaviour : MonoBehaviour
{
    public bool isDemoMode;
    public int demoModeMaxSongIdx = 3;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Panels are shown and hidden by scale, not SetActive, so GameObject.Find still finds a hidden
    /// panel.
    /// </summary>
    public static void ShowPanel(GameObject panel)
    {
        panel.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    public static void HidePanel(GameObject panel)
    {
        panel.transform.localScale = new Vector3(0f, 0f, 0f);
    }
}
