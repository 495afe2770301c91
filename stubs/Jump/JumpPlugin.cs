// Stand-in for the Jump service's plug-in, a sign-in service: it raises Initialized once, in its
// first Update, when it has a user id, and Exit quits the application.
using System;
using UnityEngine;

public class JumpPlugin : MonoBehaviour
{
    public string userId;
    public event EventHandler Initialized;
    bool initialized;

    void Update()
    {
        if (initialized || string.IsNullOrEmpty(userId)) return;
        initialized = true;
        Initialized?.Invoke(this, EventArgs.Empty);
    }

    public void Exit()
    {
        Debug.Log("JumpPlugin.Exit");
        Application.Quit();
    }
}
