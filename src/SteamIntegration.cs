/*
 * Sets a Steam achievement by its id and then stores the user's stats.
 */
using UnityEngine;
using Steamworks;

public class SteamIntegration : MonoBehaviour
{
    public bool doSteamIntegration;

    public void TriggerAchievement(string achievementID)
    {
        SteamUserStats.SetAchievement(achievementID);
        SteamUserStats.StoreStats();
    }
}
