// Stand-in for Steamworks.NET: achievements are kept in memory and logged; no Steam client.
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public static class SteamUserStats
    {
        public static readonly HashSet<string> achievements = new HashSet<string>();

        public static bool SetAchievement(string pchName)
        {
            achievements.Add(pchName);
            Debug.Log("Steam achievement set: " + pchName);
            return true;
        }

        public static bool StoreStats() { Debug.Log("Steam stats stored"); return true; }
    }
}
