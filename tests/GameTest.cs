using System;
using System.IO;
using FMODUnity;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game from its own saved settings and scene, builds the scenes the host
/// builds and drives them with the host's commands.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly TextWriter stdout = Console.Out;
    readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(output);
        Engine.Reset();
        PlayerPrefs.Path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
        Steamworks.SteamUserStats.achievements.Clear();
        Scenes.Register(null);
    }

    public void Dispose()
    {
        Console.SetOut(stdout);
        File.Delete(PlayerPrefs.Path);
        Assert.DoesNotContain("Exception:", Log);
    }

    protected string Log { get { return output.ToString(); } }

    /// <summary>Loads a scene after saving the given settings, e.g. Start(2, "curSongIdx", 3).</summary>
    protected void Start(int scene, params object[] prefs)
    {
        for (int i = 0; i < prefs.Length; i += 2) PlayerPrefs.SetInt((string)prefs[i], (int)prefs[i + 1]);
        Engine.LoadNow(scene);
        Run("wait 0.02");
    }

    protected static void Run(params string[] commands)
    {
        foreach (string c in commands) Commands.Execute(c);
    }

    protected static GameObject Find(string name) { return Engine.FindAny(name); }
    protected static T Get<T>(string name) where T : class { return Find(name).GetComponent<T>(); }
    protected static int Scene { get { return SceneManager.GetActiveScene().buildIndex; } }
    protected static int Pref(string key) { return PlayerPrefs.GetInt(key, -1); }
    protected static Vector3 Scale(string name) { return Find(name).transform.localScale; }

    protected static float Param(string name)
    {
        float value, final;
        Get<StudioEventEmitter>("Music Emitter").GetParameterValue(name, out value, out final);
        return value;
    }

    protected static StudioEventEmitter Emitter(string name, string eventPart)
    {
        return Array.Find(Find(name).GetComponents<StudioEventEmitter>(), e => e.Event.Contains(eventPart));
    }

    protected static string Text(string name) { return Get<UnityEngine.UI.Text>(name).text; }

    /// <summary>Leaves the title card, as its Continue button does, so that the song's lines play.</summary>
    protected static void PastThePrelude()
    {
        Run("music 2999880", "wait 0.02", "click \"Title Card Continue Button\"");
    }

    /// <summary>Shoots an arrow in song 1 or 3.</summary>
    protected static string ShootArrow()
    {
        Run("call Yi MainCharacterBehaviour Shoot");
        return "\"Arrow Projectile Song " + GameManagerBehaviour.GetIntForKey("curSongIdx") + "(Clone)\"";
    }

    protected static void AssertNear(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
    {
        Assert.True((expected - actual).magnitude <= tolerance, "expected " + expected + ", got " + actual);
    }
}
