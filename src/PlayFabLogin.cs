/*
 * Logs into PlayFab once at scene start using a fixed custom ID, creating the account if it is
 * missing, and reports the result to the Unity console.
 */
using UnityEngine;
using PlayFab;
using PlayFab.Groups;
using PlayFab.ClientModels;

public class PlayFabLogin : MonoBehaviour
{

    public void Start()
    {
        // The title ID is set before the login call so that the request goes to this title.
        PlayFabSettings.TitleId = "YOUR_TITLE_ID"; // Please change this value to your own titleId from PlayFab Game Manager

        var request = new LoginWithCustomIDRequest { CustomId = "GettingStartedGuide", CreateAccount = true };
        // The login runs asynchronously, so Start returns at once and one of the two callbacks
        // runs later.
        PlayFabClientAPI.LoginWithCustomID(request, OnLoginSuccess, OnLoginFailure);
    }

    void OnLoginSuccess(LoginResult result)
    {
        Debug.Log("Congratulations, you made your first successful API call!");
    }

    void OnLoginFailure(PlayFabError error)
    {
        Debug.LogWarning("Something went wrong with your first API call.  :(");
        Debug.LogError("Here's some debug information:");
        // The error report gives the details of the failure.
        Debug.LogError(error.GenerateErrorReport());
    }

}
