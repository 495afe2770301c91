// Stand-in for the PlayFab client SDK, a sign-in service: custom ids are kept in memory, an account
// is created where the request asks, and the answer comes through one of the two callbacks.
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;

namespace PlayFab
{
    public static class PlayFabSettings
    {
        public static string TitleId;
    }

    public class PlayFabError
    {
        public string ErrorMessage;
        public string GenerateErrorReport() { return "PlayFab error: " + ErrorMessage; }
    }

    public static class PlayFabClientAPI
    {
        static readonly Dictionary<string, string> accounts = new Dictionary<string, string>();

        /// <summary>
        /// Answers at once, calling one of the callbacks before it returns, and never reads
        /// PlayFabSettings.TitleId. The real PlayFab SDK sends a web request and calls back later.
        /// </summary>
        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            bool known = accounts.TryGetValue(request.CustomId ?? "", out string playFabId);
            if (!known && request.CreateAccount == true)
            {
                playFabId = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant();
                accounts[request.CustomId] = playFabId;
            }
            if (playFabId == null) errorCallback?.Invoke(new PlayFabError { ErrorMessage = "User not found: " + request.CustomId });
            else resultCallback?.Invoke(new LoginResult { PlayFabId = playFabId, NewlyCreated = !known });
        }
    }
}

namespace PlayFab.ClientModels
{
    public class LoginWithCustomIDRequest
    {
        public string CustomId;
        public bool? CreateAccount;
    }

    public class LoginResult
    {
        public string PlayFabId;
        public bool NewlyCreated;
    }
}

namespace PlayFab.Groups
{
    public class GroupModels { }
}
