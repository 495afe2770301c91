/*
 * Plays through the main scene (index 2) song by song with the host's commands, asserting on the
 * Music Emitter's FMOD parameters, object scales and positions, and the saved curSongIdx. Each
 * song is entered by saving curSongIdx before Start. A test walks its song's triggers in order and
 * ends by showing that curSongIdx moves to the next song, often bracketed by two waits around the
 * moment of change. Waits add up, so a trigger's timing is the sum of the waits since the event
 * that started it. Moving or inserting a step shifts every later check.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;

/// <summary>Jobs 11 to 19: the title card, the pause menu and the seven songs of the main scene.</summary>
public class SongTests : GameTest
{
    static Vector3 Position(string name) { return Find(name).transform.position; }

    [Fact]
    public void TitleCardShowsTheSongDuringThePreludeAndContinueHidesIt()
    {
        Start(2, "curSongIdx", 2);
        // At timeline 2999880 the card shows the song's title and text, time is stopped at
        // timeScale 0 and the cursor is visible.
        Run("music 2999880", "wait 0.1");
        Assert.True(Get<Canvas>("Title Card Canvas").enabled);
        Assert.Equal("Orange Grey Skies", Text("Title Card Title"));
        Assert.Equal("The village waits beyond the bridge, and its people have something to say.", Text("Title Card Text"));
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Cursor.visible);
        // Continue hides the title text and clears isPlayingPrelude at once. The canvas is
        // confirmed hidden, and time running again, only after the timeline moves to 0.
        Run("click \"Title Card Continue Button\"", "wait 0.1");
        Assert.False(Get<Text>("Title Card Title").enabled);
        Assert.False(Get<SongEventScheduler>("Song Event Scheduler").isPlayingPrelude);
        Run("music 0", "wait 0.1");
        Assert.False(Get<Canvas>("Title Card Canvas").enabled);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void PauseMenuTogglesStopsTimeAndSoundAndExitsToTheStartMenu()
    {
        Start(2, "curSongIdx", 1);
        Canvas pause = Get<Canvas>("Pause Menu Canvas");
        StudioEventEmitter music = Get<StudioEventEmitter>("Music Emitter");
        // Escape opens the pause menu at timeScale 0. The music timeline read before and after a
        // one-second wait must be the same.
        Run("key Escape", "wait 0.1");
        Assert.True(pause.enabled);
        Assert.Equal(0f, Time.timeScale);
        int before, after;
        music.GetTimelinePosition(out before);
        Run("wait 1");
        music.GetTimelinePosition(out after);
        Assert.Equal(before, after);
        // BackQuote closes the menu and restores timeScale 1.
        Run("key BackQuote", "wait 0.1");
        Assert.False(pause.enabled);
        Assert.Equal(1f, Time.timeScale);
        Run("key F10", "wait 0.1", "click \"Continue Button\"", "wait 0.1");
        Assert.False(pause.enabled);
        // Losing application focus opens the pause menu.
        Run("focus off", "wait 0.1");
        Assert.True(pause.enabled);
        // Exit returns to the start menu without changing the saved curSongIdx.
        Run("click \"Exit Button\"", "wait 0.1");
        Assert.Equal(1, Scene);
        Assert.Equal(1, Pref("curSongIdx"));
    }

    [Fact]
    public void Song1TeachesTheControlsGivesTheBowAndEndsWhenTheSevenMoonsAreDown()
    {
        Start(2, "curSongIdx", 1);
        // After 1.1 s the overhead hint asks for movement. Horizontal input moves it on to the
        // camera hint, and mouse X input clears it.
        Run("wait 1.1");
        Assert.Equal("Use WASD or arrow keys\nto move", Text("Yi Overhead Text"));
        Run("axis Horizontal 1", "wait 0.1", "axis Horizontal 0");
        Assert.Equal("Move mouse to\nadjust camera", Text("Yi Overhead Text"));
        Run("axis \"Mouse X\" 1", "wait 0.1", "axis \"Mouse X\" 0");
        Assert.Equal("", Text("Yi Overhead Text"));
        // The first bow touch shrinks the bow to zero, and 0.3 s later it is back at 0.75 scale. A
        // second touch followed by 11.2 s brings up the fire hint, which a mouse click clears.
        Run("wait 27.5", "touch Yi Bow");
        Assert.Equal(Vector3.zero, Scale("Bow"));
        Run("wait 0.3");
        Assert.Equal(0.75f, Scale("Bow").x);

        Run("touch Yi Bow", "wait 11.2");
        Assert.Equal("Click mouse to\nfire arrow", Text("Yi Overhead Text"));
        Run("key Mouse0", "wait 0.1");
        Assert.Equal("", Text("Yi Overhead Text"));

        Run("mouse 100 100");
        // Each moon takes three arrows. The camera is aimed at the moon's current position before
        // each DrawArrow, and 2.1 s later the moon must be lower. Its collider goes off only after
        // the third hit.
        for (int i = 1; i <= 7; i++)
            for (int hit = 1; hit <= 3; hit++)
            {
                Vector3 moon = Position("Sphere Moon " + i);
                Run(string.Format("look \"Main Camera\" {0} {1} {2}", moon.x, moon.y, moon.z), "call Yi MainCharacterBehaviour DrawArrow", "wait 2.1");
                Assert.True(Position("Sphere Moon " + i).y < moon.y);
                Assert.Equal(hit == 3, !Get<SphereCollider>("Sphere Moon " + i).enabled);
                // The first moon down sets the counter to one and plays Yi's MoonHit emitter.
                if (i == 1 && hit == 3)
                {
                    Assert.Equal("One moon down", Text("Moon Counter Text"));
                    Assert.True(Emitter("Yi", "MoonHit").IsPlaying());
                }
            }
        Assert.Equal("Seven moons down", Text("Moon Counter Text"));
        // The song ends between 14.8 s and 15.1 s after the seventh moon: curSongIdx is still 1,
        // then 2.
        Run("wait 14.8");
        Assert.Equal(1, Pref("curSongIdx"));
        Run("wait 0.3");
        Assert.Equal(2, Pref("curSongIdx"));
    }

    [Fact]
    public void Song2VillageConversationsArchwayAndExitToSong3()
    {
        Start(2, "curSongIdx", 2);
        ThirdPersonUserControl yiControls = Get<ThirdPersonUserControl>("Yi");
        // Reaching z 165 shrinks the bridge-village barrier to zero width and moves the music to
        // intro 2.
        Run("move Yi 0 1 165", "wait 0.1");
        Assert.Equal(0f, Scale("Bridge-Village Barrier").x);
        Assert.Equal(1f, Param("toOrangeGreySkiesIntro2"));

        // At (6, 1, 172) verse 1 starts and Yi's controls are off until within 19 s.
        Run("move Yi 6 1 172", "wait 0.1");
        Assert.Equal(1f, Param("toOrangeGreySkiesVerse1"));
        Assert.False(yiControls.controlsEnabled);
        Run("wait 19");
        Assert.True(yiControls.controlsEnabled);

        // At (-7.5, 1, 182) verse 2 starts, the controls go off and Yi is turned to face +z.
        // Within 20 s Villager Wen has moved.
        Run("move Yi -7.5 1 182", "wait 0.1");
        Assert.Equal(1f, Param("toOrangeGreySkiesVerse2"));
        Assert.False(yiControls.controlsEnabled);
        AssertNear(Vector3.forward, Find("Yi").transform.forward);
        Vector3 wen = Position("Villager Wen");
        Run("wait 20");
        Assert.NotEqual(wen, Position("Villager Wen"));

        // 43 s into verse 2 the archway is at scale 3, and touching its barrier puts Yi at (0.4,
        // 261.57, 900.93).
        Run("wait 23");
        Assert.Equal(3f, Scale("Village Archway").x);
        Run("touch Yi \"Village Archway Barrier\"");
        AssertNear(new Vector3(0.4f, 261.57f, 900.93f), Position("Yi"));
        // Chorus 2 starts within 1.6 s of the archway, and reaching z 943 saves song 3.
        Run("wait 1.6");
        Assert.Equal(1f, Param("toOrangeGreySkiesChorus2"));
        Run("move Yi 0 262 943", "wait 0.1");
        Assert.Equal(3, Pref("curSongIdx"));
    }

    [Fact]
    public void Song3GongsStartTheVersesAndTheOutroBarrierLeadsToSong4()
    {
        Start(2, "curSongIdx", 3);
        // The gongs are struck 10.02 s apart, just outside the ten-second cooldown, so each one
        // starts its verse and plays its own emitter.
        for (int gong = 1; gong <= 3; gong++)
        {
            Run("touch " + ShootArrow() + " \"Gong " + gong + "\"", "wait 0.02");
            Assert.Equal(1f, Param("toPosterChildVerse" + gong));
            Assert.True(Get<StudioEventEmitter>("Gong " + gong).IsPlaying());
            if (gong < 3) Run("wait 10");
        }
        Assert.Null(GameObject.Find("Arrow Projectile Song 3(Clone)"));
        // 14.1 s after the third gong Yi stands at (-4, 291, 1058).
        Run("wait 14.1");
        AssertNear(new Vector3(-4f, 291f, 1058f), Position("Yi"));
        // 27 s later the outro barrier has grown to (0, 25, 125), and now Yi's touch starts the
        // outro, unlike before verse 3.
        Run("wait 27");
        Assert.Equal(new Vector3(0f, 25f, 125f), Scale("Poster Child Outro Barrier"));
        Run("touch Yi \"Poster Child Outro Barrier\"");
        Assert.Equal(1f, Param("toPosterChildOutro"));
        // Song 4 is saved within 15.1 s of the outro starting.
        Run("wait 15.1");
        Assert.Equal(4, Pref("curSongIdx"));
    }

    [Fact]
    public void Song4ArchwayStartsTheInterludeAndSong5Follows()
    {
        Start(2, "curSongIdx", 4);
        // The interlude starts within 1.6 s of the archway touch. The move to song 5 comes between
        // 29.8 s and 30.1 s after that.
        Run("touch Yi \"Village Archway Barrier\"", "wait 1.6");
        Assert.Equal(1f, Param("toInterludeMusic"));
        Run("wait 29.8");
        Assert.Equal(4, Pref("curSongIdx"));
        Run("wait 0.3");
        Assert.Equal(5, Pref("curSongIdx"));
    }

    [Fact]
    public void Song5StonesOnTheMountainLeadToChorus2TheOutroAndSong6()
    {
        Start(2, "curSongIdx", 5);
        // Reaching z 100 starts verse 2, and 15 s later the stone panel shows 0/6.
        Run("move Yi 0 4 100", "wait 0.1");
        Assert.Equal(1f, Param("toVirgilsChantVerse2"));
        Run("wait 15");
        Assert.Equal(Vector3.one, Scale("Stone Counter Panel"));
        Assert.Equal("0/6 stones", Text("Stone Counter Text"));
        // Touching all six stones plays the last stone's sound and sends it to z 200 or beyond. A
        // frame later chorus 2 starts and the counter panel closes.
        for (int i = 1; i <= 6; i++) Run("touch Yi \"Raw Stone " + i + "\"");
        Assert.True(Get<StudioEventEmitter>("Raw Stone 6").IsPlaying());
        Assert.True(Position("Raw Stone 6").z >= 200f);
        Run("wait 0.1");
        Assert.Equal(1f, Param("toVirgilsChantChorus2"));
        Assert.Equal(Vector3.zero, Scale("Stone Counter Panel"));
        // From 10.1 s after chorus 2, Yi moves forward along z with no input given.
        Run("wait 10.1");
        float z = Position("Yi").z;
        Run("wait 1");
        Assert.True(Position("Yi").z > z);
        Run("wait 25");
        Assert.Equal(1f, Param("toVirgilsChantOutro"));
        // Once the outro is set, song 6 is saved when the music timeline passes a point between
        // 1996000 and 1996387.
        Run("music 1996000", "wait 0.1");
        Assert.Equal(5, Pref("curSongIdx"));
        Run("music 1996387", "wait 0.1");
        Assert.Equal(6, Pref("curSongIdx"));
    }

    [Fact]
    public void Song6HandsTheClimbFromWenToQingToZhiToYi()
    {
        // Song 6 starts with Yi's controls off and Wen moving on the vertical axis. Each time the
        // controlled villager reaches y 25, z 50, control and the camera target pass to the next:
        // Wen, Qing, Zhi, then Yi. Yi reaching the same place saves song 7.
        Start(2, "curSongIdx", 6);
        FreeLookCam cam = Get<FreeLookCam>("FreeLookCameraRig");
        Assert.False(Get<ThirdPersonUserControl>("Yi").enabled);
        float z = Position("Villager Wen").z;
        Run("axis Vertical 1", "wait 0.5", "axis Vertical 0");
        Assert.True(Position("Villager Wen").z > z);
        Run("move \"Villager Wen\" 1 25 50", "wait 0.04");
        Assert.True(Get<ThirdPersonUserControl>("Villager Qing").enabled);
        Assert.Same(Find("Villager Qing").transform, cam.Target);
        Run("move \"Villager Qing\" 3 25 50", "wait 0.04");
        Assert.True(Get<ThirdPersonUserControl>("Villager Zhi").enabled);
        Assert.Same(Find("Villager Zhi").transform, cam.Target);
        Run("move \"Villager Zhi\" -3 25 50", "wait 0.04");
        Assert.True(Get<ThirdPersonUserControl>("Yi").enabled);
        Assert.Equal(6, Pref("curSongIdx"));
        Run("move Yi -1 25 50", "wait 0.04");
        Assert.Equal(7, Pref("curSongIdx"));
    }

    [Fact]
    public void Song7RisesToTheSnowRollsTheCreditsAndReturnsToTheStartMenu()
    {
        Start(2, "curSongIdx", 7);
        // After 42 s the vessel is above y 450, the skybox is the black one and the snow planet is
        // active.
        Run("wait 42");
        Assert.True(Position("Vessel").y > 450f);
        Assert.Equal("Black Skybox", RenderSettings.skybox.name);
        Assert.True(Find("Planet Snow").activeSelf);
        // By 73.1 s the end credits are playing and ACH_SONG_7 is recorded.
        Run("wait 31.1");
        Assert.True(Get<SongEventScheduler>("Song Event Scheduler").isPlayingEndCredits);
        Assert.Contains("ACH_SONG_7", Steamworks.SteamUserStats.achievements);
        // The credits text shows at timeline 2999880. 33.8 s later the main scene is still loaded,
        // and by 34.1 s the start menu is.
        Run("music 2999880", "wait 0.1");
        Assert.True(Get<Text>("Credits Text").enabled);
        Run("wait 33.8");
        Assert.Equal(2, Scene);
        Run("wait 0.3");
        Assert.Equal(1, Scene);
    }
}
