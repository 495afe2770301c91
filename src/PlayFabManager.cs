/*
 * Logs a player into PlayFab with a custom id, creating the account on the first login with that
 * id, and writes the result to the Unity log: the player's PlayFab id on success, a warning and an
 * error report on failure.
 */
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;

public class PlayFabManager : MonoBehaviour
{
    public void LoginToPlayFab(string customId)
    {
        // CreateAccount makes the first login with this id create its account.
        var request = new LoginWithCustomIDRequest { CustomId = customId, CreateAccount = true };
        PlayFabClientAPI.LoginWithCustomID(request, OnLoginSuccess, OnLoginFailure);
    }

    void OnLoginSuccess(LoginResult result)
    {
        Debug.Log("PlayFab login succeeded for " + result.PlayFabId);
    }

    void OnLoginFailure(PlayFabError error)
    {
        Debug.LogWarning("PlayFab login failed.");
        Debug.LogError(error.GenerateErrorReport());
    }
}
