using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class JumpExitButtonBehaviour : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // The exit hook is added only when a JumpPlugin object is in the scene; otherwise the
        // button does nothing.
        GameObject jumpPluginObject = GameObject.Find("JumpPlugin");
        if (jumpPluginObject != null)
        {
            // Listen for a click
            JumpPlugin jumpPlugin = jumpPluginObject.GetComponent<JumpPlugin>();
            this.GetComponent<Button>().onClick.AddListener(jumpPlugin.Exit);
        }
    }


    // Update is called once per frame
    void Update()
    {
    }
}
