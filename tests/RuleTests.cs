/*
 * Tests the rules under the songs directly, mostly by calling GameManagerBehaviour's static
 * methods or a component method by name instead of playing through. It covers saved-progress rules
 * and achievements, number words and counters, demo mode, and guards such as once-only triggers,
 * cooldowns and position checks. Most tests load the main scene (index 2) at a chosen curSongIdx.
 * The demo test instead runs Program.Main with commands fed on standard input. Several tests call
 * Start twice, which reloads the scene but keeps the same settings file.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Language = GameManagerBehaviour.Language;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void MaxSongIdxOnlyGrowsAndTheAchievementNeedsSteamIntegration()
    {
        // curSongIdx set to 5 and then 2 leaves maxSongIdx at 5, because the maximum only grows.
        // Reaching song 5 records ACH_SONG_4, the achievement for the song before it.
        Start(2, "curSongIdx", 1);
        GameManagerBehaviour.SetIntForKey("curSongIdx", 5);
        GameManagerBehaviour.SetIntForKey("curSongIdx", 2);
        Assert.Equal(5, Pref("maxSongIdx"));
        Assert.Equal(2, Pref("curSongIdx"));
        Assert.Contains("ACH_SONG_4", Steamworks.SteamUserStats.achievements);
        // With doSteamIntegration off on the scene's integration object, reaching song 7 records
        // no ACH_SONG_6 even though it is new progress.
        Get<SteamIntegration>("Steam Integration Object").doSteamIntegration = false;
        GameManagerBehaviour.SetIntForKey("curSongIdx", 7);
        Assert.DoesNotContain("ACH_SONG_6", Steamworks.SteamUserStats.achievements);
    }

    [Fact]
    public void NumberWordsUseTheChineseQuantifierForTwoAndDigitsPastTen()
    {
        // The optional third argument picks the quantifier form of two in Chinese, and German
        // ignores it. Numbers past ten come back as digits, as 11 in French shows.
        Assert.Equal("three", GameManagerBehaviour.GetTextForInt(3, Language.kEnglish));
        Assert.Equal("二", GameManagerBehaviour.GetTextForInt(2, Language.kChineseSimplified));
        Assert.Equal("两", GameManagerBehaviour.GetTextForInt(2, Language.kChineseSimplified, true));
        Assert.Equal("兩", GameManagerBehaviour.GetTextForInt(2, Language.kChineseTraditional, true));
        Assert.Equal("zwei", GameManagerBehaviour.GetTextForInt(2, Language.kGerman, true));
        Assert.Equal("11", GameManagerBehaviour.GetTextForInt(11, Language.kFrench));
    }

    [Fact]
    public void MoonCounterSaysNoneOneOrSeveralAndFallsBackToEnglishWords()
    {
        Start(2, "curSongIdx", 1, "language", 1);
        Assert.Equal("还没有月亮落下", Text("Moon Counter Text"));
        // HandleMoonDown is called directly instead of shooting a moon, and the 0.02 s wait lets
        // the counter text refresh.
        Run("call \"Song Event Scheduler\" SongEventScheduler HandleMoonDown", "wait 0.02");
        Assert.Equal("一个月亮落下了", Text("Moon Counter Text"));
        // The count carries across the language switch, so the second moon reads as two in
        // English. French then has its own number word but English for the rest of the phrase, and
        // the text updates on the next frame with no new moon.
        GameManagerBehaviour.SetLanguage(Language.kEnglish);
        Run("call \"Song Event Scheduler\" SongEventScheduler HandleMoonDown", "wait 0.02");
        Assert.Equal("Two moons down", Text("Moon Counter Text"));
        GameManagerBehaviour.SetLanguage(Language.kFrench);
        Run("wait 0.02");
        Assert.Equal("Deux moons down", Text("Moon Counter Text"));
    }

    [Fact]
    public void DemoModeLimitReplacesSavedProgress()
    {
        // Saved before Program.Main, so demo mode has to override progress of 7. The constructor
        // has already pointed PlayerPrefs at this test's own file.
        PlayerPrefs.SetInt("maxSongIdx", 7);
        // Standard input becomes the command stream, and wait 3.1 carries the logo scene into the
        // start menu.
        Console.SetIn(new StringReader("wait 3.1"));
        Program.Main(new[] { "--demo" });
        Assert.Equal(1, Scene);
        // Demo progress stops at song 3: Song 4 is locked and blank although the saved maximum is
        // 7.
        Assert.True(Get<Button>("Song 3 Button").interactable);
        Assert.False(Get<Button>("Song 4 Button").interactable);
        Assert.Equal("", Text("Song 4 Button Label"));
    }

    [Fact]
    public void ArchwayAlternatesAndTheNullBarrierDisarmsItOnce()
    {
        Start(2, "curSongIdx", 2);
        // Each archway touch sends Yi to the other end, alternating between z 900.93 and z 229.
        // Touching the null barrier cancels only the next archway touch, so Yi stays at 229, and
        // the touch after that works again.
        Run("touch Yi \"Village Archway Barrier\"");
        Assert.Equal(900.93f, Find("Yi").transform.position.z, 2);
        Run("touch Yi \"Village Archway Barrier\"");
        Assert.Equal(229f, Find("Yi").transform.position.z, 2);
        Run("touch Yi \"Village Archway Null Barrier\"", "touch Yi \"Village Archway Barrier\"");
        Assert.Equal(229f, Find("Yi").transform.position.z, 2);
        Run("touch Yi \"Village Archway Barrier\"");
        Assert.Equal(900.93f, Find("Yi").transform.position.z, 2);
    }

    [Fact]
    public void GongHitsCountOnlyInSong3AndNotWithinTenSecondsOfTheLast()
    {
        Start(2, "curSongIdx", 1);
        // In song 1 a gong hit leaves toPosterChildVerse1 at 0, because gongs only count in song
        // 3.
        Run("touch " + ShootArrow() + " \"Gong 1\"", "wait 0.02");
        Assert.Equal(0f, Param("toPosterChildVerse1"));
        Start(2, "curSongIdx", 3);
        // Gong 2 struck 9.8 s after Gong 1 falls inside the ten-second window and is ignored.
        // Struck again 0.25 s later, at 10.05 s, it counts.
        Run("touch " + ShootArrow() + " \"Gong 1\"", "wait 9.8");
        Assert.Equal(1f, Param("toPosterChildVerse1"));
        Run("touch " + ShootArrow() + " \"Gong 2\"", "wait 0.25");
        Assert.Equal(0f, Param("toPosterChildVerse2"));
        Run("touch " + ShootArrow() + " \"Gong 2\"");
        Assert.Equal(1f, Param("toPosterChildVerse2"));
    }

    [Fact]
    public void OutroBarrierIgnoresYiBeforeVerse3()
    {
        Start(2, "curSongIdx", 3);
        // A touch before verse 3 sets no outro parameter, and after 15.1 s curSongIdx is still 3.
        Run("touch Yi \"Poster Child Outro Barrier\"", "wait 15.1");
        Assert.Equal(0f, Param("toPosterChildOutro"));
        Assert.Equal(3, Pref("curSongIdx"));
    }

    [Fact]
    public void RawStonesCountOnlyOnTheMountainSideAndOnce()
    {
        Start(2, "curSongIdx", 5);
        Vector3 stone = Find("Raw Stone 1").transform.position;
        // At Yi's starting place in song 5 the stone is neither moved nor counted.
        Run("touch Yi \"Raw Stone 1\"", "wait 0.02");
        Assert.Equal(stone, Find("Raw Stone 1").transform.position);
        Assert.Equal("0/6 stones", Text("Stone Counter Text"));
        // After Yi moves to z 100, two touches of the same stone move it and count it only once,
        // giving 1/6.
        Run("move Yi 0 4 100", "touch Yi \"Raw Stone 1\"", "touch Yi \"Raw Stone 1\"", "wait 0.02");
        Assert.NotEqual(stone, Find("Raw Stone 1").transform.position);
        Assert.Equal("1/6 stones", Text("Stone Counter Text"));
    }

    [Fact]
    public void MoonsSinkToTheirFloorAndToTheGroundOnceDown()
    {
        Start(2, "curSongIdx", 1);
        // Gravity is switched on so the moon falls to its current floor. Its floor goes from 90 to
        // 60, 22.5 and 0 with each hit. After the first hit it is still at 90 after 1.9 s and
        // reaches 60 only after 4 s more. The collider is turned off only when the third hit
        // brings it to the ground.
        Get<Rigidbody>("Sphere Moon 1").useGravity = true;
        Run("wait 8");
        Assert.Equal(90f, Find("Sphere Moon 1").transform.position.y, 2);
        Run("call \"Sphere Moon 1\" MoonBehaviour ReceiveHit", "wait 1.9");
        Assert.Equal(90f, Find("Sphere Moon 1").transform.position.y, 2);
        Run("wait 4");
        Assert.Equal(60f, Find("Sphere Moon 1").transform.position.y, 2);
        Run("call \"Sphere Moon 1\" MoonBehaviour ReceiveHit", "wait 6");
        Assert.Equal(22.5f, Find("Sphere Moon 1").transform.position.y, 2);
        Assert.True(Get<SphereCollider>("Sphere Moon 1").enabled);
        Run("call \"Sphere Moon 1\" MoonBehaviour ReceiveHit", "wait 6");
        Assert.Equal(0f, Find("Sphere Moon 1").transform.position.y, 2);
        Assert.False(Get<SphereCollider>("Sphere Moon 1").enabled);
    }

    [Fact]
    public void SubtitlesUseEnglishForOtherLanguagesAndStayHiddenWhenOff()
    {
        // German has no subtitle text of its own, so Yi's first line at timeline 8100 appears in
        // English.
        Start(2, "curSongIdx", 1, "language", (int)Language.kGerman);
        PastThePrelude();
        Run("music 8100", "wait 0.02");
        Assert.Equal("YI:\n♫ Where do we begin, do we begin? ♫", Text("Subtitles Text"));
        // With subtitlesOn 0, the same line leaves the canvas disabled and the text empty.
        Start(2, "curSongIdx", 1, "subtitlesOn", 0);
        PastThePrelude();
        Run("music 8100", "wait 0.02");
        Assert.False(Get<Canvas>("Subtitles Canvas").enabled);
        Assert.Equal("", Text("Subtitles Text"));
    }

    [Fact]
    public void LipSyncAndSubtitlesWaitWhileThePreludePlays()
    {
        Start(2, "curSongIdx", 1);
        // At 8100 during the prelude, and at 3000000 after Continue, neither lip sync nor
        // subtitles start. Only 8100 after Continue starts Yi's verse 1 clip and its subtitle.
        Run("music 8100", "wait 0.02");
        Run("click \"Title Card Continue Button\"", "music 3000000", "wait 0.02");
        Assert.DoesNotContain("Lip Sync - Yi plays", Log);
        Assert.Equal("", Text("Subtitles Text"));
        Run("music 8100", "wait 0.02");
        Assert.Contains("Lip Sync - Yi plays raindrops verse 1 - edited vox - yi", Log);
        Assert.NotEqual("", Text("Subtitles Text"));
    }

    [Fact]
    public void TitleCardFollowsTheSongAndTheLastSongHasNone()
    {
        Start(2, "curSongIdx", 1);
        Assert.Equal("Raindrops", Text("Title Card Title"));
        // The title follows a curSongIdx change within a frame, without a reload.
        GameManagerBehaviour.SetIntForKey("curSongIdx", 2);
        Run("wait 0.02");
        Assert.Equal("Orange Grey Skies", Text("Title Card Title"));
        Start(2, "curSongIdx", 7);
        // At 2999880, where other songs show their card, song 7 keeps the title card canvas
        // disabled.
        Run("music 2999880", "wait 0.1");
        Assert.False(Get<Canvas>("Title Card Canvas").enabled);
    }
}
