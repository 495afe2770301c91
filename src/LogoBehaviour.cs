using UnityEngine;
using Slate;
using System;

public class LogoBehaviour : MonoBehaviour 
{
	public JumpPlugin jumpPlugin;

	void Start () {
        Debug.Log("this is alex's logo");
        // Invoke runs on scaled time, so a timeScale left at zero would stop the three-second
        // switch.
        Time.timeScale = 1;
        // The Jump build goes on once its plugin is initialized (see JumpPlugin_Initialized).
        if (jumpPlugin != null)
        {
            jumpPlugin.Initialized += JumpPlugin_Initialized;
            return;
        }
        GameObject.Find("Cutscene").GetComponent<Cutscene>().Play();
        Invoke("ToStartMenuScene", 3f); //Logo Scene이 3초동안만 출력하고 사라진다. 
	}

	// Update is called once per frame
	void Update () {
	}

    void ToStartMenuScene()
    {
        Debug.Log("now to the start menu scene");
        // Loads by build index, so the start menu must stay at index 1 in Build Settings.
        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
    }

    void JumpPlugin_Initialized(object sender, EventArgs e)
    {
        JumpLoginToPlayFab();
        JumpToStartMenuScene();
    }

    void JumpLoginToPlayFab()
    {
        jumpPlugin.GetComponent<PlayFabManager>().LoginToPlayFab(jumpPlugin.userId);
        Debug.Log("userId: " + jumpPlugin.userId);
    }

    void JumpToStartMenuScene()
    {
        GameObject.Find("Cutscene").GetComponent<Cutscene>().Play();
        Invoke("ToStartMenuScene", 3f); //Logo Scene이 3초동안만 출력하고 사라진다. 
    }
}
