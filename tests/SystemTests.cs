/*
 * Tests the main scene's supporting systems instead of song progress. These are the state that
 * loading at a later song restores, subtitles, lip sync, music parameters and sound emitters,
 * saving and achievements, arrows, stone spawning, snow meshes, cutscenes, bloom, the overhead
 * display, the credits and the sample-scene tools. Most tests Start the main scene at a song that
 * brings the system into play, then invoke the component method by name through the host's call
 * command. Several read components from the libraries, such as LipSync, Cutscene, Bloom and
 * FreeLookCam, to confirm state the game code set on them.
 */
using System.Reflection;
using System.Text.RegularExpressions;
using RogoDigital.Lipsync;
using Slate;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>Jobs 20 to 31: what the songs rest on in the main scene, and the sample-scene tools.</summary>
public class SystemTests : GameTest
{
    [Fact]
    public void LoadingALaterSongRestoresTheWorldAndStartsItsEntryPoint()
    {
        // Loading straight into song 5 must restore what earlier songs leave behind. All moons are
        // at y 0 with colliders off, and the bow sits on the backpack instead of in hand. The
        // archway is open, the god and temple are hidden and the rubble is active. Yi and Qing are
        // at their song 5 places, the bridge barrier is gone, Qing's lip sync loops and six stones
        // are spawned.
        Start(2, "curSongIdx", 5);
        foreach (MoonBehaviour moon in Object.FindObjectsOfType<MoonBehaviour>())
        {
            Assert.Equal(0f, moon.transform.position.y);
            Assert.False(moon.GetComponent<SphereCollider>().enabled);
        }
        Assert.False(Get<ThirdPersonUserControl>("Yi").hasWeapon);
        Assert.Equal(5f, Scale("Bow Backpack").x);
        Assert.Equal(3f, Scale("Village Archway").x);
        Assert.Equal(Vector3.zero, Scale("God Mu"));
        Assert.Equal(Vector3.zero, Scale("Temple"));
        Assert.True(Find("FX_Explosion_Rubble").activeSelf);
        AssertNear(new Vector3(14.2f, 4f, 251.2f), Find("Yi").transform.position);
        AssertNear(new Vector3(17f, 2.9f, 255.5f), Find("Villager Qing").transform.position);
        Assert.Equal(Vector3.zero, Scale("Bridge Barrier"));
        Assert.True(Get<LipSync>("Lip Sync - Qing").loop);
        Assert.Equal(6, Find("Spawned Stones").transform.childCount);
        Assert.Equal(5, Pref("curSongIdx"));
    }

    [Fact]
    public void SubtitlesShowEachLineInTheSavedLanguageWhileOnAndClearAtItsEnd()
    {
        Start(2, "curSongIdx", 1, "language", 1);
        PastThePrelude();
        // In language 1 the line at 8100 shows the speaker's name and the line in that language.
        Run("music 8100", "wait 0.02");
        Assert.True(Get<Canvas>("Subtitles Canvas").enabled);
        Assert.Equal("羿:\n♫ 该如何是好？ ♫", Text("Subtitles Text"));
        // At 15600 the line has ended, so the text clears and the canvas is disabled.
        Run("music 15600", "wait 0.02");
        Assert.Equal("", Text("Subtitles Text"));
        Assert.False(Get<Canvas>("Subtitles Canvas").enabled);
    }

    [Fact]
    public void LipSyncClipsPlayOnTheirSpeakerAtTheirTimeOnce()
    {
        Start(2, "curSongIdx", 2);
        PastThePrelude();
        // Setting the timeline to 353200 and then 353300 passes a clip's start twice, yet Wen's
        // clip is logged once. At the same time Yi's lip sync holds its own clip, and God Jin's
        // never plays.
        Run("music 353200", "wait 0.02", "music 353300", "wait 0.02");
        Assert.Single(Regex.Matches(Log, "Lip Sync - Wen plays orange_grey_skies verse 2 - wen and zhi"));
        Assert.Equal("orange_grey_skies verse 2 chorus 1 - yi", Get<LipSync>("Lip Sync - Yi").playing.name);
        Assert.DoesNotContain("Lip Sync - God Jin plays", Log);
    }

    [Fact]
    public void MusicFollowsTheSongAndThePreludeAndSoundsPlayOnTheirEvents()
    {
        Start(2, "curSongIdx", 1);
        // On load songNum matches curSongIdx and shouldPlayPrelude is 1. Leaving the title card
        // drops it to 0.
        Assert.Equal(1f, Param("songNum"));
        Assert.Equal(1f, Param("shouldPlayPrelude"));
        Run("wait 1.1");
        PastThePrelude();
        Run("wait 0.02");
        Assert.Equal(0f, Param("shouldPlayPrelude"));
        // Animation events are called by name, and each must start the Yi emitter whose event path
        // holds the matching word. The two arrays pair up by position, and the assert message
        // names any sound that failed.
        foreach (string animationEvent in new[] { "FootL", "Jump", "DrawArrow", "Shoot", "PickUp" })
            Run("call Yi MainCharacterBehaviour " + animationEvent);
        foreach (string fx in new[] { "Walking", "Jumping", "ArrowDraw", "ArrowShoot", "PickUp" })
            Assert.True(Emitter("Yi", fx).IsPlaying(), fx);
        // A curSongIdx change updates songNum on both the music emitter and Yi's footstep emitter
        // within a frame.
        GameManagerBehaviour.SetIntForKey("curSongIdx", 3);
        Run("wait 0.02");
        Assert.Equal(3f, Param("songNum"));
        Assert.Equal(3f, Emitter("Yi", "Walking").Params[Emitter("Yi", "Walking").GetParameterIndex("songNum")].Value);
    }

    [Fact]
    public void ReachingASongSavesItAndSetsTheAchievementForTheSongBefore()
    {
        Start(2, "curSongIdx", 1, "maxSongIdx", 1);
        // Calling ToOrangeGreySkiesIntro directly from song 1 saves song 2 as current and maximum
        // and records ACH_SONG_1.
        Run("call \"Song Event Scheduler\" SongEventScheduler ToOrangeGreySkiesIntro");
        Assert.Equal(2, Pref("curSongIdx"));
        Assert.Equal(2, Pref("maxSongIdx"));
        Assert.Contains("ACH_SONG_1", Steamworks.SteamUserStats.achievements);
    }

    [Fact]
    public void ArrowsExplodeOnWhatTheyHitExceptBarriersAndMoonsAndLastFiveSeconds()
    {
        Start(2, "curSongIdx", 1);
        string arrow = ShootArrow();
        // Touching a half barrier and then a moon makes no explosion, and the arrow is gone a
        // frame later.
        Run("touch " + arrow + " \"Mountain Half Barrier 1\"", "touch " + arrow + " \"Sphere Moon 1\"", "wait 0.02");
        Assert.Null(GameObject.Find("Explosion(Clone)"));
        Assert.Null(GameObject.Find("Arrow Projectile Song 1(Clone)"));
        arrow = ShootArrow();
        // A ground hit plays the arrow's sound at once. On the next frame the arrow is replaced by
        // an explosion, which removes itself within a second.
        Run("touch " + arrow + " Ground");
        Assert.True(Get<FMODUnity.StudioEventEmitter>("Arrow Projectile Song 1(Clone)").IsPlaying());
        Run("wait 0.02");
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        Assert.Null(GameObject.Find("Arrow Projectile Song 1(Clone)"));
        Run("wait 1");
        Assert.Null(GameObject.Find("Explosion(Clone)"));
        // An arrow that hits nothing is still there 4.9 s after firing and gone by 5.05 s.
        ShootArrow();
        Run("wait 4.9");
        Assert.NotNull(GameObject.Find("Arrow Projectile Song 1(Clone)"));
        Run("wait 0.15");
        Assert.Null(GameObject.Find("Arrow Projectile Song 1(Clone)"));
    }

    [Fact]
    public void ArrowIgnorerStopsCollidingWithArrows()
    {
        Start(2, "curSongIdx", 1);
        string arrow = ShootArrow();
        // Two touches log the hey! line once, so the ignorer stops colliding with that arrow after
        // the first touch.
        Run("touch " + arrow + " \"Arrow Ignorer\"", "touch " + arrow + " \"Arrow Ignorer\"");
        Assert.Single(Regex.Matches(Log, "hey!"));
    }

    [Fact]
    public void StoneSpawnerRespawnsAndDestroysItsStonesAroundItsCentre()
    {
        Start(2, "curSongIdx", 1);
        Run("call \"Stone Spawner\" EntityManagerBehaviour RespawnEntities");
        Transform stones = Find("Spawned Stones").transform;
        Assert.Equal(6, stones.childCount);
        // GetComponentsInChildren includes the parent transform, which the loop skips. The six
        // stones must lie within x -5 to 5 and z 55 to 65 at y 1.
        foreach (Transform stone in stones.GetComponentsInChildren<Transform>())
        {
            if (stone == stones) continue;
            Assert.InRange(stone.position.x, -5f, 5f);
            Assert.InRange(stone.position.z, 55f, 65f);
            Assert.Equal(1f, stone.position.y, 3);
        }
        // DestroyEntities empties the parent within a frame.
        Run("call \"Stone Spawner\" EntityManagerBehaviour DestroyEntities", "wait 0.02");
        Assert.Equal(0, stones.childCount);
    }

    [Fact]
    public void SnowSwapsTheBridgeMeshAndBack()
    {
        Start(2, "curSongIdx", 1);
        MeshFilter bridge = Get<MeshFilter>("Bridge");
        Run("call \"Game Manager\" GameManagerBehaviour SetSnowPrefabs true");
        // StartsWith leaves room for the suffix Unity adds to an instanced mesh's name. True swaps
        // the bridge to the snow mesh, and false swaps it back.
        Assert.StartsWith("SM_Env_Snow_Bridge_03", bridge.mesh.name);
        Run("call \"Game Manager\" GameManagerBehaviour SetSnowPrefabs false");
        Assert.StartsWith("SM_Env_Bridge_03", bridge.mesh.name);
    }

    [Fact]
    public void CutscenesTakeTheControlsAndLightsAndGiveThemBack()
    {
        Start(2, "curSongIdx", 2);
        // Song 2's starter cutscene finishes within 1.1 s and leaves Yi's controls on.
        Run("wait 1.1");
        Assert.Contains("Cutscene Starter: onFinish", Log);
        ThirdPersonUserControl yi = Get<ThirdPersonUserControl>("Yi");
        Assert.True(yi.controlsEnabled);
        // Playing a cutscene turns off Yi's controls and the third-person light and turns on the
        // cutscene's own light. 10.1 s later all three are back.
        Run("call \"Cutscene - Raindrops Verse 2\" Cutscene Play");
        Assert.False(yi.controlsEnabled);
        Assert.False(Get<Light>("Third Person Camera Light").enabled);
        Assert.True(Get<Light>("Cutscene - Raindrops Verse 2 - Light").enabled);
        Run("wait 10.1");
        Assert.True(yi.controlsEnabled);
        Assert.True(Get<Light>("Third Person Camera Light").enabled);
        Assert.False(Get<Light>("Cutscene - Raindrops Verse 2 - Light").enabled);
        // Exit and Continue reload the main scene. The private static OnCutsceneStarted delegate,
        // read by reflection, must then hold exactly two handlers, so subscriptions do not pile up
        // across loads.
        Run("click \"Exit Button\"", "wait 0.1", "click \"Continue Button\"", "wait 1.1");
        Assert.Equal(2, Scene);
        System.Delegate started = (System.Delegate)typeof(Cutscene).GetField("OnCutsceneStarted", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        Assert.Equal(2, started.GetInvocationList().Length);
    }

    [Fact]
    public void BloomFollowsTheSong()
    {
        Start(2, "curSongIdx", 2);
        Bloom bloom = Get<Bloom>("Main Camera");
        // Bloom follows curSongIdx within a frame: intensity 1 in song 2, 0.5 in song 3, and 1.5
        // with threshold 0.25 in song 7.
        Assert.Equal(1f, bloom.bloomIntensity);
        GameManagerBehaviour.SetIntForKey("curSongIdx", 3);
        Run("wait 0.02");
        Assert.Equal(0.5f, bloom.bloomIntensity);
        GameManagerBehaviour.SetIntForKey("curSongIdx", 7);
        Run("wait 0.02");
        Assert.Equal(1.5f, bloom.bloomIntensity);
        Assert.Equal(0.25f, bloom.bloomThreshold);
    }

    [Fact]
    public void OverheadDisplayFacesTheCamera()
    {
        Start(2, "curSongIdx", 1);
        // After Yi moves, the display's forward must point from the display toward the camera
        // within 0.01.
        Run("move Yi 10 1 20", "wait 0.04");
        Transform display = Find("Yi Overhead Display UI").transform;
        Vector3 toCamera = (Find("Main Camera").transform.position - display.position).normalized;
        AssertNear(toCamera, display.forward);
    }

    [Fact]
    public void CreditsTextGoesBackToTheMenuOnlyWhenTheCreditsEnd()
    {
        Start(2, "curSongIdx", 7);
        // ToMainMenu does nothing before ToEndCredits has run, and after it the start menu loads.
        Run("call \"Credits Text\" CreditsTextBehaviour ToMainMenu", "wait 0.02");
        Assert.Equal(2, Scene);
        Run("call \"Song Event Scheduler\" SongEventScheduler ToEndCredits", "call \"Credits Text\" CreditsTextBehaviour ToMainMenu", "wait 0.02");
        Assert.Equal(1, Scene);
    }

    [Fact]
    public void SampleSceneToolsSwitchCamerasPlaceTheTargetResetAndLoad()
    {
        Start(2, "curSongIdx", 1);
        // The sample tools appear as a spawned MenuUI clone. NextCamera switches the label to the
        // director camera and deactivates the main camera, and a second call reactivates it.
        Assert.NotNull(GameObject.Find("MenuUI(Clone)"));
        Assert.Equal("Main Camera", Text("Camera Switch Label"));
        Run("call \"Camera Switch\" CameraSwitch NextCamera");
        Assert.Equal("Director Camera", Text("Camera Switch Label"));
        Assert.False(Find("Main Camera").activeSelf);
        Run("call \"Camera Switch\" CameraSwitch NextCamera");
        Assert.True(Find("Main Camera").activeSelf);

        // A click at screen point (960, 300) places Mouse Target at y 1.5 with positive z and
        // makes it the free-look rig's target.
        Run("mouse 960 300", "key Mouse0", "wait 0.02");
        Vector3 target = Find("Mouse Target").transform.position;
        Assert.Equal(1.5f, target.y, 2);
        Assert.True(target.z > 0f);
        Assert.Same(Find("Mouse Target").transform, Get<FreeLookCam>("FreeLookCameraRig").Target);

        GameManagerBehaviour before = Get<GameManagerBehaviour>("Game Manager");
        // Level Reset reloads the main scene, as a new Game Manager instance shows.
        Run("click \"Level Reset\"", "wait 0.02");
        Assert.Equal(2, Scene);
        Assert.NotSame(before, Get<GameManagerBehaviour>("Game Manager"));

        // LoadURL hands its argument to Application.OpenURL, which the log records. SceneLoad
        // loads the scene named "Start Menu", index 1.
        Run("call \"MenuUI(Clone)\" SceneAndURLLoader LoadURL https://example.org/", "call \"MenuUI(Clone)\" SceneAndURLLoader SceneLoad \"Start Menu\"", "wait 0.02");
        Assert.Contains("Application.OpenURL https://example.org/", Log);
        Assert.Equal(1, Scene);
    }
}
