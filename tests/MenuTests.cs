/*
 * Drives the logo scene (build index 0) and the start menu scene (index 1) through the host's
 * command strings. It then checks scene indices, saved settings, panel scales and log lines. Each
 * test begins from the fresh settings file and empty achievement list that the base constructor
 * sets up, and passes the settings it needs to Start before the scene loads. A panel counts as
 * open at local scale one and closed at scale zero. Timed scene changes are checked on both sides
 * of their delay, so the delay itself is pinned down.
 */
using System.Text.RegularExpressions;
using FMODUnity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 1 to 10: the logo and the start menu.</summary>
public class MenuTests : GameTest
{
    [Fact]
    public void LogoPlaysItsCutsceneAndGoesToTheStartMenuAfterThreeSeconds()
    {
        Start(0);
        Assert.Contains("cutscene Cutscene plays", Log);
        // Start has already waited 0.02 s, so the scene is still 0 at 2.92 s and must be 1 by 3.12
        // s, which brackets the three-second delay.
        Run("wait 2.9");
        Assert.Equal(0, Scene);
        Run("wait 0.2");
        Assert.Equal(1, Scene);
    }

    [Fact]
    public void JumpBuildLogsInWithTheJumpUserAndGoesOnOnce()
    {
        // Registering a user id before loading puts the logo scene on its jump-build path; the
        // base constructor registers null, so other tests take the ordinary path.
        Scenes.Register("jumper-7");
        Start(0);
        Run("wait 3.2");
        Assert.Contains("userId: jumper-7", Log);
        Assert.Contains("PlayFab login succeeded for ", Log);
        // Assert.Single on the regex matches requires the hand-off line to appear exactly once in
        // the whole log.
        Assert.Single(Regex.Matches(Log, "now to the start menu scene"));
        Assert.Equal(1, Scene);
    }

    [Fact]
    public void PlayFabSampleLoginRunsOneCallback()
    {
        Start(0);
        Assert.Contains("Congratulations, you made your first successful API call!", Log);
        Assert.DoesNotContain("Something went wrong", Log);
    }

    [Fact]
    public void MenuPanelsOpenFromTheMainPanelAndGoBack()
    {
        Start(1);
        foreach (string panel in new[] { "Settings", "Credits", "Songs", "Journal", "Help" })
        {
            // Each panel is opened and then closed before the next one. A panel left open, or a
            // start menu panel not restored to scale one, would fail the following iteration's
            // checks.
            Run("click \"" + panel + " Button\"");
            Assert.Equal(Vector3.one, Scale(panel + " Panel"));
            Assert.Equal(Vector3.zero, Scale("Start Menu Panel"));
            Run("click \"" + panel + " Panel Back Button\"");
            Assert.Equal(Vector3.zero, Scale(panel + " Panel"));
            Assert.Equal(Vector3.one, Scale("Start Menu Panel"));
        }
    }

    [Fact]
    public void ChosenSongShowsTheAnimatedLoadingPanelAndLoadsTheMainSceneAfterOneSecond()
    {
        // maxSongIdx 3 makes Song 2 choosable. The click must set curSongIdx to 2 without lowering
        // the saved maximum.
        Start(1, "maxSongIdx", 3);
        Run("click \"Song 2 Button\"");
        Assert.Equal(2, Pref("curSongIdx"));
        Assert.Equal(3, Pref("maxSongIdx"));
        Assert.Equal(Vector3.one, Scale("Loading Screen Panel"));
        // Sampling the loading text before and after 0.15 s shows that it animates.
        string before = Text("Loading Text");
        Run("wait 0.15");
        Assert.NotEqual(before, Text("Loading Text"));
        // 0.9 s after the click the start menu is still active, and by 1.1 s the main scene (index
        // 2) has loaded, which brackets the one-second delay.
        Run("wait 0.75");
        Assert.Equal(1, Scene);
        Run("wait 0.2");
        Assert.Equal(2, Scene);
    }

    [Fact]
    public void NewGameStartsAtSongOneAndContinueKeepsTheSavedSong()
    {
        Start(1, "curSongIdx", 4, "maxSongIdx", 4);
        Run("click \"Continue Button\"", "wait 1.1");
        Assert.Equal(4, Pref("curSongIdx"));
        // Start without settings keeps the file written earlier in this test, because only the
        // constructor picks a new path. That is why maxSongIdx 4 is still there after New Game
        // resets curSongIdx to 1.
        Start(1);
        Run("click \"New Game Button\"", "wait 1.1");
        Assert.Equal(1, Pref("curSongIdx"));
        Assert.Equal(4, Pref("maxSongIdx"));
        Assert.Equal(2, Scene);
        // The component is added to a main-scene object so that ContinueGame runs outside the
        // start menu. Afterwards the component compares as false, through UnityEngine.Object's
        // destroyed check, and the scene stays at index 2.
        StartMenuPanelItemBehaviour inGame = Find("Pause Menu Canvas").AddComponent<StartMenuPanelItemBehaviour>();
        Run("call \"Pause Menu Canvas\" StartMenuPanelItemBehaviour ContinueGame", "wait 1.1");
        Assert.False(inGame);
        Assert.Equal(2, Scene);
    }

    [Fact]
    public void SongButtonsAboveProgressAreLockedAndBlankAndOthersShowTheSavedLanguage()
    {
        // With progress at 2, the Song 2 button is usable and labelled in language 1. Song 3 lies
        // beyond progress, so its button is not interactable and its label is empty.
        Start(1, "maxSongIdx", 2, "language", 1);
        Assert.True(Get<Button>("Song 2 Button").interactable);
        Assert.Equal("2. 橙灰色的天空", Text("Song 2 Button Label"));
        Assert.False(Get<Button>("Song 3 Button").interactable);
        Assert.Equal("", Text("Song 3 Button Label"));
    }

    [Fact]
    public void NewPlayerSeesEnglishSongLabels()
    {
        Start(1);
        Assert.Equal("1. Raindrops", Text("Song 1 Button Label"));
    }

    [Fact]
    public void SettingsSaveSubtitlesAndApplyTheLanguageAtOnce()
    {
        Start(1);
        // SetSubtitles false is saved as 0 under subtitlesOn.
        Run("call \"Settings Panel\" StartMenuPanelItemBehaviour SetSubtitles false");
        Assert.Equal(0, Pref("subtitlesOn"));
        // SetLanguage takes the enum's integer value, and the song label and credits scroll height
        // change at once without reopening the menu. German (3) shows the English label, and its
        // credits scroll height differs from the Chinese one.
        Run("call \"Settings Panel\" StartMenuPanelItemBehaviour SetLanguage 2");
        Assert.Equal((int)GameManagerBehaviour.Language.kChineseTraditional, Pref("language"));
        Assert.Equal("1. 雨滴", Text("Song 1 Button Label"));
        Assert.Equal(1280f, Get<RectTransform>("Credits Scroll").sizeDelta.y);
        Run("call \"Settings Panel\" StartMenuPanelItemBehaviour SetLanguage 3");
        Assert.Equal((int)GameManagerBehaviour.Language.kGerman, Pref("language"));
        Assert.Equal("1. Raindrops", Text("Song 1 Button Label"));
        Assert.Equal(400f, Get<RectTransform>("Credits Scroll").sizeDelta.y);
    }

    [Fact]
    public void SubtitlesToggleShowsTheSavedSetting()
    {
        Start(1, "subtitlesOn", 0);
        Assert.False(Get<Toggle>("Subtitles Toggle").isOn);
    }

    [Fact]
    public void JournalListsTheSongsReachedInTheSavedLanguage()
    {
        // Only songs up to maxSongIdx 2 belong in the journal, so the last assert checks that text
        // from beyond that progress is absent.
        Start(1, "maxSongIdx", 2, "language", 1);
        Run("click \"Journal Button\"");
        string journal = Text("Journal Text");
        Assert.Contains("雨滴", journal);
        Assert.Contains("村庄就在桥的另一边", journal);
        Assert.DoesNotContain("模范生", journal);
    }

    [Fact]
    public void ExitQuitsTheGame()
    {
        Start(1);
        Run("click \"Exit Button\"");
        // Outside the jump build, Exit sets Engine.quit without reaching the plugin's exit, which
        // would log JumpPlugin.Exit.
        Assert.True(Engine.quit);
        Assert.DoesNotContain("JumpPlugin.Exit", Log);
    }

    [Fact]
    public void JumpBuildExitAlsoCallsThePluginsExit()
    {
        Scenes.Register("jumper-7");
        Start(0);
        // The 3.2 s wait carries the logo scene past its three-second hand-off, so Exit is clicked
        // in the start menu.
        Run("wait 3.2", "click \"Exit Button\"");
        Assert.Contains("JumpPlugin.Exit", Log);
        Assert.True(Engine.quit);
    }

    [Fact]
    public void MenuButtonsTintTheirLabelAndPlayTheClickSound()
    {
        Start(1);
        Run("wait 0.1");
        MenuButtonBehaviour settings = Get<MenuButtonBehaviour>("Settings Button");
        // OnPointerDown sets the label's red channel to 0.78 and starts the click sound on both
        // the FMOD emitter and its AudioSource. OnPointerEnter then sets the red channel to 0.96.
        // The precision argument 3 compares to three decimal places.
        settings.OnPointerDown(new PointerEventData());
        Assert.Equal(0.78f, Get<Text>("Settings Button Label").color.r, 3);
        Assert.True(Get<StudioEventEmitter>("FX - Menu Buttons").IsPlaying());
        Assert.Contains("AudioSource FX - Menu Buttons - Audio Source plays", Log);
        settings.OnPointerEnter(new PointerEventData());
        Assert.Equal(0.96f, Get<Text>("Settings Button Label").color.r, 3);
        // A locked song button's label is drawn at half alpha.
        Color locked = Get<Text>("Song 3 Button Label").color;
        Assert.Equal(0.5f, locked.a, 3);
    }

    [Fact]
    public void StartMenuMusicIsKeptAcrossScenesAndSelfRemovingObjectsGo()
    {
        Start(1);
        // The native loop object must already be gone once the start menu has loaded.
        Assert.Null(GameObject.Find("Native Start Menu Loop"));
        StudioEventEmitter music = Get<StudioEventEmitter>("Start Menu Music Emitter");
        Run("click \"New Game Button\"", "wait 1.1");
        Assert.Equal(2, Scene);
        // Assert.Same proves the music emitter carried into the main scene is the same instance
        // and not a fresh copy.
        Assert.Same(music, Get<StudioEventEmitter>("Start Menu Music Emitter"));
        Run("wait 0.02");
        Assert.Null(GameObject.Find("Fabric Manager"));
        Run("click \"Exit Button\"", "wait 0.02");
        Assert.Equal(1, Scene);
        // Coming back to the start menu must not duplicate persistent objects: exactly one
        // PersistentObjectBehaviour may exist.
        Assert.Single(Object.FindObjectsOfType<PersistentObjectBehaviour>());
        Assert.Same(music, Get<StudioEventEmitter>("Start Menu Music Emitter"));
    }

    [Fact]
    public void JumpBuildKeepsTheStartMenuMusicBesideThePlugin()
    {
        Scenes.Register("jumper-7");
        Start(0);
        // The waits cover the three-second logo hand-off plus a further 0.1 s before the music
        // emitter and plugin object are looked up.
        Run("wait 3.2", "wait 0.1");
        Assert.NotNull(GameObject.Find("Start Menu Music Emitter"));
        Assert.NotNull(GameObject.Find("JumpPlugin"));
    }
}
