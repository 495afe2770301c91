/*
 * Runs the game's story from one component, one song at a time. A song index stored through
 * GameManagerBehaviour under "curSongIdx" decides which per-song handler runs each frame.
 * Transition methods move the story forward by rewriting that index, setting FMOD emitter
 * parameters, playing Slate cutscenes, moving characters and scaling scene objects. Start looks up
 * scene objects by name and builds lip-sync and subtitle trigger objects for the current and later
 * songs. It then replays the end state of every song already passed, so play can resume mid-story.
 * Timed steps are chained with string-named Invoke calls, and bool latches stop each one-shot
 * transition from running twice.
 */
using System;
using UnityEngine;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.ImageEffects;
using RogoDigital.Lipsync;
using Slate;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityEngine.AI;
using RogoDigital;
using Fabric;

public class SongEventScheduler : MonoBehaviour
{
  // Fabric integration
  public static string[] fabricEventNamesBySongIdx = { String.Empty, "MainMusic", "Song2", "Song3", "Song4", "Song5", "Song6", "Song7" };

  [Tooltip("Move the timeline forward by this many msec at the beginning of each song, to skip the prelude.")]
  public static int preludeTime = 2999880;

  /// <summary>
  /// The code compares these values as numbers throughout, with &gt; in Start, &lt;= in trigger
  /// setup and &gt;= in bloom. Declaration order is therefore story order. Inserting or reordering
  /// a member shifts every threshold and changes what a stored curSongIdx integer means.
  /// </summary>
  public enum Songs
  {
    /// <summary>
    /// Index 0. Update's switch has no handler for it, and every &lt;= block in trigger setup
    /// includes it, so starting from here builds every trigger.
    /// </summary>
    kMenuScreen,
    kRaindrops,
    kOrangeGreySkies,
    /// <summary>
    /// Index 3. Update runs no per-frame handler for this song; it advances through HandleGongHit
    /// and HandlePosterChildOutroBarrierCrossed.
    /// </summary>
    kPosterChild,
    /// <summary>
    /// Index 4. This song also has no per-frame handler; the next archway teleport starts its music
    /// through HandleArchwayTeleportation.
    /// </summary>
    kPosterChildInterlude,
    kVirgilsChant,
    kANewHomeInterlude,
    /// <summary>
    /// Index 7, the last value. Update and FixedUpdate single it out, and so does the first branch
    /// of UpdateBloomSettings.
    /// </summary>
    kOrangeGreySkiesChurchReprise
  }

  // Universal behavior
  public FMODUnity.StudioEventEmitter musicEmitter;
  /// <summary>
  /// Must be assigned in the editor. Start reads its ThirdPersonUserControl on its first line, and
  /// there is no lookup by name to fall back on.
  /// </summary>
  public GameObject yi;
  /// <summary>
  /// Public flag written outside this class. While it is true, FixedUpdate skips the song 7 ascent
  /// and HandleSong1Events clears the overhead prompt instead of updating it.
  /// </summary>
  public bool isPaused;
  /// <summary>
  /// When set, Start forces the stored index to the final song, jumps the emitter timeline and
  /// starts the credits straight away. It also keeps UpdateBloomSettings out of its first branch.
  /// </summary>
  public bool testingMode;
  public Material blackSkyboxMaterial; // assigned from editor
  /// <summary>
  /// Update copies isPlayingPrelude into the emitter's shouldPlayPrelude parameter every frame.
  /// isPlayingEndCredits latches ToEndCredits, and it makes HandleSong7Events reapply the credits
  /// UI on every physics step.
  /// </summary>
  public bool isPlayingPrelude, isPlayingEndCredits;

  /// <summary>
  /// The last song index Update saw. It starts at 0, so the first frame with a saved index of 1 or
  /// more counts as a song switch and resets the elapsed time.
  /// </summary>
  private int songNum;
  /// <summary>
  /// Seconds of scaled frame time since Update last saw the index change. It is added after the
  /// song handlers run, so a handler sees 0 on the frame of the switch.
  /// </summary>
  private float timeElapsedSinceSongStart;
  private ThirdPersonUserControl yiUserControl;
  private Canvas subtitlesGUICanvas;
  private Text subtitlesGUIText;
  private FreeLookCam freeLookCam;
  private Bloom mainCamBloom, cutsceneCamBloom;
  /// <summary>
  /// The prompt HandleSong1Events picks. It is kept between frames, so a language with no branch of
  /// its own keeps whatever prompt was set before.
  /// </summary>
  private string yiOverheadDisplayTextContent;
  /// <summary>
  /// The Slate cutscene start and stop events set and clear this flag. While any cutscene runs, it
  /// blocks tutorial input tracking and prompts.
  /// </summary>
  private bool isCutscenePlaying;
  private GameObject cameraRig;
  private GameObject bowObject; // bow in hand
  /// <summary>
  /// The armed bow and its string are shown and hidden only through localScale, with 0 meaning
  /// hidden. ArmBow and DisarmBow swap them with the backpack bow, and a bow pickup sets the string
  /// to 500.
  /// </summary>
  private GameObject bowArmed; // bow armed
  private GameObject bowArmedString; // bow string armed
  private GameObject bowBackpack; // bow in backpack
  /// <summary>
  /// Barriers in this class are switched through localScale rather than SetActive. They are either
  /// zeroed or collapsed to zero width on x, for example (0, 25, 10).
  /// </summary>
  private GameObject bridgeBarrier;
  private GameObject bridgeVillageBarrier;
  private GameObject villageArchway;
  private GameObject villageArchwayBarrier;
  /// <summary>
  /// Grown to portalSurfaceScale when the village archway opens. That happens in
  /// ToOrangeGreySkiesVerse3 during play, and in Start for any song after Orange Grey Skies.
  /// </summary>
  private GameObject portalSurface;
  /// <summary>
  /// The Poster Child timeline moves, resizes and recolours the three gods, then hides them by zero
  /// scale. Start hides them at once for songs after Poster Child.
  /// </summary>
  private GameObject godJin, godMu, godShui;
  private GameObject posterChildOutroBarrier;
  private GameObject lipSyncClipsParent;
  private GameObject subtitlesParent;
  /// <summary>
  /// Rises together with everyone in HandleSong7Events until its y passes 450. ToANewHomeA places
  /// it at y 34, and so does Start for songs after Virgil's Chant.
  /// </summary>
  private GameObject vessel;
  private GameObject stoneCounterPanel;
  /// <summary>
  /// Start deactivates this and the rubble below only after finding them. GameObject.Find cannot
  /// return inactive objects, so the lookups have to come first.
  /// </summary>
  private GameObject planetSnow;
  private GameObject explosionRubble;
  private Text stoneCounterText;
  private PauseMenuManagerBehaviour pauseMenuManager;
  private GameObject moonCounterPanel;
  private Text moonCounterText;
  private Text yiOverheadDisplayTextObj;
  private LocalizationManager localizationManager;

  // fabric components for each song
  public MusicComponent musicComponentSong1, musicComponentSong2, musicComponentSong3, musicComponentSong4, musicComponentSong5,
  musicComponentSong6, musicComponentSong7;
  /// <summary>
  /// Filled in Start in song order, with song 1 at index 0. Its indexes are therefore one lower
  /// than the matching Songs values.
  /// </summary>
  public MusicComponent[] fabricMusicComponents;

  public string fabricMostRecentAudioComponentName, fabricMostRecentEventName;

  // Song 1 behavior
  private float timeUntilBowAppears = 29f;
  private float bowDistance = 10f;
  private bool hasBowAppeared;
  private bool hasBowBeenPickedUp;
  /// <summary>
  /// HandleMoonDown raises this count. Reaching numMoonsDownThreshold (7) starts Raindrops verse 3
  /// from HandleSong1Events, and the moon counter text is built from it every frame.
  /// </summary>
  private int numMoonsDown;
  private int numMoonsDownThreshold = 7;
  private bool hasFirstMoonBeenHit;
  /// <summary>
  /// Latch shared by every path into Raindrops verse 3: the moon count, two timers and the Fabric
  /// post-chorus chain. The Fabric steps return early once it is set.
  /// </summary>
  private bool hasRaindropsVerse3Started;
  /// <summary>
  /// When this reaches numBowAppearancesThreshold, the bow timer in HandleSong1Events picks the bow
  /// up directly instead of showing it.
  /// </summary>
  private int numBowAppearances;
  private int numBowAppearancesThreshold = 1;

  // Song 2 behavior
  private bool hasPlayerMovedYi, hasPlayerAdjustedCamera, hasPlayerShotArrow;
  private VillagerBehaviour villagerQing, villagerWen, villagerZhi;
  /// <summary>
  /// Makes sure only the first archway teleport schedules chorus 2. Start presets it for songs
  /// after Orange Grey Skies, so a resumed game never schedules it.
  /// </summary>
  private bool hasOrangeGreySkiesChorus2Occurred;
  /// <summary>
  /// Latch behind HasYiEnteredVillage, which keeps the village-entry branch of HandleSong2Events to
  /// a single frame.
  /// </summary>
  private bool hasYiAlreadyEnteredVillage;

  // Song 3 behavior
  private int numGongsHit;
  /// <summary>
  /// Shared by Start and ToOrangeGreySkiesVerse3 so the portal has the same size whichever path
  /// opened it.
  /// </summary>
  private Vector3 portalSurfaceScale = new Vector3(8f, 16f, 1f);
  /// <summary>
  /// Cooldown gate. Each accepted gong hit clears it, and EnableGongHit restores it 10 s later;
  /// hits in between are ignored before they are counted.
  /// </summary>
  private bool shouldHandleGongHit = true;
  /// <summary>
  /// HandlePosterChildOutroBarrierCrossed does nothing until this is set, so crossing the barrier
  /// early has no effect.
  /// </summary>
  private bool hasPosterChildVerse3Occurred;
  /// <summary>
  /// Set by ToInterludeIntro, or by Start when resuming at the interlude. The next archway teleport
  /// clears it and starts the interlude music.
  /// </summary>
  private bool shouldTriggerInterludeMusic;

  // Song 5 behavior
  private int numRawStones;
  private int numRawStonesThreshold = 6;
  /// <summary>
  /// Height above which a character in the A New Home relay counts as having climbed. The snap
  /// positions at y 37 stay above it, so each relay branch keeps matching on later frames.
  /// </summary>
  private float villagerMountainYPosThreshold = 24f;
  private bool hasVirgilsChantVerse2Occurred;
  private bool hasVirgilsChantChorus2Occurred;
  private bool hasVirgilsChantOutroOccurred;
  /// <summary>
  /// While true, HandleSong5Events pushes Yi forward every frame. MoveYiForVirgilsChantChorus2 sets
  /// it, and the outro and A New Home transitions clear it.
  /// </summary>
  private bool shouldMakeYiRun;
  private AudioComponent virgilsChantChorus2OutroAudioComponent;

  // Song 6 behavior
  private bool hasANewHomeAOccurred;
  private bool hasANewHomeBOccurred;
  private bool hasANewHomeOutroAOccurred;
  private bool hasANewHomeOutroBOccurred;

  // Song 7 behavior
  private bool hasSong7Occurred;
  /// <summary>
  /// Set the first time the vessel passes the crossover height, so the stationary scene is set up
  /// only once.
  /// </summary>
  private bool hasSong7StationaryOccurred;
  private bool haveEndCreditsOccurred;
  private AudioComponent orangeGreySkiesChurchRepriseAudioComponent;

  // Use this for initialization
  private void Start()
  {
    // Find objects
    yiUserControl = yi.GetComponent<ThirdPersonUserControl>();
    // GameObject.Find matches exact names among active objects. A renamed or inactive scene object
    // therefore leaves a null here, and the later calls on it fail.
    bowObject = GameObject.Find("Bow");
    bowArmed = GameObject.Find("Bow Armed");
    bowArmedString = GameObject.Find("Bow Armed Animated String");
    bowBackpack = GameObject.Find("Bow Backpack");
    bridgeBarrier = GameObject.Find("Bridge Barrier");
    bridgeVillageBarrier = GameObject.Find("Bridge-Village Barrier");
    villageArchway = GameObject.Find("Village Archway");
    villageArchwayBarrier = GameObject.Find("Village Archway Barrier");
    portalSurface = GameObject.Find("Portal Surface");
    posterChildOutroBarrier = GameObject.Find("Poster Child Outro Barrier");
    lipSyncClipsParent = GameObject.Find("Lip Sync Clips");
    subtitlesParent = GameObject.Find("Subtitles");
    vessel = GameObject.Find("Vessel");
    stoneCounterPanel = GameObject.Find("Stone Counter Panel");
    planetSnow = GameObject.Find("Planet Snow");
    explosionRubble = GameObject.Find("FX_Explosion_Rubble");
    stoneCounterText = GameObject.Find("Stone Counter Text").GetComponent<Text>();
    pauseMenuManager = GameObject.Find("Pause Menu Manager").GetComponent<PauseMenuManagerBehaviour>();
    moonCounterPanel = GameObject.Find("Moon Counter Panel");
    moonCounterText = GameObject.Find("Moon Counter Text").GetComponent<Text>();
    // Takes the first Text under the first Canvas found below the overhead display object.
    yiOverheadDisplayTextObj = GameObject.Find("Yi Overhead Display UI").GetComponentInChildren<Canvas>().GetComponentInChildren<Text>();
    localizationManager = GameObject.Find("Localization Manager").GetComponent<LocalizationManager>();
    cameraRig = GameObject.Find("FreeLookCameraRig");
    freeLookCam = cameraRig.GetComponent<FreeLookCam>();
    mainCamBloom = Camera.main.GetComponent<Bloom>();
    // The lookup name has to match exactly, including its leading symbol.
    cutsceneCamBloom = GameObject.Find("★ Director Camera Root").GetComponentInChildren<Bloom>();
    villagerQing = GameObject.Find("Villager Qing").GetComponent<VillagerBehaviour>();
    villagerWen = GameObject.Find("Villager Wen").GetComponent<VillagerBehaviour>();
    villagerZhi = GameObject.Find("Villager Zhi").GetComponent<VillagerBehaviour>();
    godJin = GameObject.Find("God Jin");
    godMu = GameObject.Find("God Mu");
    godShui = GameObject.Find("God Shui");

    // A reference assigned in the editor takes priority; only an unassigned emitter is looked up
    // by name.
    if (musicEmitter == null)
    {
      musicEmitter = GameObject.Find("Music Emitter").GetComponent<FMODUnity.StudioEventEmitter>();
    }

    // Relies on musicEmitter and lipSyncClipsParent being set already, because each trigger object
    // is parented under that object and keeps a copy of the emitter reference.
    InstantiateLipSyncClipTriggers();

    subtitlesGUICanvas = subtitlesParent.GetComponentInChildren<Canvas>();
    subtitlesGUIText = subtitlesGUICanvas.GetComponentInChildren<CanvasRenderer>().GetComponentInChildren<Text>();
    // Must come after the two lookups above, because each subtitle trigger stores this canvas and
    // this text component.
    InstantiateSubtitleTriggers();

    // Hide stuff
    subtitlesGUICanvas.enabled = false;
    isPaused = false;

    isPlayingPrelude = true;
    // Stopped and disabled so the scroll cannot start by itself.
    // EnableAndDisableElementsForEndCredits enables the Animator again, and ToEndCredits plays
    // CreditsScroll from time 0.
    GameObject.Find("Credits Text").GetComponent<Animator>().StopPlayback();
    GameObject.Find("Credits Text").GetComponent<Animator>().enabled = false; // prevents it from automatically starting
    StartMenuManagerBehaviour.HidePanel(stoneCounterPanel);
    StartMenuManagerBehaviour.HidePanel(moonCounterPanel);
    // Stays inactive until ToSong7Stationary turns it on above the crossover height.
    planetSnow.SetActive(false);
    explosionRubble.SetActive(false);

    yiOverheadDisplayTextContent = String.Empty;
    isCutscenePlaying = false;

    // Static events: OnDestroy unsubscribes, so a reloaded scene keeps a single pair.
    Cutscene.OnCutsceneStarted += HandleCutsceneStarted;
    Cutscene.OnCutsceneStopped += HandleCutsceneStopped;

    // Fabric-related stuff
    musicComponentSong1 = GameObject.Find("MusicComponent_Song1").GetComponent<MusicComponent>();
    musicComponentSong2 = GameObject.Find("MusicComponent_Song2").GetComponent<MusicComponent>();
    musicComponentSong3 = GameObject.Find("MusicComponent_Song3").GetComponent<MusicComponent>();
    musicComponentSong4 = GameObject.Find("MusicComponent_Song4").GetComponent<MusicComponent>();
    musicComponentSong5 = GameObject.Find("MusicComponent_Song5").GetComponent<MusicComponent>();
    musicComponentSong6 = GameObject.Find("MusicComponent_Song6").GetComponent<MusicComponent>();
    musicComponentSong7 = GameObject.Find("MusicComponent_Song7").GetComponent<MusicComponent>();
    fabricMusicComponents = new MusicComponent[] { musicComponentSong1, musicComponentSong2, musicComponentSong3, musicComponentSong4, musicComponentSong5, musicComponentSong6, musicComponentSong7 };

    virgilsChantChorus2OutroAudioComponent = GameObject.Find("virgils_chant chorus 2 outro").GetComponent<AudioComponent>();
    orangeGreySkiesChurchRepriseAudioComponent = GameObject.Find("orange_grey_skies_church_reprise").GetComponent<AudioComponent>();

    if (testingMode)
    {
      // Overwrites the stored progress, so this change persists wherever GameManagerBehaviour
      // keeps the index.
      GameManagerBehaviour.SetIntForKey("curSongIdx", (int)Songs.kOrangeGreySkiesChurchReprise);
      Debug.Log("SongEventScheduler.Start(): TESTING MODE, certain values overridden");
    }

    // The blocks below replay the end state of each finished song. Their comparisons are strict,
    // so each one applies only to songs after the one it names. Example: an index of 4 runs the
    // blocks for >1, >2 and >3 and skips >5. The switch then places Yi and arms the interlude
    // music.
    int curSongIdx = GameManagerBehaviour.GetIntForKey("curSongIdx");
    if (curSongIdx > (int)SongEventScheduler.Songs.kRaindrops)
    {
      // After Raindrops, the moons are already fallen, the fog is shown, the bow is held without
      // any animation or cutscene, and the bridge is visible.
      SetAllMoonsDown();
      ShowAllFog();
      HandleBowPickupSilently();
      ShowBridge();
    }
    if (curSongIdx > (int)SongEventScheduler.Songs.kOrangeGreySkies)
    {
      // After Orange Grey Skies, the villagers stand by the tree with their AI off, the archway
      // and portal are open, and the village barriers are gone. Chorus 2 is marked done so the
      // archway won't schedule it again.
      MoveVillagersToTree();
      villageArchway.transform.localScale = new Vector3(3f, 3f, 3f);
      portalSurface.transform.localScale = portalSurfaceScale;
      GameObject.Find("Village Verse 1 Barrier").transform.localScale = new Vector3(0f, 0f, 0f);
      GameObject.Find("Village Verse 2 Barrier").transform.localScale = new Vector3(0f, 0f, 0f);
      GameObject.Find("Village Verse 3 Barrier").transform.localScale = new Vector3(0f, 0f, 0f);
      hasOrangeGreySkiesChorus2Occurred = true;
      DisableVillagerAIControls();
    }
    if (curSongIdx > (int)SongEventScheduler.Songs.kPosterChild)
    {
      // After Poster Child, the rubble is shown, the highland gods and buildings are removed and
      // the bow is stowed. DisarmBow runs here as well as in the song 2 case.
      ShowExplosionRubble();
      DisapparateGods();
      DisapparateHighlandBuildings();
      DisarmBow();
    }
    if (curSongIdx > (int)SongEventScheduler.Songs.kVirgilsChant)
    {
      // After Virgil's Chant, the mountain fog is gone, the vessel is at its y 34 start and the
      // planet clouds are shown.
      HideMountainFog();
      vessel.transform.position = new Vector3(0f, 34f, 0f);
      GameObject.Find("Planet Clouds").transform.localScale = new Vector3(1f, 1f, 1f);
    }
    // Starting placement for the exact saved index. The menu index, 0, falls to default and
    // changes nothing here.
    switch (curSongIdx)
    {
      case (int)SongEventScheduler.Songs.kRaindrops:
        // Song 1 opens with its verse 1 cutscene and all fog hidden. ShowAllFog did not run,
        // because the index is not above 1.
        GameObject.Find("Cutscene - Raindrops Verse 1").GetComponent<Cutscene>().Play();
        HideAllFog();
        break;
      case (int)SongEventScheduler.Songs.kOrangeGreySkies:
        yi.transform.position = new Vector3(0f, 1f, 150f);
        DisarmBow();
        break;
      case (int)SongEventScheduler.Songs.kPosterChild:
        // The archway teleporter runs with Yi's collider first and the explicit position is set
        // afterwards, so that position is the one Yi ends up with.
        villageArchwayBarrier.GetComponent<ArchwayTeleporterBehaviour>().ToHighLands(yi.GetComponent<Collider>());
        yi.transform.position = new Vector3(0f, 266f, 968f);
        ArmBow();
        break;
      case (int)SongEventScheduler.Songs.kPosterChildInterlude:
        villageArchwayBarrier.GetComponent<ArchwayTeleporterBehaviour>().ToHighLands(yi.GetComponent<Collider>());
        yi.transform.position = new Vector3(0f, 265f, 916f);
        MoveVillagersForInterlude();
        // Mirrors ToInterludeIntro: the next archway teleport will start the interlude music, and
        // the collectible stones are respawned.
        shouldTriggerInterludeMusic = true;
        GameObject.Find("Stone Spawner").GetComponent<EntityManagerBehaviour>().RespawnEntities();
        break;
      case (int)SongEventScheduler.Songs.kVirgilsChant:
        yi.transform.position = new Vector3(14.2f, 4f, 251.2f);
        // The target shares Yi's y of 4, so Yi turns only around the vertical axis and does not
        // tilt.
        yi.transform.LookAt(new Vector3(0.25f, 4f, 0f));
        MoveVillagersForInterlude();
        // Sets the index to Virgil's Chant again, lowers the bridge barriers and makes the
        // villagers' lip sync loop.
        ToVirgilsChantIntro();
        GameObject.Find("Stone Spawner").GetComponent<EntityManagerBehaviour>().RespawnEntities();
        break;
      case (int)SongEventScheduler.Songs.kANewHomeInterlude:
        // ToANewHomeA performs the whole setup for song 6, including the index, positions, masses
        // and the handover of controls to Wen.
        ToANewHomeA();
        break;
      case (int)SongEventScheduler.Songs.kOrangeGreySkiesChurchReprise:
        // Song 7 resumes with everyone already lined up on the vessel and the reprise transition
        // run.
        MoveEveryoneForSong7();
        ToOrangeGreySkiesChurchReprise();
        isPlayingPrelude = false;
        break;
      default:
        break;
    }

    // Runs after the switch so the final-song setup is in place before the timeline jump and the
    // credits start.
    if (testingMode)
    {
      musicEmitter.SetTimelinePosition(2432149);
      ToEndCredits();
    }
  }

  // Update is called once per frame
  void Update()
  {
    // Reread every frame. A transition that writes a new index takes effect on the next frame,
    // because the current frame finishes inside the handler it already entered.
    int curSongIdx = GameManagerBehaviour.GetIntForKey("curSongIdx");

    ///////////////////////////////////
    // HANDLE SONG SPECIFIC BEHAVIOR //
    ///////////////////////////////////

    // run once upon song switch
    if (curSongIdx != songNum)
    {
      songNum = curSongIdx;
      timeElapsedSinceSongStart = 0;
    }

    UpdateBloomSettings(curSongIdx);

    // Songs 3, 4 and 7 get no per-frame handler here. Song 7 is stepped in FixedUpdate, and songs
    // 3 and 4 move on through gong, barrier and archway callbacks and invoked timers.
    switch (curSongIdx)
    {
      case (int)SongEventScheduler.Songs.kRaindrops:
        HandleSong1Events();
        break;
      case (int)SongEventScheduler.Songs.kOrangeGreySkies:
        HandleSong2Events();
        break;
      case (int)SongEventScheduler.Songs.kPosterChild:
        break;
      case (int)SongEventScheduler.Songs.kPosterChildInterlude:
        break;
      case (int)SongEventScheduler.Songs.kVirgilsChant:
        HandleSong5Events();
        break;
      case (int)SongEventScheduler.Songs.kANewHomeInterlude:
        HandleSong6Events();
        break;
      case (int)SongEventScheduler.Songs.kOrangeGreySkiesChurchReprise:
      // nothing
      default:
        break;
    }

    // Written every frame, so any method that flips isPlayingPrelude reaches the emitter within
    // one frame.
    if (isPlayingPrelude)
    {
      musicEmitter.SetParameter("shouldPlayPrelude", 1f);
    }
    else
    {
      musicEmitter.SetParameter("shouldPlayPrelude", 0f);
    }

    // Added after the handlers, so on a switch frame they see 0 and the time counts from the next
    // frame on.
    timeElapsedSinceSongStart += Time.deltaTime;
  }

  /// <summary>
  /// Song 7's ascent moves transforms by fixed amounts per call. Running it per physics step ties
  /// its speed to the fixed timestep instead of the frame rate, and pausing freezes it.
  /// </summary>
  void FixedUpdate()
  {
    if (isPaused)
    {
      return;
    }

    int curSongIdx = GameManagerBehaviour.GetIntForKey("curSongIdx");
    if (curSongIdx == (int)SongEventScheduler.Songs.kOrangeGreySkiesChurchReprise)
    {
      HandleSong7Events();
    }
  }

  /// <summary>
  /// Runs each frame during Raindrops. It shows the bow once 29 s have passed, rebuilds the
  /// localized moon counter, starts verse 3 when all moons are down, and steps the tutorial prompt
  /// above Yi.
  /// </summary>
  private void HandleSong1Events()
  {
    GameManagerBehaviour.Language language = GameManagerBehaviour.GetLanguage();

    // Appear bow after time elapses
    if (timeElapsedSinceSongStart > timeUntilBowAppears)
    {
      if (!hasBowAppeared && !hasBowBeenPickedUp)
      {
        if (numBowAppearances >= numBowAppearancesThreshold)
        {
          HandleBowPickup();
        }
        else
        {
          Debug.Log("Bow should appear now! " + numBowAppearances + "/" + numBowAppearancesThreshold + " appearances");
          // Puts the world bow at local (0, 30, 40) at 0.75 scale and plays the Raindrops Bridge 1
          // cutscene. HandleBowPickup later hides it by zero scale.
          Vector3 posRelToYi = new Vector3(0f, 30f, 40f);
          Vector3 newLocScaleBow = new Vector3(0.75f, 0.75f, 0.75f);
          bowObject.GetComponent<Transform>().localScale = newLocScaleBow;
          bowObject.GetComponent<Transform>().localPosition = posRelToYi;
          GameObject.Find("Cutscene - Raindrops Bridge 1").GetComponent<Cutscene>().Play();
          hasBowAppeared = true;
        }
      }
    }

    // Take account of moon count
    if (numMoonsDown == 0)
    {
      // With no moons down, the counter shows localized text 253 alone.
      moonCounterText.text = localizationManager.GetText(language, 253);
    }
    else
    {
      string numMoonsDownString = GameManagerBehaviour.GetTextForInt(numMoonsDown, language);
      // Only non-Chinese results get their first character upper-cased. The code indexes [0], so
      // the count text it gets back must not be empty.
      if (language != GameManagerBehaviour.Language.kChineseSimplified && language != GameManagerBehaviour.Language.kChineseTraditional)
      {
        // Capitalize the first letter
        numMoonsDownString = char.ToUpper(numMoonsDownString[0]) + numMoonsDownString.Substring(1);
      }
      string moonsMoonsString = localizationManager.GetText(language, 255);
      // Text 254 is used for exactly one moon and 255 for any other count. The two parts are
      // joined with no separator, so any space has to come from the localized text. Example: 3
      // moons gives the count text for 3 followed by text 255.
      if (numMoonsDown == 1)  // singular moon
      {
        moonsMoonsString = localizationManager.GetText(language, 254);
      }
      moonCounterText.text = numMoonsDownString + moonsMoonsString;
    }

    // Trigger end of song once all moons down
    if (AreAllMoonsDown() && !hasRaindropsVerse3Started)
    {
      ToRaindropsVerse3();
    }

    // Yi overhead display messages (tutorial prompts)
    if (!isCutscenePlaying && !isPaused)
    {
      // Show words based on whether player has moved Yi, adjusted the camera, and/or shot an arrow
      if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0)
      {
        hasPlayerMovedYi = true;
        Debug.Log("Player has moved Yi");
      }
      if (hasPlayerMovedYi)
      {
        // Mouse movement counts only after Yi has moved. A player who looks around first keeps
        // seeing the move prompt until walking.
        if (Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0)
        {
          hasPlayerAdjustedCamera = true;
          Debug.Log("Player has adjusted camera (after moving Yi)");
        }
      }
      if (hasBowBeenPickedUp && Input.GetButton("Fire1"))
      {
        hasPlayerShotArrow = true;
        Debug.Log("Player has shot an arrow");
      }

      // Prompts go in order: move, then camera, then fire once the bow is held, then nothing. Only
      // English and the two Chinese variants have texts of their own.
      if (!hasPlayerMovedYi)
      {
        if (language == GameManagerBehaviour.Language.kEnglish)
        {
          yiOverheadDisplayTextContent = "Use WASD or arrow keys\nto move";
        }
        else if (language == GameManagerBehaviour.Language.kChineseSimplified)
        {
          yiOverheadDisplayTextContent = "使用WASD或箭头键移动";
        }
        else if (language == GameManagerBehaviour.Language.kChineseTraditional)
        {
          yiOverheadDisplayTextContent = "使用WASD或箭頭鍵移動";
        }
      }
      else if (!hasPlayerAdjustedCamera)
      {
        if (language == GameManagerBehaviour.Language.kEnglish)
        {
          yiOverheadDisplayTextContent = "Move mouse to\nadjust camera";
        }
        else if (language == GameManagerBehaviour.Language.kChineseSimplified)
        {
          yiOverheadDisplayTextContent = "移动鼠标来调整相机";
        }
        else if (language == GameManagerBehaviour.Language.kChineseTraditional)
        {
          yiOverheadDisplayTextContent = "移動鼠標來調整相機";
        }
      }
      else if (hasBowBeenPickedUp && !hasPlayerShotArrow)
      {
        if (language == GameManagerBehaviour.Language.kEnglish)
        {
          yiOverheadDisplayTextContent = "Click mouse to\nfire arrow";
        }
        else if (language == GameManagerBehaviour.Language.kChineseSimplified)
        {
          yiOverheadDisplayTextContent = "点击鼠标来发射箭头";
        }
        else if (language == GameManagerBehaviour.Language.kChineseTraditional)
        {
          yiOverheadDisplayTextContent = "點擊鼠標來發射箭頭";
        }
      }
      else
      {
        yiOverheadDisplayTextContent = String.Empty;
      }
      yiOverheadDisplayTextObj.text = yiOverheadDisplayTextContent;
    }
    else
    {
      // Clears the display during cutscenes and pauses but keeps the chosen content, so the prompt
      // comes back on the next eligible frame.
      yiOverheadDisplayTextObj.text = String.Empty;
    }
  }

  /// <summary>
  /// Runs each frame during Orange Grey Skies. It opens the village when Yi enters, starts the
  /// verses as villagers are approached, and hands over to Poster Child once Yi is past z 942.
  /// </summary>
  private void HandleSong2Events()
  {
    // True on one frame only: the first frame Yi's z is above 164.
    if (HasYiEnteredVillage())
    {
      // Collapses the barrier to zero width on x and tells the emitter to move on to intro 2.
      bridgeVillageBarrier.transform.localScale = new Vector3(0f, 25, 10);
      musicEmitter.SetParameter("toOrangeGreySkiesIntro2", 1f);

      FabricEventSetSwitch("Song2", "orange_grey_skies intro 2a");
      Debug.Log("woo");
    }

    // Yi turns to Qing, the first village barrier drops and control is taken away for 19 s while
    // verse 1 plays.
    if (villagerQing.ShouldInteract())
    {
      musicEmitter.SetParameter("toOrangeGreySkiesVerse1", 1f);
      villagerQing.SetHasInteracted(true);
      yi.transform.LookAt(villagerQing.transform.position);
      GameObject.Find("Village Verse 1 Barrier").transform.localScale = new Vector3(0f, 0f, 0f);
      DisableYiControls();
      // Invoke looks the method up by its name string, so renaming EnableYiControls would silently
      // break this timer.
      Invoke("EnableYiControls", 19f);
    }

    // Talking to either Wen or Zhi marks both as done, so verse 2 starts once for the pair.
    if (villagerWen.ShouldInteract() || villagerZhi.ShouldInteract())
    {
      musicEmitter.SetParameter("toOrangeGreySkiesVerse2", 1f);
      // Fabric
      FabricEventSetSwitch("Song2", "orange_grey_skies verse 2 chorus 1", "orange_grey_skies bridge 2ab");
      villagerWen.SetHasInteracted(true);
      villagerZhi.SetHasInteracted(true);
      Vector3 villagerWenPos = villagerWen.transform.position, villagerZhiPos = villagerZhi.transform.position;
      // Yi faces the point halfway between the two singers.
      Vector3 villagerVec = Vector3.Lerp(villagerWenPos, villagerZhiPos, 0.5f);
      // Lerp with 0.5 gives the midpoint. Example: Wen at (10, 3, 200) and Zhi at (14, 3, 204)
      // give (12, 3, 202).
      yi.transform.LookAt(villagerVec);
      GameObject.Find("Village Verse 2 Barrier").transform.localScale = new Vector3(0f, 0f, 0f);
      DisableYiControls();
      Invoke("EnableYiControls", 19f);
      // From here, control returns and the villagers start walking at 19 s, and the verse 3
      // cutscene opens the archway at 43 s.
      Invoke("ToOrangeGreySkiesChorus1", 19f);
      Invoke("ToOrangeGreySkiesVerse3", 43f);
    }

    // Past z 942 the story moves on to Poster Child. That sets the index to 3, so this check stops
    // running after the current frame.
    if (yi.transform.position.z > 942)
    {
      ToPosterChildIntro();
    }
  }

  private void HandleSong3Events()
  {
  }

  /// <summary>
  /// Runs each frame during Virgil's Chant. It starts verse 2 when Yi enters the mountain and
  /// chorus 2 at six stones. After the outro it waits for the emitter timeline before moving to A
  /// New Home.
  /// </summary>
  private void HandleSong5Events()
  {
    // The check is z below 115. Song 5 places Yi at z 251.2, so Yi has to walk toward lower z to
    // trigger it.
    if (HasYiEnteredMountain() && !hasVirgilsChantVerse2Occurred)
    {
      ToVirgilsChantVerse2();
      hasVirgilsChantVerse2Occurred = true;
    }

    // 6 stones
    if (numRawStones >= numRawStonesThreshold && !hasVirgilsChantChorus2Occurred)
    {
      ToVirgilsChantChorus2();
      hasVirgilsChantChorus2Occurred = true;
    }

    GameManagerBehaviour.Language language = GameManagerBehaviour.GetLanguage();
    // Example: 4 stones gives "4/6 " followed by localized text 257.
    stoneCounterText.text = numRawStones + "/" + numRawStonesThreshold + " " + localizationManager.GetText(language, 257);

    // transition to a new home
    if (hasVirgilsChantOutroOccurred)
    {

      bool shouldTransitionNow = false;

      // end of Virgils Chant occurs at 1996387, by GUI
      int currTime;
      // FMOD reports the timeline position in milliseconds. The transition waits until that value
      // reaches the threshold, and the A-occurred flag keeps it to one run.
      musicEmitter.GetTimelinePosition(out currTime);
      shouldTransitionNow = currTime >= 1996387;
      Debug.Log("virgil outro: currTime: " + currTime);

      shouldTransitionNow &= !hasANewHomeAOccurred;

      if (shouldTransitionNow)
      {
        ToANewHomeA();
        shouldMakeYiRun = false;
      }
    }

    // make Yi run
    if (shouldMakeYiRun)
    {
      yi.GetComponent<ThirdPersonCharacter>().Move(new Vector3(0f, 0f, 1f), false, false, false, false);
    }
  }

  /// <summary>
  /// A climbing relay: Wen, then Qing, then Zhi, then Yi each climb until above y 24, then get
  /// snapped to a spot at y 37 while the next character takes control. After a snap, its branch
  /// keeps matching every frame. Block order therefore decides which Enable call sets the camera
  /// target last in a frame.
  /// </summary>
  private void HandleSong6Events()
  {
    // Reapplied every frame during this song, so the bridge barrier stays collapsed on x.
    bridgeBarrier.transform.localScale = new Vector3(0f, 25, 10);

    // disable wen controls, enable qing controls
    if (villagerWen.transform.position.y > villagerMountainYPosThreshold)
    {
      DisableWenControls();
      EnableQingControls();
      villagerWen.transform.position = new Vector3(2.4f, 37f, -0.7f);
      villagerWen.transform.LookAt(new Vector3(50f, 37f, 0f));
      villagerQing.GetComponent<Rigidbody>().mass = 100f;
      ToANewHomeB();
    }

    // disable qing controls, enable zhi controls
    if (villagerQing.transform.position.y > villagerMountainYPosThreshold)
    {
      DisableQingControls();
      EnableZhiControls();
      villagerQing.transform.position = new Vector3(2.5f, 37f, 1.25f);
      villagerQing.transform.LookAt(new Vector3(50f, 37f, 0f));
      villagerZhi.GetComponent<Rigidbody>().mass = 100f;
      ToANewHomeOutroA();
      FabricToANewHomeOutroA();
    }

    // disable zhi controls, enable yi controls
    if (villagerZhi.transform.position.y > villagerMountainYPosThreshold)
    {
      DisableZhiControls();
      yiUserControl.enabled = true;
      EnableYiControls();
      villagerZhi.transform.position = new Vector3(2.3f, 37f, 0.25f);
      villagerZhi.transform.LookAt(new Vector3(50f, 37f, 0f));
      yi.GetComponent<Rigidbody>().mass = 100f;
      ToANewHomeOutroB();
    }

    // all merge for song 7
    if (yi.transform.position.y > villagerMountainYPosThreshold)
    {
      yi.transform.position = new Vector3(5f, 37f, 0f);
      yi.transform.LookAt(new Vector3(50f, 37f, 0f));
      MoveEveryoneForSong7();
      ToOrangeGreySkiesChurchReprise();
    }
  }

  /// <summary>
  /// All four stand at y 37 between x 2.3 and 5 and face +x. That is the direction
  /// HandleSong7Events moves them.
  /// </summary>
  private void MoveEveryoneForSong7()
  {
    villagerWen.transform.position = new Vector3(2.4f, 37f, -0.7f);
    villagerWen.transform.LookAt(new Vector3(50f, 37f, 0f));
    villagerQing.transform.position = new Vector3(2.5f, 37f, 1.25f);
    villagerQing.transform.LookAt(new Vector3(50f, 37f, 0f));
    villagerZhi.transform.position = new Vector3(2.3f, 37f, 0.25f);
    villagerZhi.transform.LookAt(new Vector3(50f, 37f, 0f));
    yi.transform.position = new Vector3(5f, 37f, 0f);
    yi.transform.LookAt(new Vector3(50f, 37f, 0f));
  }

  /// <summary>
  /// Called on each physics step during song 7. It keeps the credits UI applied and raises the
  /// group until the vessel passes y 450, then sets up the stationary scene once and stops moving
  /// anyone.
  /// </summary>
  private void HandleSong7Events()
  {
    if (isPlayingEndCredits)
    {
      EnableAndDisableElementsForEndCredits();
    }

    float minCrossoverHeightY = 450f;

    // Example: the vessel starts at y 34 and rises 0.2 per step, so it passes 450 on step 2081,
    // since 34 + 0.2 × 2080 = 450 is not yet above it.
    if (vessel.transform.position.y > minCrossoverHeightY)
    {
      if (!hasSong7StationaryOccurred)
      {
        ToSong7Stationary();
        hasSong7StationaryOccurred = true;
      }
      return;
    }

    // Added to x and y on each step. At a 0.02 s fixed step, that is 10 units per second on each
    // axis.
    float forwardSpeed = 0.2f;
    float upwardSpeed = 0.2f;
    float sidewaysSpeed = 0f;

    // The vessel is moved together with the four characters so they stay in the same places
    // relative to it. Each transform is offset on its own rather than being parented.
    foreach (Transform movePart in new Transform[] { yi.transform, villagerQing.transform, villagerWen.transform, villagerZhi.transform, vessel.transform })
    {
      Vector3 newPos = new Vector3(
        movePart.position.x + forwardSpeed,
        movePart.position.y + upwardSpeed,
        movePart.position.z + sidewaysSpeed
      );
      movePart.position = newPos;
    }
  }

  /// <summary>
  /// The camera's closest distance goes from 12 when the reprise starts, to 6 here 14 s later, to 3
  /// at the stationary point, then to 1 in ToSong7Ending.
  /// </summary>
  private void ToSong7Verse1()
  {
    cameraRig.GetComponent<ProtectCameraFromWallClip>().closestDistance = 6;
  }

  /// <summary>
  /// Runs once when the vessel passes the crossover height. It swaps in the black skybox, hides
  /// clouds and fireworks, turns on snow, pulls the camera in and schedules the ending framing 23 s
  /// later.
  /// </summary>
  private void ToSong7Stationary()
  {
    RenderSettings.skybox = blackSkyboxMaterial;
    GameObject.Find("Planet Clouds").transform.localScale = new Vector3(0f, 0f, 0f);
    GameObject.Find("Planet Fireworks").transform.localScale = new Vector3(0f, 0f, 0f);
    planetSnow.SetActive(true);
    cameraRig.GetComponent<ProtectCameraFromWallClip>().closestDistance = 3;
    cameraRig.GetComponent<FreeLookCam>().SetTarget(yi.transform);
    // HideAllFog tolerates fog objects that are missing. By song 7, Mountain Fog has usually been
    // deactivated, so Find no longer returns it.
    HideAllFog();
    Invoke("ToSong7Ending", 23f);
  }

  private void ToSong7Ending()
  {
    cameraRig.GetComponent<ProtectCameraFromWallClip>().closestDistance = 1;
  }

  /// <summary>
  /// Starts the credits once. Later calls return at the latch, whether they come from the 73 s
  /// reprise timer or from testing mode.
  /// </summary>
  private void ToEndCredits()
  {
    Debug.Log("ToEndCredits()");

    if (isPlayingEndCredits)
    {
      Debug.Log("end credits already triggered");
      return;
    }

    Debug.Log("to end credits!");
    // Setting the prelude flag makes Update send shouldPlayPrelude as 1 from the next frame on.
    isPlayingPrelude = true;
    isPlayingEndCredits = true;
    EnableAndDisableElementsForEndCredits();
    GameObject.Find("Credits Text").GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -1000f); // prevent weird edge case flash

    // Time.timeScale also scales deltaTime, Invoke delays and Animators on normal update. With 2.5
    // for Chinese, a 100 s scroll takes 40 s of real time, and the other timers speed up to match.
    float globalTimeScale = 1f, enhancedZhSpeedup = 2.5f;
    GameManagerBehaviour.Language language = GameManagerBehaviour.GetLanguage();
    if (language == GameManagerBehaviour.Language.kChineseSimplified || language == GameManagerBehaviour.Language.kChineseTraditional)
    {
      Time.timeScale = enhancedZhSpeedup * globalTimeScale;
    }
    else
    {
      Time.timeScale = 1f * globalTimeScale;
    }
    // Layer -1 plays the first state with this name, and a normalized time of 0 starts the scroll
    // from the top.
    GameObject.Find("Credits Text").GetComponent<Animator>().Play("CreditsScroll", -1, 0);

    // Steam integration - trigger final achievement
    if (GameManagerBehaviour.steamIntegration != null && GameManagerBehaviour.steamIntegration.doSteamIntegration)
    {
      GameManagerBehaviour.steamIntegration.TriggerAchievement("ACH_SONG_7");
    }

    FabricEventSetSwitch("Song7", "credits-1");
  }

  /// <summary>
  /// Turns the title card into the credits screen. The card canvas and the credits text and
  /// animator are switched on; the title, body, continue button and placeholder are switched off.
  /// HandleSong7Events calls it on every physics step while credits play.
  /// </summary>
  private void EnableAndDisableElementsForEndCredits()
  {
    Debug.Log("enabling/disabling elements for end credits");
    GameObject.Find("Title Card UI").GetComponentInChildren<Canvas>().enabled = true;
    GameObject.Find("Credits Text").GetComponent<Text>().enabled = true;
    GameObject.Find("Credits Text").GetComponent<Animator>().enabled = true;
    GameObject.Find("Title Card Title").GetComponent<Text>().enabled = false;
    GameObject.Find("Title Card Text").GetComponent<Text>().enabled = false;
    GameObject.Find("Title Card Continue Button").GetComponentInChildren<Text>().enabled = false;
    GameObject.Find("Title Card Continue Button").GetComponent<Button>().enabled = false;
    GameObject.Find("Title Card Placeholder Text").GetComponent<Text>().enabled = false;
  }

  /// <summary>
  /// Leaves to the main menu through the exit button's own menu handler.
  /// </summary>
  private void ToMainMenu()
  {
    Debug.Log("to main menu!");
    GameObject.Find("Exit Button").GetComponent<PauseMenuPanelItemBehaviour>().ToMainMenu();
  }

  /// <summary>
  /// Latched so it returns true only once. Every later call returns false, even with Yi still past
  /// z 164.
  /// </summary>
  private bool HasYiEnteredVillage()
  {
    if (!hasYiAlreadyEnteredVillage)
    {
      if (yi.transform.position.z > 164f)
      {
        hasYiAlreadyEnteredVillage = true;
        return true;
      }
    }
    return false;
  }

  /// <summary>
  /// Uses &gt;=, so moon-down calls beyond the seventh still count as all down.
  /// </summary>
  private bool AreAllMoonsDown()
  {
    return numMoonsDown >= numMoonsDownThreshold;
  }

  /// <summary>
  /// During Raindrops each moon gets the song 1 variant of falling; for any other index it gets the
  /// plain one. FindObjectsOfType only returns active objects.
  /// </summary>
  private void SetAllMoonsDown()
  {
    int curSongIdx = GameManagerBehaviour.GetIntForKey("curSongIdx");

    MoonBehaviour[] mb = FindObjectsOfType(typeof(MoonBehaviour)) as MoonBehaviour[];
    for (int i = 0; i < mb.Length; ++i)
    {
      if (curSongIdx == (int)SongEventScheduler.Songs.kRaindrops)
      {
        mb[i].SetFallenSong1();
      }
      else
      {
        mb[i].SetFallen();
      }
    }
  }

  /// <summary>
  /// HandleBowPickup invokes this 1 s after the pickup starts.
  /// </summary>
  private void PlayRaindropsBridge2Cutscene()
  {
    GameObject.Find("Cutscene - Raindrops Bridge 2").GetComponent<Cutscene>().Play();
  }

  /// <summary>
  /// Runs on the first moon hit. Chorus 1 begins and verse 2 follows 17 s later.
  /// </summary>
  private void ToRaindropsChorus1()
  {
    musicEmitter.SetParameter("toRaindropsChorus1", 1f);
    Invoke("ToRaindropsVerse2", 17f);
  }

  /// <summary>
  /// Shows the fog and plays verse 2. The 81 s timer is one of several ways into verse 3, and only
  /// the first to arrive does anything.
  /// </summary>
  private void ToRaindropsVerse2()
  {
    ShowMountainFog();
    ShowVillageFog();

    GameObject.Find("Cutscene - Raindrops Verse 2").GetComponent<Cutscene>().Play();
    Invoke("ToRaindropsVerse3", 81f);
  }

  /// <summary>
  /// Every path into verse 3 comes here, and the latch keeps only the first. It drops the moons,
  /// opens the bridge and, 15 s later, moves to Orange Grey Skies.
  /// </summary>
  private void ToRaindropsVerse3()
  {
    if (hasRaindropsVerse3Started)
    {
      return;
    }

    musicEmitter.SetParameter("toRaindropsVerse3", 1f);

    FabricEventSetSwitch("MainMusic", "raindrops verse 3", "silencio_1s");

    bridgeBarrier.transform.localScale = new Vector3(0f, 0f, 0f);
    SetAllMoonsDown();
    StartMenuManagerBehaviour.HidePanel(moonCounterPanel);
    // The bridge and the verse 3 cutscene appear 3 s in. Yi is moved 0.1 s after that, to (0.3,
    // 1.9, 100).
    Invoke("ShowBridge", 3f);
    Invoke("ShowRaindropsVerse3Cutscene", 3f);
    Invoke("MoveYiNearVillageBridge", 3.1f);
    // Puts the mountain half barriers back to full scale after the bow pickup lowered them.
    GameObject.Find("Mountain Half Barriers").transform.localScale = new Vector3(1f, 1f, 1f);
    hasRaindropsVerse3Started = true;

    Invoke("ToOrangeGreySkiesIntro", 15f);
  }

  private void ShowRaindropsVerse3Cutscene()
  {
    GameObject.Find("Cutscene - Raindrops Verse 3").GetComponent<Cutscene>().Play();
  }

  private void MoveYiNearVillageBridge()
  {
    yi.transform.position = new Vector3(0.3f, 1.9f, 100);
  }

  /// <summary>
  /// Both objects are null-checked because HideMountainFog deactivates Mountain Fog, and
  /// GameObject.Find cannot return an inactive object.
  /// </summary>
  private void HideAllFog()
  {
    GameObject mp = GameObject.Find("Mountain Fog");
    GameObject vp = GameObject.Find("Village Fog");
    if (mp != null)
    {
      mp.transform.localScale = new Vector3(0f, 0f, 0f);
      mp.transform.position = new Vector3(0f, -500f, 0f);
    }
    if (vp != null)
    {
      vp.transform.localScale = new Vector3(0f, 0f, 0f);
      vp.transform.position = new Vector3(0f, -500f, 0f);
    }
  }

  /// <summary>
  /// Moves the fog far below and deactivates it. After this, any Find for "Mountain Fog" returns
  /// null.
  /// </summary>
  private void HideMountainFog()
  {
    GameObject.Find("Mountain Fog").transform.localScale = new Vector3(0f, 0f, 0f);
    GameObject.Find("Mountain Fog").transform.position = new Vector3(0f, -500f, 0f);
    GameObject.Find("Mountain Fog").SetActive(false);
  }

  private void ShowAllFog()
  {
    ShowMountainFog();
    ShowVillageFog();
  }

  /// <summary>
  /// Restores full scale at the world origin.
  /// </summary>
  private void ShowMountainFog()
  {
    GameObject.Find("Mountain Fog").transform.localScale = new Vector3(1f, 1f, 1f);
    GameObject.Find("Mountain Fog").transform.position = new Vector3(0f, 0f, 0f);
  }

  private void ShowVillageFog()
  {
    GameObject.Find("Village Fog").transform.localScale = new Vector3(1f, 1f, 1f);
    GameObject.Find("Village Fog").transform.position = new Vector3(0f, 0f, 0f);
  }

  private void FabricToRaindropsBridge1()
  {
    FabricEventSetSwitch("MainMusic", "raindrops bridge 1");
  }

  private void FabricToRaindropsBridge2()
  {
    FabricEventSetSwitch("MainMusic", "raindrops bridge 2");
  }

  /// <summary>
  /// Each Raindrops Fabric step after verse 1 returns early once verse 3 has begun. That also ends
  /// any chain of steps still pending through Invoke.
  /// </summary>
  private void FabricToRaindropsVerse2()
  {
    if (hasRaindropsVerse3Started)
    {
      return;
    }
    FabricEventSetSwitch("MainMusic", "raindrops verse 2", "raindrops post-chorus 1");
  }

  private void FabricToRaindropsChorus2()
  {
    if (hasRaindropsVerse3Started)
    {
      return;
    }
    FabricEventSetSwitch("MainMusic", "raindrops chorus 2", "raindrops post-chorus 1");

    // The chain from chorus 2 is post-chorus 1 at 32 s, post-chorus 2 at 46 s, and verse 3 at 53
    // s.
    Invoke("FabricToRaindropsPostChorus1", 32f);
  }

  private void FabricToRaindropsPostChorus1()
  {
    if (hasRaindropsVerse3Started)
    {
      return;
    }
    FabricEventSetSwitch("MainMusic", "raindrops post-chorus 1", "raindrops post-chorus 1");

    Invoke("FabricToRaindropsPostChorus2", 14f);
  }

  private void FabricToRaindropsPostChorus2()
  {
    if (hasRaindropsVerse3Started)
    {
      return;
    }
    FabricEventSetSwitch("MainMusic", "raindrops post-chorus 2", "raindrops post-chorus 2");

    // smooth transition to verse 3
    Invoke("ToRaindropsVerse3", 7f);
  }

  /// <summary>
  /// Invoked 1.1 s after HandleBowPickup. The flag is only set at that point, so any check of
  /// hasBowBeenPickedUp in that window still sees false.
  /// </summary>
  private void PickUpBow()
  {
    hasBowBeenPickedUp = true;
  }

  /// <summary>
  /// Starts song 2. It stows the bow, writes index 2, tells the emitter songNum 2 and turns the
  /// prelude on.
  /// </summary>
  private void ToOrangeGreySkiesIntro()
  {
    DisarmBow();
    FabricEventSetSwitch("Song1", "silencio_1s");
    GameManagerBehaviour.SetIntForKey("curSongIdx", (int)SongEventScheduler.Songs.kOrangeGreySkies);
    musicEmitter.SetParameter("songNum", 2f);
    isPlayingPrelude = true;
  }

  /// <summary>
  /// Invoked 19 s after Wen or Zhi starts verse 2.
  /// </summary>
  private void ToOrangeGreySkiesChorus1()
  {
    StartMovingVillagers();
  }

  /// <summary>
  /// Invoked 43 s after verse 2 starts. The villagers stop, the archway and portal grow, and the
  /// last village barrier drops before the cutscene plays.
  /// </summary>
  private void ToOrangeGreySkiesVerse3()
  {
    FabricEventSetSwitch("Song2", "orange_grey_skies bridge 2ab");
    StopMovingVillagers();
    villageArchway.transform.localScale = new Vector3(3f, 3f, 3f);
    portalSurface.transform.localScale = portalSurfaceScale;
    GameObject.Find("Village Verse 3 Barrier").transform.localScale = new Vector3(0f, 0f, 0f);
    GameObject.Find("Cutscene - Orange Grey Skies Verse 3").GetComponent<Cutscene>().Play();
  }

  /// <summary>
  /// Scheduled by the first archway teleport. The villagers dance, and Yi loses control for 30 s
  /// while the chorus 2 cutscene plays.
  /// </summary>
  private void ToOrangeGreySkiesChorus2()
  {
    StartDancingVillagers();
    DisableYiControls();
    Invoke("EnableYiControls", 30f); // start of poster child intro
    GameObject.Find("Cutscene - Orange Grey Skies Chorus 2").GetComponent<Cutscene>().Play();
    musicEmitter.SetParameter("toOrangeGreySkiesChorus2", 1f);
    FabricEventSetSwitch("Song2", "orange_grey_skies chorus 2 outro new", "silencio_1s");
  }

  private void FabricToOrangeGreySkiesBridge1()
  {
    Debug.Log("Fabric: to orange bridge 1");
    FabricEventSetSwitch("Song2", "orange_grey_skies bridge 1ab");
  }

  /// <summary>
  /// Each villager gets its own agent speed, 0.6, 0.5 and 0.45, before being told to move.
  /// </summary>
  private void StartMovingVillagers()
  {
    villagerQing.GetComponentInParent<NavMeshAgent>().speed = 0.6f;
    villagerWen.GetComponentInParent<NavMeshAgent>().speed = 0.5f;
    villagerZhi.GetComponentInParent<NavMeshAgent>().speed = 0.45f;
    villagerQing.SetIsMoving(true);
    villagerWen.SetIsMoving(true);
    villagerZhi.SetIsMoving(true);
  }

  /// <summary>
  /// Agent speeds go to zero as well as the moving flag, so the agents stop even if their movement
  /// logic keeps running.
  /// </summary>
  private void StopMovingVillagers()
  {
    villagerQing.GetComponentInParent<NavMeshAgent>().speed = 0f;
    villagerWen.GetComponentInParent<NavMeshAgent>().speed = 0f;
    villagerZhi.GetComponentInParent<NavMeshAgent>().speed = 0f;
    villagerQing.SetIsMoving(false);
    villagerWen.SetIsMoving(false);
    villagerZhi.SetIsMoving(false);
  }

  private void StartDancingVillagers()
  {
    villagerQing.GetComponentInParent<ThirdPersonCharacter>().SetIsDancing(true);
    villagerWen.GetComponentInParent<ThirdPersonCharacter>().SetIsDancing(true);
    villagerZhi.GetComponentInParent<ThirdPersonCharacter>().SetIsDancing(true);
  }

  private void StopDancingVillagers()
  {
    Debug.Log("stop dancing villagers - begin");
    villagerQing.GetComponentInParent<ThirdPersonCharacter>().SetIsDancing(false);
    villagerWen.GetComponentInParent<ThirdPersonCharacter>().SetIsDancing(false);
    villagerZhi.GetComponentInParent<ThirdPersonCharacter>().SetIsDancing(false);
    Debug.Log("stop dancing villagers - end");
  }

  /// <summary>
  /// Where villagers stand for any song after Orange Grey Skies; only Start calls this.
  /// </summary>
  private void MoveVillagersToTree()
  {
    villagerQing.transform.position = new Vector3(18.55f, 3.0f, 211.89f);
    villagerWen.transform.position = new Vector3(17.54f, 3.0f, 214.0f);
    villagerZhi.transform.position = new Vector3(16.17f, 3.0f, 214.02f);
  }

  /// <summary>
  /// Turns off both the NavMeshAgent and AICharacterControl on each villager. This leaves their
  /// transforms to the scripted placement, and later to the hand-over of player control.
  /// </summary>
  private void DisableVillagerAIControls()
  {
    villagerQing.GetComponent<NavMeshAgent>().enabled = false;
    villagerWen.GetComponent<NavMeshAgent>().enabled = false;
    villagerZhi.GetComponent<NavMeshAgent>().enabled = false;
    villagerQing.GetComponent<AICharacterControl>().enabled = false;
    villagerWen.GetComponent<AICharacterControl>().enabled = false;
    villagerZhi.GetComponent<AICharacterControl>().enabled = false;
  }

  /// <summary>
  /// Full scale for the bridge. It is called at once from Start, or 3 s into verse 3.
  /// </summary>
  private void ShowBridge()
  {
    GameObject.Find("Bridge").transform.localScale = new Vector3(1f, 1f, 1f);
  }

  /// <summary>
  /// Starts Poster Child. Villagers stop dancing, the bow is armed, the index becomes 3 and the
  /// prelude plays.
  /// </summary>
  private void ToPosterChildIntro()
  {
    StopDancingVillagers();
    ArmBow();
    FabricEventSetSwitch("Song2", "silencio_1s");
    musicEmitter.SetParameter("toPosterChildIntro", 1f);
    GameManagerBehaviour.SetIntForKey("curSongIdx", (int)SongEventScheduler.Songs.kPosterChild);
    isPlayingPrelude = true;
  }

  /// <summary>
  /// First gong hit. Villager AI is turned off and Yi is locked for 14 s while verse 1 plays.
  /// </summary>
  private void ToPosterChildVerse1()
  {
    DisableYiControls();
    DisableVillagerAIControls();
    musicEmitter.SetParameter("toPosterChildVerse1", 1f);
    GameObject.Find("Cutscene - Poster Child Verse 1").GetComponent<Cutscene>().Play();
    Invoke("EnableYiControls", 14f);
  }

  /// <summary>
  /// Second gong hit, with a 27 s lock.
  /// </summary>
  private void ToPosterChildVerse2()
  {
    DisableYiControls();
    musicEmitter.SetParameter("toPosterChildVerse2", 1f);
    GameObject.Find("Cutscene - Poster Child Verse 2").GetComponent<Cutscene>().Play();
    Invoke("EnableYiControls", 27f);
  }

  /// <summary>
  /// Third gong hit. Counting from this call: temple and gods resized and Yi sent to Jin at 14 s,
  /// to Mu at 20 s, to Shui at 27 s, to the castle entrance at 34 s, and the gods removed with the
  /// outro barrier placed at 41 s.
  /// </summary>
  private void ToPosterChildVerse3()
  {
    hasPosterChildVerse3Occurred = true;
    DisableYiControls();
    musicEmitter.SetParameter("toPosterChildVerse3", 1f);

    GameObject.Find("Cutscene - Poster Child Verse 3").GetComponent<Cutscene>().Play();
    Invoke("EnableYiControls", 14f);
    DisarmBow();
    Invoke("ResizeTempleAndGods", 14f);
    Invoke("MoveYiToGodJin", 14f);
    Invoke("MoveYiToGodMu", 20f);
    Invoke("MoveYiToGodShui", 27f);
    Invoke("MoveYiAndGodsToCastleEntrance", 34f);
    Invoke("DisapparateGods", 41f);
    Invoke("ApparatePosterChildOutroBarrier", 41f);
  }

  private void FabricToPosterChildBridge1()
  {
    FabricEventSetSwitch("Song3", "poster_child_redux bridge 1");
  }

  private void FabricToPosterChildBridge2()
  {
    FabricEventSetSwitch("Song3", "poster_child_redux bridge 2");
  }

  private void FabricToPosterChildBridge3()
  {
    FabricEventSetSwitch("Song3", "poster_child_redux bridge 3");
  }

  /// <summary>
  /// Gods get scale 1.25 and positions in front of the temple. Each later position assignment
  /// replaces the earlier one.
  /// </summary>
  private void ResizeTempleAndGods()
  {
    GameObject.Find("Temple").transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
    godJin.transform.position = new Vector3(0f, 291f, 1057.75f);
    godJin.transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);
    godMu.transform.position = new Vector3(-9.25f, 291f, 1066.5f);
    godMu.transform.position = new Vector3(0f, 299f, 1062.25f);
    godMu.transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);
    godMu.GetComponent<Light>().color = new Color(0.1f, 1f, 0f);
    godShui.transform.position = new Vector3(9.25f, 291f, 1066.5f);
    godShui.transform.position = new Vector3(0f, 304.75f, 1064.75f);
    godShui.transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);
  }

  /// <summary>
  /// Jin is at (0, 291, 1057.75) and Yi is placed 4 units to its -x side at the same height, so the
  /// LookAt turns Yi without tilting.
  /// </summary>
  private void MoveYiToGodJin()
  {
    yi.transform.position = new Vector3(-4f, 291f, 1058f);
    yi.transform.LookAt(new Vector3(0f, 291f, 1057.75f));
  }

  private void MoveYiToGodMu()
  {
    yi.transform.position = new Vector3(4f, 300f, 1063f);
  }

  private void MoveYiToGodShui()
  {
    yi.transform.position = new Vector3(-3f, 304.75f, 1064.75f);
  }

  /// <summary>
  /// Yi faces the three gods in a row at x -3, 0 and 3. Their lights become blue, green and red,
  /// and the temple grows to 4.4.
  /// </summary>
  private void MoveYiAndGodsToCastleEntrance()
  {
    yi.transform.position = new Vector3(0f, 282.25f, 955f);
    godJin.transform.position = new Vector3(-3f, 282.25f, 957f);
    godMu.transform.position = new Vector3(0f, 282.25f, 957f);
    godShui.transform.position = new Vector3(3f, 282.25f, 957f);
    godJin.GetComponent<Light>().color = new Color(0f, 0f, 1f);
    godMu.GetComponent<Light>().color = new Color(0f, 1f, 0f);
    godShui.GetComponent<Light>().color = new Color(1f, 0f, 0f);
    GameObject.Find("Temple").transform.localScale = new Vector3(4.4f, 4.4f, 4.4f);
  }

  /// <summary>
  /// Zeroes the gods and every highland prop, and collapses the disapparation nav barrier to zero
  /// width on x.
  /// </summary>
  private void DisapparateGods()
  {
    godJin.transform.localScale = new Vector3(0f, 0f, 0f);
    godMu.transform.localScale = new Vector3(0f, 0f, 0f);
    godShui.transform.localScale = new Vector3(0f, 0f, 0f);
    GameObject.Find("Castle Entrance Props Outward").transform.localScale = new Vector3(0f, 0f, 0f);
    GameObject.Find("Temple").transform.localScale = new Vector3(0f, 0f, 0f);
    GameObject.Find("Gongs").transform.localScale = new Vector3(0f, 0f, 0f);
    GameObject.Find("Castle Entrance").transform.localScale = new Vector3(0f, 0f, 0f);
    GameObject.Find("Stairs Barrier Entrance").transform.localScale = new Vector3(0f, 0f, 0f);
    GameObject.Find("Stairs Barrier Exit").transform.localScale = new Vector3(0f, 0f, 0f);
    GameObject.Find("Disapparation Nav Barrier").transform.localScale = new Vector3(0f, 25, 125);
  }

  private void ApparatePosterChildOutroBarrier()
  {
    posterChildOutroBarrier.transform.localScale = new Vector3(0f, 25, 125);
  }

  /// <summary>
  /// Hides Mu again 15 s after the outro barrier brings it back; its light goes off too.
  /// </summary>
  private void DisapparateGodMu()
  {
    godMu.transform.localScale = new Vector3(0f, 0f, 0f);
    godMu.GetComponent<Light>().enabled = false;
  }

  private void DisapparateHighlandBuildings()
  {
    GameObject.Find("Temple").transform.localScale = new Vector3(0f, 0f, 0f);
    GameObject.Find("Castle Entrance").transform.localScale = new Vector3(0f, 0f, 0f);
    GameObject.Find("Gongs").transform.localScale = new Vector3(0f, 0f, 0f);
    GameObject.Find("Post Highland Buildings Disapparation Barrier").transform.localScale = new Vector3(0f, 25, 125);
  }

  /// <summary>
  /// The weapon flag on Yi's control and the visuals change together: armed bow and string hidden,
  /// backpack bow at scale 5.
  /// </summary>
  private void DisarmBow()
  {
    yiUserControl.SetHasWeapon(false);
    bowArmed.GetComponent<Transform>().localScale = new Vector3(0f, 0f, 0f);
    bowArmedString.GetComponent<Transform>().localScale = new Vector3(0f, 0f, 0f);
    bowBackpack.GetComponent<Transform>().localScale = new Vector3(5f, 5f, 5f);
  }

  private void ArmBow()
  {
    yiUserControl.SetHasWeapon(true);
    bowArmed.GetComponent<Transform>().localScale = new Vector3(5f, 5f, 5f);
    bowArmedString.GetComponent<Transform>().localScale = new Vector3(5f, 5f, 5f);
    bowBackpack.GetComponent<Transform>().localScale = new Vector3(0f, 0f, 0f);
  }

  /// <summary>
  /// Runs 15 s after the outro barrier is crossed. It writes index 4, shows the rubble, places the
  /// villagers, respawns the stones and waits for an archway teleport to start the music.
  /// </summary>
  private void ToInterludeIntro()
  {
    FabricEventSetSwitch("Song3", "silencio_1s");
    GameManagerBehaviour.SetIntForKey("curSongIdx", (int)SongEventScheduler.Songs.kPosterChildInterlude);

    ShowExplosionRubble();
    MoveVillagersForInterlude();
    GameObject.Find("Stone Spawner").GetComponent<EntityManagerBehaviour>().RespawnEntities();

    shouldTriggerInterludeMusic = true;
    isPlayingPrelude = true;
  }

  /// <summary>
  /// Yi turns toward Wen on the horizontal plane only, by keeping Yi's own y in the target. The
  /// cutscene plays at 17 s, and control returns and Virgil's Chant starts at 30 s.
  /// </summary>
  private void ToInterludeMusic()
  {
    musicEmitter.SetParameter("toInterludeMusic", 1f);

    FabricEventSetSwitch("Song4", "interlude", "silencio_1s");

    Invoke("PlayInterludeCutscene", 17f);
    DisableYiControls();
    Invoke("EnableYiControls", 30f);
    yi.transform.LookAt(new Vector3(villagerWen.transform.position.x, yi.transform.position.y, villagerWen.transform.position.z));
    Invoke("ToVirgilsChantIntro", 30f);
  }

  /// <summary>
  /// Null-checked because Start and ToInterludeIntro both call it, and the lookup in Start may have
  /// found nothing.
  /// </summary>
  private void ShowExplosionRubble()
  {
    if (explosionRubble != null)
    {
      explosionRubble.SetActive(true);
    }
  }

  private void PlayInterludeCutscene()
  {
    GameObject.Find("Cutscene - Interlude").GetComponent<Cutscene>().Play();
  }

  private void MoveVillagersForInterlude()
  {
    villagerQing.transform.position = new Vector3(17.0f, 2.9f, 255.5f);
    villagerWen.transform.position = new Vector3(15.0f, 2.9f, 255.0f);
    villagerZhi.transform.position = new Vector3(13.0f, 2.9f, 256.0f);
  }

  /// <summary>
  /// Writes index 5, opens both bridge barriers and makes the three villagers' lip sync loop.
  /// </summary>
  private void ToVirgilsChantIntro()
  {
    FabricEventSetSwitch("Song4", "silencio_1s");
    GameManagerBehaviour.SetIntForKey("curSongIdx", (int)SongEventScheduler.Songs.kVirgilsChant);
    isPlayingPrelude = true;
    LowerBridgeBarriers();

    // force virgil's vox to loop
    LipSync qlsync = GameObject.Find("Lip Sync - Qing").GetComponent<LipSync>();
    LipSync wlsync = GameObject.Find("Lip Sync - Wen").GetComponent<LipSync>();
    LipSync zlsync = GameObject.Find("Lip Sync - Zhi").GetComponent<LipSync>();
    qlsync.loop = true;
    wlsync.loop = true;
    zlsync.loop = true;
  }

  /// <summary>
  /// Also the gate for CanHandleRawStoneContact, so stones only count once Yi is on the mountain
  /// side of z 115.
  /// </summary>
  private bool HasYiEnteredMountain()
  {
    return (yi.transform.position.z < 115);
  }

  /// <summary>
  /// Looks the barriers up by name again instead of using the fields, so these objects still have
  /// to be active under these names.
  /// </summary>
  private void LowerBridgeBarriers()
  {
    GameObject.Find("Bridge Barrier").transform.localScale = new Vector3(0f, 0f, 0f);
    GameObject.Find("Bridge-Village Barrier").transform.localScale = new Vector3(0f, 0f, 0f);
  }

  /// <summary>
  /// FabricToVirgilsChantIntro invokes this 5 s after it runs.
  /// </summary>
  private void ToVirgilsChantVerse1()
  {
    musicEmitter.SetParameter("toVirgilsChantVerse1", 1f);
  }

  /// <summary>
  /// Runs on entering the mountain. It opens the half barriers and shows the stone counter 14.9 s
  /// later.
  /// </summary>
  private void ToVirgilsChantVerse2()
  {
    musicEmitter.SetParameter("toVirgilsChantVerse2", 1f);
    GameObject.Find("Cutscene - Virgil's Chant Verse 2").GetComponent<Cutscene>().Play();
    Invoke("ShowStoneCounterPanel", 14.9f);
    GameObject.Find("Mountain Half Barriers").transform.localScale = new Vector3(0f, 0f, 0f);
  }

  private void FabricToVirgilsChantBridge1()
  {
    FabricEventSetSwitch("Song5", "virgils_chant bridge 1a");
  }

  private void FabricToVirgilsChantBridge2()
  {
    FabricEventSetSwitch("Song5", "virgils_chant bridge 2abcd");
  }

  private void ShowStoneCounterPanel()
  {
    StartMenuManagerBehaviour.ShowPanel(stoneCounterPanel);
  }

  /// <summary>
  /// Each stone loses its collider and rigidbody before moving to the village, so it stops
  /// colliding and stops counting. Destroy takes effect at the end of the frame. At 10 s Yi is sent
  /// running, and the outro follows at 35 s.
  /// </summary>
  private void ToVirgilsChantChorus2()
  {
    foreach (RawStoneBehaviour rsb in GameObject.Find("Raw Stones").GetComponentsInChildren<RawStoneBehaviour>())
    {
      Destroy(rsb.GetComponent<Collider>());
      Destroy(rsb.GetComponent<Rigidbody>());
      rsb.MoveToVillage();
    }
    MoveVillagersToStones();
    StartBuildingVillagers();
    StartMenuManagerBehaviour.HidePanel(stoneCounterPanel);
    musicEmitter.SetParameter("toVirgilsChantChorus2", 1f);
    GameObject.Find("Cutscene - Virgil's Chant Chorus 2").GetComponent<Cutscene>().Play();
    Invoke("MoveYiForVirgilsChantChorus2", 10f);
    Invoke("ToVirgilsChantOutro", 35f);

    FabricEventSetSwitch("Song5", "virgils_chant chorus 2 outro", "silencio_1s");
  }

  /// <summary>
  /// Puts Yi at (0, 4, 92) facing +z and takes control away, so HandleSong5Events can run Yi
  /// straight ahead.
  /// </summary>
  private void MoveYiForVirgilsChantChorus2()
  {
    yi.transform.position = new Vector3(0f, 4f, 92f);
    yi.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
    DisableYiControls();
    shouldMakeYiRun = true;
  }

  /// <summary>
  /// Latched. It stops the run, hides the mountain fog, starts the building scene and, 20 s later,
  /// tells the emitter to move to A New Home A.
  /// </summary>
  private void ToVirgilsChantOutro()
  {
    Debug.Log("ToVirgilsChantOutro()");
    if (hasVirgilsChantOutroOccurred)
    {
      return;
    }

    HideMountainFog();
    shouldMakeYiRun = false;
    musicEmitter.SetParameter("toVirgilsChantOutro", 1f);
    MoveVillagersToStones();
    StartBuildingVillagers();
    GameObject.Find("Cutscene - Virgil's Chant Outro").GetComponent<Cutscene>().Play();
    Invoke("SetMusicEmitterToANewHomeA", 20f);
    hasVirgilsChantOutroOccurred = true;

    FabricEventSetSwitch("Song5", "silencio_1s");
  }

  private void SetMusicEmitterToANewHomeA()
  {
    musicEmitter.SetParameter("toANewHomeA", 1f);
  }

  /// <summary>
  /// All three face (0, 1.8, 200), which is at their own height, so none of them tilts.
  /// </summary>
  private void MoveVillagersToStones()
  {
    Vector3 moonPos = new Vector3(0.0f, 1.8f, 200.0f);
    villagerQing.transform.position = new Vector3(5.0f, 1.8f, 200.5f);
    villagerWen.transform.position = new Vector3(1.5f, 1.8f, 206.0f);
    villagerZhi.transform.position = new Vector3(-1.75f, 1.8f, 205.75f);
    villagerQing.transform.LookAt(moonPos);
    villagerWen.transform.LookAt(moonPos);
    villagerZhi.transform.LookAt(moonPos);
  }

  private void StartBuildingVillagers()
  {
    villagerQing.GetComponentInParent<ThirdPersonCharacter>().SetIsBuilding(true);
    villagerWen.GetComponentInParent<ThirdPersonCharacter>().SetIsBuilding(true);
    villagerZhi.GetComponentInParent<ThirdPersonCharacter>().SetIsBuilding(true);
  }

  private void StopBuildingVillagers()
  {
    villagerQing.GetComponentInParent<ThirdPersonCharacter>().SetIsBuilding(false);
    villagerWen.GetComponentInParent<ThirdPersonCharacter>().SetIsBuilding(false);
    villagerZhi.GetComponentInParent<ThirdPersonCharacter>().SetIsBuilding(false);
  }

  /// <summary>
  /// Sets up the A New Home relay. Everyone stands in a row at y 10, z 50, facing the origin. Wen
  /// gets mass 100 and player control while the others stay at 10000, and the index becomes 6. Both
  /// HandleSong5Events and Start call this.
  /// </summary>
  private void ToANewHomeA()
  {
    vessel.transform.position = new Vector3(0f, 34f, 0f);
    GameObject.Find("Mountain Ramps").transform.localScale = new Vector3(1f, 1f, 1f);
    GameObject.Find("Mountain Half Barriers").transform.localScale = new Vector3(0f, 0f, 0f);
    float height = 10f;
    yi.transform.position = new Vector3(-1.0f, height, 50f);
    villagerQing.transform.position = new Vector3(3.0f, height, 50f);
    villagerWen.transform.position = new Vector3(1.0f, height, 50f);
    villagerZhi.transform.position = new Vector3(-3.0f, height, 50f);
    yi.transform.LookAt(new Vector3(0f, height, 0f));
    villagerQing.transform.LookAt(new Vector3(0f, height, 0f));
    villagerWen.transform.LookAt(new Vector3(0f, height, 0f));
    villagerZhi.transform.LookAt(new Vector3(0f, height, 0f));
    shouldMakeYiRun = false;
    yiUserControl.DisableJumping();
    // Yi takes Qing's physics material, so all four climbers share the same collider friction.
    yi.GetComponent<Collider>().material = villagerQing.GetComponent<Collider>().material;
    GameObject.Find("Planet Clouds").transform.localScale = new Vector3(1f, 1f, 1f);
    StopBuildingVillagers();
    villagerWen.GetComponent<Rigidbody>().mass = 100f;
    villagerQing.GetComponent<Rigidbody>().mass = 10000f;
    villagerZhi.GetComponent<Rigidbody>().mass = 10000f;
    yi.GetComponent<Rigidbody>().mass = 10000f;
    // Yi's own control script is switched off, and EnableWenControls gives Wen input and the
    // camera.
    yiUserControl.enabled = false;
    EnableWenControls();

    // turn off Virgil's chant
    GameObject.Find("Cutscene - Virgil's Chant Outro").GetComponent<Cutscene>().Stop();

    GameObject.Find("Cutscene - A New Home A").GetComponent<Cutscene>().Play();
    GameManagerBehaviour.SetIntForKey("curSongIdx", (int)SongEventScheduler.Songs.kANewHomeInterlude);
    isPlayingPrelude = true;

    musicEmitter.SetParameter("toANewHomeA", 1f);
    LipSync qlsync = GameObject.Find("Lip Sync - Qing").GetComponent<LipSync>();
    LipSync wlsync = GameObject.Find("Lip Sync - Wen").GetComponent<LipSync>();
    LipSync zlsync = GameObject.Find("Lip Sync - Zhi").GetComponent<LipSync>();
    qlsync.loop = true;
    wlsync.loop = true;
    zlsync.loop = true;

    hasANewHomeAOccurred = true;
  }

  /// <summary>
  /// Latched, because HandleSong6Events calls it every frame once Wen has climbed.
  /// </summary>
  private void ToANewHomeB()
  {
    if (hasANewHomeBOccurred)
    {
      return;
    }

    musicEmitter.SetParameter("toANewHomeB", 1f);
    FabricEventSetSwitch("Song6", "a_new_home b1234");
    hasANewHomeBOccurred = true;
  }

  private void ToANewHomeOutroA()
  {
    musicEmitter.SetParameter("toANewHomeOutro", 1f);
  }

  private void ToANewHomeOutroB()
  {
    musicEmitter.SetParameter("toANewHomeOutroB", 1f);
  }

  private void FabricToANewHomeA2()
  {
    FabricEventSetSwitch("Song6", "a_new_home a1234");
  }

  /// <summary>
  /// Latched for the same reason, since the Qing branch keeps running every frame.
  /// </summary>
  private void FabricToANewHomeOutroA()
  {
    if (hasANewHomeOutroAOccurred)
    {
      return;
    }
    FabricEventSetSwitch("Song6", "a_new_home outro a");
    hasANewHomeOutroAOccurred = true;
  }

  private void FabricToANewHomeOutroB()
  {
    if (hasANewHomeOutroBOccurred)
    {
      return;
    }
    FabricEventSetSwitch("Song6", "a_new_home outro b");
    hasANewHomeOutroBOccurred = true;
  }

  /// <summary>
  /// Gives Wen player input, switches off Wen's VillagerBehaviour script and points the free-look
  /// camera at Wen. The Qing and Zhi versions follow the same pattern.
  /// </summary>
  private void EnableWenControls()
  {
    villagerWen.GetComponent<ThirdPersonUserControl>().enabled = true;
    villagerWen.enabled = false;
    freeLookCam.SetTarget(villagerWen.transform);
  }

  private void DisableWenControls()
  {
    villagerWen.GetComponent<ThirdPersonUserControl>().DisableControls();
  }

  private void EnableZhiControls()
  {
    villagerZhi.GetComponent<ThirdPersonUserControl>().enabled = true;
    villagerZhi.enabled = false;
    freeLookCam.SetTarget(villagerZhi.transform);
  }

  private void DisableZhiControls()
  {
    villagerZhi.GetComponent<ThirdPersonUserControl>().DisableControls();
  }

  private void EnableQingControls()
  {
    villagerQing.GetComponent<ThirdPersonUserControl>().enabled = true;
    villagerQing.enabled = false;
    freeLookCam.SetTarget(villagerQing.transform);
  }

  private void DisableQingControls()
  {
    villagerQing.GetComponent<ThirdPersonUserControl>().DisableControls();
  }


  /// <summary>
  /// Final transition. The disable call runs before the latch, so every call locks Yi even after
  /// the first. The first call sets index 7, tightens the camera to 12 on a point above Yi's head,
  /// resets the masses, and schedules verse 1 framing at 14 s and the credits at 73 s.
  /// </summary>
  private void ToOrangeGreySkiesChurchReprise()
  {
    Debug.Log("ToOrangeGreySkiesChurchReprise");
    FabricEventSetSwitch("Song6", "silencio_1s");
    FabricEventSetSwitch("Song7", "orange_grey_skies_church_reprise", "orange_grey_skies_church_reprise");

    DisableYiControls();
    if (hasSong7Occurred)
    {
      return;
    }

    // Written only when it differs, so the resume path from Start leaves the stored value as it
    // is.
    if (GameManagerBehaviour.GetIntForKey("curSongIdx") != (int)Songs.kOrangeGreySkiesChurchReprise)
    {
      GameManagerBehaviour.SetIntForKey("curSongIdx", (int)Songs.kOrangeGreySkiesChurchReprise);
    }
    musicEmitter.SetParameter("toOrangeGreySkiesChurchReprise", 1f);
    isPlayingPrelude = false;
    GameObject.Find("Mountain Ramps").transform.localScale = new Vector3(0f, 0f, 0f);
    cameraRig.GetComponent<ProtectCameraFromWallClip>().closestDistance = 12;
    cameraRig.GetComponent<FreeLookCam>().SetTarget(GameObject.Find("Yi Focus Above Head").transform);
    Invoke("ToSong7Verse1", 14f);

    // turn off song 6 stuff
    LipSync qlsync = GameObject.Find("Lip Sync - Qing").GetComponent<LipSync>();
    LipSync wlsync = GameObject.Find("Lip Sync - Wen").GetComponent<LipSync>();
    LipSync zlsync = GameObject.Find("Lip Sync - Zhi").GetComponent<LipSync>();
    qlsync.loop = false;
    wlsync.loop = false;
    zlsync.loop = false;
    // Restores villager masses to 100 and sets Yi's to 1 for the vessel ride.
    villagerWen.GetComponent<Rigidbody>().mass = 100f;
    villagerQing.GetComponent<Rigidbody>().mass = 100f;
    villagerZhi.GetComponent<Rigidbody>().mass = 100f;
    yi.GetComponent<Rigidbody>().mass = 1f;
    GameObject.Find("Mountain Half Barriers").transform.localScale = new Vector3(0f, 0f, 0f);
    GameObject.Find("Mountain Barriers").transform.localScale = new Vector3(0f, 0f, 0f);
    MoveEveryoneForSong7();

    hasSong7Occurred = true;
    Debug.Log("hoop");

    Invoke("ToEndCredits", 73f); // 3:03 - good for pure transition
  }

  /// <summary>
  /// Builds one trigger object per lip-sync clip, only for the saved song and the songs after it.
  /// Each trigger gets a timeline time, the LipSync to drive and a Fabric component name.
  /// </summary>
  private void InstantiateLipSyncClipTriggers()
  {
    int curSongIdx = GameManagerBehaviour.GetIntForKey("curSongIdx", 0);

    LipSync yiLipSync = GameObject.Find("Lip Sync - Yi").GetComponent<LipSync>();
    LipSync qingLipSync = GameObject.Find("Lip Sync - Qing").GetComponent<LipSync>();
    LipSync wenLipSync = GameObject.Find("Lip Sync - Wen").GetComponent<LipSync>();
    LipSync zhiLipSync = GameObject.Find("Lip Sync - Zhi").GetComponent<LipSync>();
    LipSync godJinLipSync = GameObject.Find("Lip Sync - God Jin").GetComponent<LipSync>();
    LipSync godMuLipSync = GameObject.Find("Lip Sync - God Mu").GetComponent<LipSync>();
    LipSync godShuiLipSync = GameObject.Find("Lip Sync - God Shui").GetComponent<LipSync>();

    // The blocks use <=, so starting at index 3 skips the Raindrops and Orange Grey Skies blocks
    // and builds everything from Poster Child on.
    if (curSongIdx <= (int)Songs.kRaindrops)
    {
      InstantiateLipSyncClipTrigger("raindrops verse 1 - edited vox - yi", 7011, yiLipSync, "raindrops verse 1");
      InstantiateLipSyncClipTrigger("raindrops chorus 1 - yi", 69000, yiLipSync, "raindrops chorus 1");
      InstantiateLipSyncClipTrigger("raindrops chorus 1 - yi", 129000, yiLipSync, "raindrops chorus 2");
      InstantiateLipSyncClipTrigger("raindrops verse 3 - yi", 197000, yiLipSync, "raindrops verse 3");
    }
    if (curSongIdx <= (int)Songs.kOrangeGreySkies)
    {
      InstantiateLipSyncClipTrigger("orange_grey_skies verse 1 - qing", 318875, qingLipSync, "orange_grey_skies verse 1");
      // One clip name can drive several LipSync components, so this block creates several objects
      // that share a name.
      InstantiateLipSyncClipTrigger("orange_grey_skies verse 2 - wen and zhi", 353160, qingLipSync, "orange_grey_skies verse 2 chorus 1");
      InstantiateLipSyncClipTrigger("orange_grey_skies verse 2 - wen and zhi", 353160, wenLipSync, "orange_grey_skies verse 2 chorus 1");
      InstantiateLipSyncClipTrigger("orange_grey_skies verse 2 - wen and zhi", 353160, zhiLipSync, "orange_grey_skies verse 2 chorus 1");
      InstantiateLipSyncClipTrigger("orange_grey_skies verse 2 chorus 1 - yi", 353160, yiLipSync, "orange_grey_skies verse 2 chorus 1");
      InstantiateLipSyncClipTrigger("orange_grey_skies chorus 2 - villagers", 420660, qingLipSync, "orange_grey_skies chorus 2 outro new");
      InstantiateLipSyncClipTrigger("orange_grey_skies chorus 2 - villagers", 420660, wenLipSync, "orange_grey_skies chorus 2 outro new");
      InstantiateLipSyncClipTrigger("orange_grey_skies chorus 2 - villagers", 420660, zhiLipSync, "orange_grey_skies chorus 2 outro new");
    }
    if (curSongIdx <= (int)Songs.kPosterChild)
    {
      InstantiateLipSyncClipTrigger("poster_child_redux verse 1 - god jin", 635388, godJinLipSync, "poster_child_redux verse 1");
      InstantiateLipSyncClipTrigger("poster_child_redux verse 2 chorus 1 - gods jin and mu", 658090, godJinLipSync, "poster_child_redux verse 2 chorus 1");
      InstantiateLipSyncClipTrigger("poster_child_redux verse 2 chorus 1 - gods jin and mu", 658090, godMuLipSync, "poster_child_redux verse 2 chorus 1");
      InstantiateLipSyncClipTrigger("poster_child_redux verse 3 chorus 2 - gods", 703496, godJinLipSync, "poster_child_redux verse 3 chorus 2");
      InstantiateLipSyncClipTrigger("poster_child_redux verse 3 chorus 2 - gods", 703496, godMuLipSync, "poster_child_redux verse 3 chorus 2");
      InstantiateLipSyncClipTrigger("poster_child_redux verse 3 chorus 2 - god shui", 703496, godShuiLipSync, "poster_child_redux verse 3 chorus 2");
      InstantiateLipSyncClipTrigger("poster_child_redux verse 3 chorus 2 - yi", 703496, yiLipSync, "poster_child_redux verse 3 chorus 2");
      InstantiateLipSyncClipTrigger("poster_child_redux outro - god mu", 754577, godMuLipSync, "poster_child_redux outro");
    }
    if (curSongIdx <= (int)Songs.kPosterChildInterlude)
    {
      InstantiateLipSyncClipTrigger("interlude - yi", 1031063, yiLipSync, "interlude");
    }
    if (curSongIdx <= (int)Songs.kVirgilsChant)
    {
      InstantiateLipSyncClipTrigger("virgils_chant - villagers", 1396387, qingLipSync, "virgils_chant chorus 2 outro");
      InstantiateLipSyncClipTrigger("virgils_chant - villagers", 1396387, wenLipSync, "virgils_chant intro abcd");
      InstantiateLipSyncClipTrigger("virgils_chant - villagers", 1396387, zhiLipSync, "virgils_chant intro abcd");
      InstantiateLipSyncClipTrigger("virgils_chant verse 1 - yi", 1433887, yiLipSync, "virgils_chant verse 1");
      InstantiateLipSyncClipTrigger("virgils_chant verse 2 chorus 1 - yi", 1478887, yiLipSync, "virgils_chant verse 2 chorus 1");
      InstantiateLipSyncClipTrigger("virgils_chant chorus 2 - yi", 1538887, yiLipSync, "virgils_chant chorus 2 outro");
      InstantiateLipSyncClipTrigger("virgils_chant chorus 2 - yi", 1553887, yiLipSync, "virgils_chant chorus 2 outro");
    }
    if (curSongIdx <= (int)Songs.kANewHomeInterlude)
    {
      InstantiateLipSyncClipTrigger("a_new_home a - villagers", 1996387, qingLipSync, "virgils_chant bridge 1a");
      InstantiateLipSyncClipTrigger("a_new_home a - villagers", 1996387, wenLipSync, "a_new_home a1234");
      InstantiateLipSyncClipTrigger("a_new_home a - villagers", 1996387, zhiLipSync, "a_new_home a1234");
    }
    if (curSongIdx <= (int)Songs.kOrangeGreySkiesChurchReprise)
    {
      InstantiateLipSyncClipTrigger("orange_grey_skies_church_reprise - yi", 2359466, yiLipSync, "orange_grey_skies_church_reprise");
    }
  }

  /// <summary>
  /// Loads the clip asset from Resources at "LipSyncClips/" plus the trigger name. A missing asset,
  /// or one of another type, leaves clipData null because of the "as" cast.
  /// </summary>
  private void InstantiateLipSyncClipTrigger(string triggerName, int triggerTime, LipSync lipSync, string fabricAudioComponentName = "")
  {
    string lipSyncClipDir = "LipSyncClips/";
    string clipDataName = lipSyncClipDir + triggerName;
    LipSyncData clipData = Resources.Load(clipDataName, typeof(LipSyncData)) as LipSyncData;

    GameObject gameObj = new GameObject(triggerName);
    gameObj.transform.parent = lipSyncClipsParent.transform;
    LipSyncClipTrigger lscTrigger = gameObj.AddComponent<LipSyncClipTrigger>();
    lscTrigger.triggerName = triggerName;
    lscTrigger.triggerTime = triggerTime;
    lscTrigger.lipSync = lipSync;
    lscTrigger.clipData = clipData;
    lscTrigger.musicEmitter = musicEmitter;
    lscTrigger.songEventScheduler = this;
    lscTrigger.fabricAudioComponentName = fabricAudioComponentName;
  }

  /// <summary>
  /// Builds the subtitle trigger objects the same way, with &lt;= song blocks. Each line has three
  /// speaker strings and three content strings, a start and end in milliseconds on the emitter
  /// timeline, and optional Fabric times in seconds.
  /// </summary>
  private void InstantiateSubtitleTriggers()
  {
    int curSongIdx = GameManagerBehaviour.GetIntForKey("curSongIdx", 0);

    int triggerTime = 0;
    int endTime = 0;

    if (curSongIdx <= (int)Songs.kRaindrops)
    {
      int scoffset = 0;
      float locOffset = 7.083f;

      scoffset = 0;
      InstantiateSubtitleTrigger(10, new string[] { "YI", "羿", "羿" }, new string[] { "Where do we begin, do we begin?", "该如何是好？", "該如何是好？" }, 8083 + scoffset, 15564 + scoffset, "raindrops verse 1", 8.083f - locOffset, 15.564f - locOffset);

      scoffset = 0;
      InstantiateSubtitleTrigger(11, new string[] { "YI", "羿", "羿" }, new string[] { "I hope we're trying to save each other", "但愿我们都是为了拯救自己家园", "但願我們都是為了拯救自己家園" }, 11370 + scoffset, 15564 + scoffset, "raindrops verse 1", 11.37f - locOffset, 15.564f - locOffset);

      scoffset = 0;
      InstantiateSubtitleTrigger(12, new string[] { "YI", "羿", "羿" }, new string[] { "The gods have ordered me to shoot down the moons", "众神指引我把月亮射下", "眾神指引我把月亮射下" }, 21872 + scoffset, 33395 + scoffset, "raindrops verse 1", 21.872f - locOffset, 33.395f - locOffset);

      scoffset = 0;
      InstantiateSubtitleTrigger(13, new string[] { "YI", "羿", "羿" }, new string[] { "For reasons that they can't quite cover", "只能使命必达了", "只能使命必達了" }, 25358 + scoffset, 33395 + scoffset, "raindrops verse 1", 25.358f - locOffset, 33.395f - locOffset);

      scoffset = 0;
      // Chorus lines share a start of 70000 and an end of 102000. Their Fabric end is (102000 −
      // 70000) / 1000 = 32 s, and each Fabric start is the line's offset from 70000 in seconds.
      triggerTime = 70000;
      endTime = 102000;
      InstantiateSubtitleTrigger(14, new string[] { "YI, GODS", "羿，众神", "羿，眾神" }, new string[] { "Fire away", "发射", "發射" }, triggerTime + scoffset, endTime + scoffset, "raindrops chorus 1", 0f, (endTime - triggerTime) / 1000f);

      scoffset = 0;
      InstantiateSubtitleTrigger(15, new string[] { "YI, GODS", "羿，众神", "羿，眾神" }, new string[] { "Can't give into love", "不可心软", "不可心軟" }, 77000 + scoffset, 102000 + scoffset, "raindrops chorus 1", 7f, (endTime - triggerTime) / 1000f);

      scoffset = 0;
      InstantiateSubtitleTrigger(16, new string[] { "YI, GODS", "羿，众神", "羿，眾神" }, new string[] { "Into love", "心软", "心軟" }, 82000 + scoffset, 102000 + scoffset, "raindrops chorus 1", 12f, (endTime - triggerTime) / 1000f);

      scoffset = 0;
      InstantiateSubtitleTrigger(17, new string[] { "YI, GODS", "羿，众神", "羿，眾神" }, new string[] { "Fire away", "发射", "發射" }, 86000 + scoffset, 102000 + scoffset, "raindrops chorus 1", 16f, (endTime - triggerTime) / 1000f);

      scoffset = 0;
      InstantiateSubtitleTrigger(18, new string[] { "YI, GODS", "羿，众神", "羿，眾神" }, new string[] { "Can't give into love", "不可心软", "不可心軟" }, 93000 + scoffset, 102000 + scoffset, "raindrops chorus 1", 23f, (endTime - triggerTime) / 1000f);

      scoffset = 0;
      InstantiateSubtitleTrigger(19, new string[] { "YI, GODS", "羿，众神", "羿，眾神" }, new string[] { "Into love", "心软", "心軟" }, 98000 + scoffset, 102000 + scoffset, "raindrops chorus 1", 28f, (endTime - triggerTime) / 1000f);

      scoffset = 0;
      triggerTime = 102000;
      // From here, verse lines use literal offsets from triggerTime, and endTime is no longer
      // read. The Fabric times repeat those offsets in seconds.
      InstantiateSubtitleTrigger(20, new string[] { "YI", "羿", "羿" }, new string[] { "Should I put this to an end, to an end?", "我该终结这一切吗？", "我該終結這一切嗎？" }, triggerTime + 500 + scoffset, triggerTime + 9000 + scoffset, "raindrops verse 2", 0.5f, (float)(9000) / 1000f);

      scoffset = 0;
      InstantiateSubtitleTrigger(21, new string[] { "YI", "羿", "羿" }, new string[] { "I don't know if the earth will recover", "不确定家园会不会得救", "不確定家園會不會得救" }, triggerTime + 4000 + scoffset, triggerTime + 9000 + scoffset, "raindrops verse 2", 4f, 9f);

      scoffset = 0;
      InstantiateSubtitleTrigger(22, new string[] { "YI", "羿", "羿" }, new string[] { "No longer can we mend what we begin", "但现在已经无路可退了", "但現在已經無路可退了" }, triggerTime + 14500 + scoffset, triggerTime + 27000 + scoffset, "raindrops verse 2", 14.5f, 27f);

      scoffset = 0;
      InstantiateSubtitleTrigger(23, new string[] { "YI", "羿", "羿" }, new string[] { "I don't think that the earth will recover", "世界或许已无法复原了", "世界或許已無法復原了" }, triggerTime + 18250 + scoffset, triggerTime + 27000 + scoffset, "raindrops verse 2", 18.25f, 27f);

      scoffset = 0;
      triggerTime = 130000;
      endTime = 162000;
      InstantiateSubtitleTrigger(24, new string[] { "YI, GODS", "羿，众神", "羿，眾神" }, new string[] { "Fire away", "发射", "發射" }, triggerTime + scoffset, endTime + scoffset, "raindrops chorus 2", 0f, (endTime - triggerTime) / 1000f);

      scoffset = 0;
      InstantiateSubtitleTrigger(25, new string[] { "YI, GODS", "羿，众神", "羿，眾神" }, new string[] { "Can't give into love", "不可心软", "不可心軟" }, triggerTime + 7000 + scoffset, triggerTime + 32000 + scoffset, "raindrops chorus 2", 7f, (endTime - triggerTime) / 1000f);

      scoffset = 0;
      InstantiateSubtitleTrigger(26, new string[] { "YI, GODS", "羿，众神", "羿，眾神" }, new string[] { "Into love", "心软", "心軟" }, triggerTime + 12000 + scoffset, triggerTime + 32000 + scoffset, "raindrops chorus 2", 12f, (endTime - triggerTime) / 1000f);

      scoffset = 0;
      InstantiateSubtitleTrigger(27, new string[] { "YI, GODS", "羿，众神", "羿，眾神" }, new string[] { "Fire away", "发射", "發射" }, triggerTime + 16000 + scoffset, triggerTime + 32000 + scoffset, "raindrops chorus 2", 16f, (endTime - triggerTime) / 1000f);

      scoffset = 0;
      InstantiateSubtitleTrigger(28, new string[] { "YI, GODS", "羿，众神", "羿，眾神" }, new string[] { "Can't give into love", "不可心软", "不可心軟" }, triggerTime + 23000 + scoffset, triggerTime + 32000 + scoffset, "raindrops chorus 2", 23f, (endTime - triggerTime) / 1000f);

      scoffset = 0;
      InstantiateSubtitleTrigger(29, new string[] { "YI, GODS", "羿，众神", "羿，眾神" }, new string[] { "Into love", "心软", "心軟" }, triggerTime + 28000 + scoffset, triggerTime + 32000 + scoffset, "raindrops chorus 2", 28f, (endTime - triggerTime) / 1000f);

      scoffset = 0;
      triggerTime = 197000;
      InstantiateSubtitleTrigger(30, new string[] { "YI", "羿", "羿" }, new string[] { "Now we're at the end, we're at the end", "现在就终结这一切吧", "現在就終結這一切吧" }, triggerTime + 1000 + scoffset, triggerTime + 14000 + scoffset, "raindrops verse 3", 1f, 14f);

      scoffset = 0;
      InstantiateSubtitleTrigger(31, new string[] { "YI", "羿", "羿" }, new string[] { "All the moons are gone but I wonder...", "月光已熄，但...", "月光已熄，但..." }, triggerTime + 4400 + scoffset, triggerTime + 14000 + scoffset, "raindrops verse 3", 4f, 14f);
    }

    if (curSongIdx <= (int)Songs.kOrangeGreySkies)
    {
      int scoffset = 0;

      scoffset = 0;
      triggerTime = 318875;
      InstantiateSubtitleTrigger(44, new string[] { "VILLAGER QING", "秦老乡", "秦老鄉" }, new string[] { "Cold night, orange grey skies", "寒冷的夜晚，乌云密布", "寒冷的夜晚，烏雲密佈" }, triggerTime + 500 + scoffset, triggerTime + 19000 + scoffset, "orange_grey_skies verse 1", 0.5f, (float)(19000) / 1000f);

      scoffset = 0;
      InstantiateSubtitleTrigger(45, new string[] { "VILLAGER QING", "秦老乡", "秦老鄉" }, new string[] { "I can feel it all, I can feel it all", "感受到了，感受到了", "感受到了，感受到了" }, triggerTime + 4750 + scoffset, triggerTime + 19000 + scoffset, "orange_grey_skies verse 1", 4.75f, 19f);

      scoffset = 0;
      InstantiateSubtitleTrigger(46, new string[] { "VILLAGER QING", "秦老乡", "秦老鄉" }, new string[] { "Don't act like it's a surprise", "别装做不知道", "別裝做不知道" }, triggerTime + 9250 + scoffset, triggerTime + 19000 + scoffset, "orange_grey_skies verse 1", 9.25f, 19f);

      scoffset = 0;
      InstantiateSubtitleTrigger(47, new string[] { "VILLAGER QING", "秦老乡", "秦老鄉" }, new string[] { "Yeah you did this all, yeah you did this all", "这一切都是妳的所作所为", "這一切都是妳的所作所為" }, triggerTime + 13750 + scoffset, triggerTime + 19000 + scoffset, "orange_grey_skies verse 1", 13.75f, 19f);

      scoffset = 0;
      triggerTime = 353160;
      InstantiateSubtitleTrigger(48, new string[] { "VILLAGER WEN, VILLAGER ZHI", "温老乡，植老乡", "溫老鄉，植老鄉" }, new string[] { "Winds burn meteors cry", "真的要世界末日了", "真的要世界末日了" }, triggerTime + 500 + scoffset, triggerTime + 50000 + scoffset, "orange_grey_skies verse 2 chorus 1", 0.5f, (float)(50000) / 1000f);

      scoffset = 0;
      InstantiateSubtitleTrigger(49, new string[] { "VILLAGER WEN, VILLAGER ZHI", "温老乡，植老乡", "溫老鄉，植老鄉" }, new string[] { "I can hear it all, I can hear it all", "感受到了，感受到了", "感受到了，感受到了" }, triggerTime + 4750 + scoffset, triggerTime + 50000 + scoffset, "orange_grey_skies verse 2 chorus 1", 4.75f, (float)(50000) / 1000f);

      scoffset = 0;
      InstantiateSubtitleTrigger(50, new string[] { "VILLAGER WEN, VILLAGER ZHI", "温老乡，植老乡", "溫老鄉，植老鄉" }, new string[] { "Bring back the moons and make this right", "快把月亮还给我们，救救大家吧", "快把月亮還給我們，救救大家吧" }, triggerTime + 9250 + scoffset, triggerTime + 50000 + scoffset, "orange_grey_skies verse 2 chorus 1", 9.25f, (float)(50000) / 1000f);

      scoffset = 0;
      InstantiateSubtitleTrigger(51, new string[] { "YI", "羿", "羿" }, new string[] { "I can fix it all, I can fix it all", "让我来弥补大家", "讓我來彌補大家" }, triggerTime + 13750 + scoffset, triggerTime + 50000 + scoffset, "orange_grey_skies verse 2 chorus 1", 13.75f, (float)(50000) / 1000f);

      scoffset = 0;
      InstantiateSubtitleTrigger(52, new string[] { "YI", "羿", "羿" }, new string[] { "Just drink up it's all in my hands", "别担心，一切在我的掌握中", "別擔心，一切在我的掌握中" }, triggerTime + 17500 + scoffset, triggerTime + 50000 + scoffset, "orange_grey_skies verse 2 chorus 1", 17.5f, (float)(50000) / 1000f);

      scoffset = 0;
      InstantiateSubtitleTrigger(53, new string[] { "YI", "羿", "羿" }, new string[] { "And I'll find a way, and I'll find a way", "我会想出办法的", "我會想出辦法的" }, triggerTime + 21000 + scoffset, triggerTime + 50000 + scoffset, "orange_grey_skies verse 2 chorus 1", 21f, (float)(50000) / 1000f);

      scoffset = 0;
      InstantiateSubtitleTrigger(54, new string[] { "YI", "羿", "羿" }, new string[] { "I'll talk to the gods in the high lands", "我会去高原和众神沟通", "我會去高原和眾神溝通" }, triggerTime + 23500 + scoffset, triggerTime + 50000 + scoffset, "orange_grey_skies verse 2 chorus 1", 23.5f, (float)(50000) / 1000f);

      scoffset = 0;
      InstantiateSubtitleTrigger(55, new string[] { "YI", "羿", "羿" }, new string[] { "Get them all to save everyone today", "求众神恢复我们的家园", "求眾神恢復我們的家園" }, triggerTime + 27000 + scoffset, triggerTime + 50000 + scoffset, "orange_grey_skies verse 2 chorus 1", 27f, (float)(50000) / 1000f);

      scoffset = 0;
      InstantiateSubtitleTrigger(56, new string[] { "YI", "羿", "羿" }, new string[] { "Once they restore our home", "待众神协助", "待眾神協助" }, triggerTime + 29750 + scoffset, triggerTime + 50000 + scoffset, "orange_grey_skies verse 2 chorus 1", 29.75f, (float)(50000) / 1000f);

      scoffset = 0;
      InstantiateSubtitleTrigger(57, new string[] { "YI", "羿", "羿" }, new string[] { "We'll finally rest our bones", "大家就能安心了", "大家就能安心了" }, triggerTime + 36000 + scoffset, triggerTime + 50000 + scoffset, "orange_grey_skies verse 2 chorus 1", 36f, (float)(50000) / 1000f);

      scoffset = 0;
      InstantiateSubtitleTrigger(58, new string[] { "ALL VILLAGERS", "村民们", "村民們" }, new string[] { "Cold night, orange grey skies", "寒冷的夜晚，乌云密布", "寒冷的夜晚，烏雲密佈" }, triggerTime + 42500 + scoffset, triggerTime + 50000 + scoffset, "orange_grey_skies verse 2 chorus 1", 42.5f, (float)(50000) / 1000f);

      scoffset = 0;
      triggerTime = 420660;
      InstantiateSubtitleTrigger(59, new string[] { "ALL VILLAGERS", "村民们", "村民們" }, new string[] { "Just drink up it's in the right hands", "别担心，一切都掌握在羿手中", "別擔心，一切都掌握在羿手中" }, triggerTime + 2500 + scoffset, triggerTime + 27000 + scoffset, "orange_grey_skies chorus 2 outro new", 2.5f, (float)(27000) / 1000f);

      scoffset = 0;
      InstantiateSubtitleTrigger(60, new string[] { "ALL VILLAGERS", "村民们", "村民們" }, new string[] { "She can find a way, she can find a way", "羿会想出办法救我们的", "羿會想出辦法救我們的" }, triggerTime + 5750 + scoffset, triggerTime + 27000 + scoffset, "orange_grey_skies chorus 2 outro new", 5.75f, (float)(27000) / 1000f);

      scoffset = 0;
      InstantiateSubtitleTrigger(61, new string[] { "ALL VILLAGERS", "村民们", "村民們" }, new string[] { "She'll talk to the gods in the high lands", "她会去高原和众神沟通", "她會去高原和眾神溝通" }, triggerTime + 8500 + scoffset, triggerTime + 27000 + scoffset, "orange_grey_skies chorus 2 outro new", 8.5f, (float)(27000) / 1000f);

      scoffset = 0;
      InstantiateSubtitleTrigger(62, new string[] { "ALL VILLAGERS", "村民们", "村民們" }, new string[] { "Get them all to save everyone today", "让众神恢复我们的家园", "讓眾神恢復我們的家園" }, triggerTime + 12000 + scoffset, triggerTime + 27000 + scoffset, "orange_grey_skies chorus 2 outro new", 12f, (float)(27000) / 1000f);

      scoffset = 0;
      InstantiateSubtitleTrigger(63, new string[] { "ALL VILLAGERS", "村民们", "村民們" }, new string[] { "Once they restore our home", "待众神协助", "待眾神協助" }, triggerTime + 14500 + scoffset, triggerTime + 27000 + scoffset, "orange_grey_skies chorus 2 outro new", 14.5f, (float)(27000) / 1000f);

      scoffset = 0;
      InstantiateSubtitleTrigger(64, new string[] { "ALL VILLAGERS", "村民们", "村民們" }, new string[] { "We'll finally rest our bones", "我们就能安心了", "我們就能安心了" }, triggerTime + 20500 + scoffset, triggerTime + 27000 + scoffset, "orange_grey_skies chorus 2 outro new", 20.5f, (float)(27000) / 1000f);
    }

    if (curSongIdx <= (int)Songs.kPosterChild)
    {
      int scoffset = 0;

      scoffset = 0;
      triggerTime = 635388;
      InstantiateSubtitleTrigger(76, new string[] { "GOD SHUI", "水神", "水神" }, new string[] { "Look at you, aren't you someone's child?", "孩子，看看妳", "孩子，看看妳" }, triggerTime + 1000 + scoffset, triggerTime + 14000 + scoffset, "poster_child_redux verse 1", 1f, 14f);

      scoffset = 0;
      InstantiateSubtitleTrigger(77, new string[] { "GOD SHUI", "水神", "水神" }, new string[] { "First place, top chair, respect", "妳可真是不得了呀", "妳可真是不得了呀" }, triggerTime + 4250 + scoffset, triggerTime + 14000 + scoffset, "poster_child_redux verse 1", 4.25f, 14f);

      scoffset = 0;
      InstantiateSubtitleTrigger(78, new string[] { "GOD SHUI", "水神", "水神" }, new string[] { "Let them all go and find you, they'll all go and find you", "我看全村都以妳为傲吧", "我看全村都以妳為傲吧" }, triggerTime + 7500 + scoffset, triggerTime + 14000 + scoffset, "poster_child_redux verse 1", 7.5f, 14f);

      scoffset = 0;
      InstantiateSubtitleTrigger(79, new string[] { "YI", "羿", "羿" }, new string[] { "I was wondering if you--", "想请求..", "想請求.." }, triggerTime + 11500 + scoffset, triggerTime + 14000 + scoffset, "poster_child_redux verse 1", 11.5f, 14f);

      scoffset = 0;
      triggerTime = 658090;
      InstantiateSubtitleTrigger(80, new string[] { "GOD MU", "木神", "木神" }, new string[] { "Now you're here, what a wild wild world", "妳终于来了，看来世界大乱了", "妳終於來了，看來世界大亂了" }, triggerTime + 1000 + scoffset, triggerTime + 26000 + scoffset, "poster_child_redux verse 2 chorus 1", 1f, 26f);

      scoffset = 0;
      // This and the other short "Please" lines leave out the Fabric arguments, so they get the
      // defaults: an empty name and times of 0.
      InstantiateSubtitleTrigger(81, new string[] { "YI", "羿", "羿" }, new string[] { "Please--", "拜托..", "拜託.." }, triggerTime + 3750 + scoffset, triggerTime + 26000 + scoffset);

      scoffset = 0;
      InstantiateSubtitleTrigger(82, new string[] { "GOD MU", "木神", "木神" }, new string[] { "We've got life, got tears, got death", "该发生的总是会发生", "該發生的總是會發生" }, triggerTime + 4250 + scoffset, triggerTime + 26000 + scoffset, "poster_child_redux verse 2 chorus 1", 4.25f, 26f);

      scoffset = 0;
      InstantiateSubtitleTrigger(83, new string[] { "YI", "羿", "羿" }, new string[] { "Please--", "拜托..", "拜託.." }, triggerTime + 7000 + scoffset, triggerTime + 26000 + scoffset);

      scoffset = 0;
      InstantiateSubtitleTrigger(84, new string[] { "GOD MU", "木神", "木神" }, new string[] { "Don't look far behind you, you'll let it all blind you", "别把自己锁在过去，这样只会锁住自己的眼界", "別把自己鎖在過去，這樣只會鎖住自己的眼界" }, triggerTime + 7500 + scoffset, triggerTime + 26000 + scoffset, "poster_child_redux verse 2 chorus 1", 7.5f, 26f);

      scoffset = 0;
      InstantiateSubtitleTrigger(85, new string[] { "YI", "羿", "羿" }, new string[] { "Please can you--", "求求您..", "求求您.." }, triggerTime + 11500 + scoffset, triggerTime + 26000 + scoffset);

      scoffset = 0;
      InstantiateSubtitleTrigger(86, new string[] { "GOD MU, GOD SHUI", "木神，水神", "木神，水神" }, new string[] { "And you say that you want the moons back", "妳是想让我们把月亮复原吧", "妳是想讓我們把月亮復原吧" }, triggerTime + 12500 + scoffset, triggerTime + 26000 + scoffset, "poster_child_redux verse 2 chorus 1", 12.5f, 26f);

      scoffset = 0;
      InstantiateSubtitleTrigger(87, new string[] { "GOD MU, GOD SHUI", "木神，水神", "木神，水神" }, new string[] { "Well it's nothing we haven't heard before", "各式各样的祈求我们都听过呀", "各式各樣的祈求我們都聽過呀" }, triggerTime + 15500 + scoffset, triggerTime + 26000 + scoffset, "poster_child_redux verse 2 chorus 1", 15.5f, 26f);

      scoffset = 0;
      InstantiateSubtitleTrigger(88, new string[] { "GOD MU, GOD SHUI", "木神，水神", "木神，水神" }, new string[] { "The world is going down, is that a fact?", "妳的家园不会因此而得救，妳懂吗？", "妳的家園不會因此而得救，妳懂嗎？" }, triggerTime + 19000 + scoffset, triggerTime + 26000 + scoffset, "poster_child_redux verse 2 chorus 1", 19f, 26f);

      scoffset = 0;
      InstantiateSubtitleTrigger(89, new string[] { "GOD MU, GOD SHUI", "木神，水神", "木神，水神" }, new string[] { "It'll be a couple hundred years or more", "月亮复原至少需要数百年的时间", "月亮復原至少需要數百年的時間" }, triggerTime + 21500 + scoffset, triggerTime + 26000 + scoffset, "poster_child_redux verse 2 chorus 1", 21.5f, 26f);


      scoffset = 0;
      triggerTime = 703496;
      InstantiateSubtitleTrigger(90, new string[] { "YI / GOD HUO", "羿／火神", "羿／火神" }, new string[] { "Please won't / Look at you aren't you the", "求求众神／妳不就是", "求求眾神／妳不就是" }, triggerTime + 750 + scoffset, triggerTime + 40000 + scoffset, "poster_child_redux verse 3 chorus 2", 0.75f, 40f);

      scoffset = 0;
      InstantiateSubtitleTrigger(91, new string[] { "YI / GOD HUO", "羿／火神", "羿／火神" }, new string[] { "You help / Poster child?", "帮忙／那位救世主吗？", "幫忙／那位救世主嗎？" }, triggerTime + 2000 + scoffset, triggerTime + 40000 + scoffset, "poster_child_redux verse 3 chorus 2", 2f, 40f);

      scoffset = 0;
      InstantiateSubtitleTrigger(92, new string[] { "YI / GOD HUO", "羿／火神", "羿／火神" }, new string[] { "Restore the / Faded out, cashed in", "复原／灭了自己家园", "復原／滅了自己家園" }, triggerTime + 4000 + scoffset, triggerTime + 40000 + scoffset, "poster_child_redux verse 3 chorus 2", 4f, 40f);

      scoffset = 0;
      InstantiateSubtitleTrigger(93, new string[] { "YI / GOD HUO", "羿／火神", "羿／火神" }, new string[] { "Moons and / Reset", "月亮／的孩子", "月亮／的孩子" }, triggerTime + 6500 + scoffset, triggerTime + 40000 + scoffset, "poster_child_redux verse 3 chorus 2", 6.5f, 40f);

      scoffset = 0;
      InstantiateSubtitleTrigger(94, new string[] { "YI / GOD HUO", "羿／火神", "羿／火神" }, new string[] { "Save us / Let your audience hear you", "救救我们／村民们这次", "救救我們／村民們這次" }, triggerTime + 7500 + scoffset, triggerTime + 40000 + scoffset, "poster_child_redux verse 3 chorus 2", 7.5f, 40f);

      scoffset = 0;
      InstantiateSubtitleTrigger(95, new string[] { "YI / GOD HUO", "羿／火神", "羿／火神" }, new string[] { "All? / Can your audience hear you?", "的家园／应该没再为妳欢呼了吧？", "的家園／應該沒再為妳歡呼了吧？" }, triggerTime + 9250 + scoffset, triggerTime + 40000 + scoffset, "poster_child_redux verse 3 chorus 2", 9.25f, 40f);

      scoffset = 0;
      InstantiateSubtitleTrigger(96, new string[] { "YI", "羿", "羿" }, new string[] { "Please won't you help me?", "拜托帮我", "拜託幫我" }, triggerTime + 11500 + scoffset, triggerTime + 40000 + scoffset, "poster_child_redux verse 3 chorus 2", 11.5f, 40f);

      scoffset = 0;
      InstantiateSubtitleTrigger(97, new string[] { "ALL GODS", "众神", "眾神" }, new string[] { "And you say that you want the moons back", "妳认为月亮能复原？", "妳認為月亮能復原？" }, triggerTime + 12500 + scoffset, triggerTime + 40000 + scoffset, "poster_child_redux verse 3 chorus 2", 12.5f, 40f);

      scoffset = 0;
      InstantiateSubtitleTrigger(98, new string[] { "ALL GODS", "众神", "眾神" }, new string[] { "Well it's nothing we haven't heard before", "各式各样的祈求我们都听过", "各式各樣的祈求我們都聽過" }, triggerTime + 15500 + scoffset, triggerTime + 40000 + scoffset, "poster_child_redux verse 3 chorus 2", 15.5f, 40f);

      scoffset = 0;
      InstantiateSubtitleTrigger(99, new string[] { "YI", "羿", "羿" }, new string[] { "Please won't you help me?", "拜托帮我", "拜託幫我" }, triggerTime + 17750 + scoffset, triggerTime + 40000 + scoffset, "poster_child_redux verse 3 chorus 2", 17.75f, 40f);

      scoffset = 0;
      InstantiateSubtitleTrigger(100, new string[] { "ALL GODS", "众神", "眾神" }, new string[] { "The world is going down, is that a fact?", "妳的家园不会因此而得救，妳懂吗？", "妳的家園不會因此而得救，妳懂嗎？" }, triggerTime + 19000 + scoffset, triggerTime + 40000 + scoffset, "poster_child_redux verse 3 chorus 2", 19f, 40f);

      scoffset = 0;
      InstantiateSubtitleTrigger(101, new string[] { "ALL GODS", "众神", "眾神" }, new string[] { "It'll be a couple hundred years or more", "月亮复原至少需要数百年的时间", "月亮復原至少需要數百年的時間" }, triggerTime + 21500 + scoffset, triggerTime + 40000 + scoffset, "poster_child_redux verse 3 chorus 2", 21.5f, 40f);

      scoffset = 0;
      InstantiateSubtitleTrigger(102, new string[] { "YI", "羿", "羿" }, new string[] { "Please won't you help me?", "拜托帮我", "拜託幫我" }, triggerTime + 24500 + scoffset, triggerTime + 40000 + scoffset, "poster_child_redux verse 3 chorus 2", 24.5f, 40f);

      scoffset = 0;
      InstantiateSubtitleTrigger(103, new string[] { "ALL GODS", "众神", "眾神" }, new string[] { "And you say that you want it all back", "妳认为这一切能复原？", "妳認為這一切能復原？" }, triggerTime + 25500 + scoffset, triggerTime + 40000 + scoffset, "poster_child_redux verse 3 chorus 2", 25.5f, 40f);

      scoffset = 0;
      InstantiateSubtitleTrigger(104, new string[] { "ALL GODS", "众神", "眾神" }, new string[] { "Well it's nothing we haven't heard before", "各式各样的祈求我们都听过", "各式各樣的祈求我們都聽過" }, triggerTime + 28500 + scoffset, triggerTime + 40000 + scoffset, "poster_child_redux verse 3 chorus 2", 28.5f, 40f);

      scoffset = 0;
      InstantiateSubtitleTrigger(105, new string[] { "YI", "羿", "羿" }, new string[] { "Please won't you help me?", "拜托帮我", "拜託幫我" }, triggerTime + 30750 + scoffset, triggerTime + 40000 + scoffset, "poster_child_redux verse 3 chorus 2", 30.75f, 40f);

      scoffset = 0;
      InstantiateSubtitleTrigger(106, new string[] { "ALL GODS", "众神", "眾神" }, new string[] { "And the world is burning out to black", "世界的一切就快要毁灭了", "世界的一切就快要毀滅了" }, triggerTime + 31750 + scoffset, triggerTime + 40000 + scoffset, "poster_child_redux verse 3 chorus 2", 31.75f, 40f);

      scoffset = 0;
      InstantiateSubtitleTrigger(107, new string[] { "ALL GODS", "众神", "眾神" }, new string[] { "It'll be a couple hundred years or more", "数百年后再重新开始吧", "數百年後再重新開始吧" }, triggerTime + 34500 + scoffset, triggerTime + 40000 + scoffset, "poster_child_redux verse 3 chorus 2", 34.5f, 40f);


      scoffset = 0;
      triggerTime = 754577;
      InstantiateSubtitleTrigger(108, new string[] { "GOD MU", "木神", "木神" }, new string[] { "So you say that you want a new home...", "这么希望解救大家", "這麼希望解救大家" }, triggerTime + 250 + scoffset, triggerTime + 5000 + scoffset, "poster_child_redux outro", 0.25f, 5f);

      scoffset = 0;
      InstantiateSubtitleTrigger(109, new string[] { "GOD MU", "木神", "木神" }, new string[] { "Have you tried building a vessel of stone?", "有没有想过用石块建造一艘方舟？", "有沒有想過用石塊建造一艘方舟？" }, triggerTime + 6500 + scoffset, triggerTime + 12000 + scoffset, "poster_child_redux outro", 6.5f, 12f);
    }

    if (curSongIdx <= (int)Songs.kPosterChildInterlude)
    {
      int scoffset = 0;

      scoffset = 0;
      triggerTime = 1031063;
      InstantiateSubtitleTrigger(121, new string[] { "YI", "羿", "羿" }, new string[] { "Just drink up you're in the right hands", "别担心，一切在我掌握之中", "別擔心，一切在我掌握之中" }, triggerTime + 250 + scoffset, triggerTime + 31000 + scoffset, "interlude", 0.25f, 31f);

      scoffset = 0;
      InstantiateSubtitleTrigger(122, new string[] { "YI", "羿", "羿" }, new string[] { "There's another way, maybe an escape", "我有个计划，或许能让大家脱离困境", "我有個計劃，或許能讓大家脫離困境" }, triggerTime + 4250 + scoffset, triggerTime + 31000 + scoffset, "interlude", 4.25f, 31f);

      scoffset = 0;
      InstantiateSubtitleTrigger(123, new string[] { "YI", "羿", "羿" }, new string[] { "We'll shoot further than the high lands", "我们往比高原更高的目的地探索", "我們往比高原更高的目的地探索" }, triggerTime + 7500 + scoffset, triggerTime + 31000 + scoffset, "interlude", 7.5f, 31f);

      scoffset = 0;
      InstantiateSubtitleTrigger(124, new string[] { "YI", "羿", "羿" }, new string[] { "In another day, just another day", "只需一天的时间", "只需一天的時間" }, triggerTime + 12000 + scoffset, triggerTime + 31000 + scoffset, "interlude", 12f, 31f);

      scoffset = 0;
      InstantiateSubtitleTrigger(125, new string[] { "YI", "羿", "羿" }, new string[] { "Craft our vessel of stone", "建造一艘大方舟", "建造一艘大方舟" }, triggerTime + 15250 + scoffset, triggerTime + 31000 + scoffset, "interlude", 15.25f, 31f);

      scoffset = 0;
      InstantiateSubtitleTrigger(126, new string[] { "YI", "羿", "羿" }, new string[] { "We'll be on a new home", "就能让它引领我们迈向新家园", "就能讓它引領我們邁向新家園" }, triggerTime + 23000 + scoffset, triggerTime + 31000 + scoffset, "interlude", 23f, 31f);
    }

    if (curSongIdx <= (int)Songs.kVirgilsChant)
    {
      int scoffset = 0;

      scoffset = 0;
      triggerTime = 1396387;
      InstantiateSubtitleTrigger(140, new string[] { "ALL VILLAGERS", "村民们", "村民們" }, new string[] { "(Chanting)", "（歌颂）", "（歌頌）" }, triggerTime + 250 + scoffset, triggerTime + 5000 + scoffset, "virgils_chant intro abcd", 0.25f, 5f);

      scoffset = 0;
      triggerTime = 1433887;
      InstantiateSubtitleTrigger(141, new string[] { "YI", "羿", "羿" }, new string[] { "I want to give you my hand", "让我来守护各位", "讓我來守護各位" }, triggerTime + 1000 + scoffset, triggerTime + 15000 + scoffset, "virgils_chant verse 1", 1f, 15f);

      scoffset = 0;
      InstantiateSubtitleTrigger(142, new string[] { "YI", "羿", "羿" }, new string[] { "Across the white winter sands", "无论旅途有多遥远", "無論旅途有多遙遠" }, triggerTime + 5000 + scoffset, triggerTime + 15000 + scoffset, "virgils_chant verse 1", 5f, 15f);

      scoffset = 0;
      InstantiateSubtitleTrigger(143, new string[] { "YI", "羿", "羿" }, new string[] { "Till everything is glorious, everything's glorious", "我们一定会抵达新的家园，一个美丽的家园", "我們一定會抵達新的家園，一個美麗的家園" }, triggerTime + 9000 + scoffset, triggerTime + 15000 + scoffset, "virgils_chant verse 1", 9f, 15f);

      scoffset = 0;
      triggerTime = 1478887;
      InstantiateSubtitleTrigger(144, new string[] { "YI", "羿", "羿" }, new string[] { "I hope the world will still stand", "希望一切顺利", "希望一切順利" }, triggerTime + 1000 + scoffset, triggerTime + 35000 + scoffset, "virgils_chant verse 2 chorus 1", 1f, 35f);

      scoffset = 0;
      InstantiateSubtitleTrigger(145, new string[] { "YI", "羿", "羿" }, new string[] { "As we sail for a new land", "让我们迈向新的家园", "讓我們邁向新的家園" }, triggerTime + 5000 + scoffset, triggerTime + 35000 + scoffset, "virgils_chant verse 2 chorus 1", 5f, 35f);

      scoffset = 0;
      InstantiateSubtitleTrigger(146, new string[] { "YI", "羿", "羿" }, new string[] { "When everything is glorious, it'll all be glorious", "一定会抵达美丽的家园", "一定會抵達美麗的家園" }, triggerTime + 9000 + scoffset, triggerTime + 35000 + scoffset, "virgils_chant verse 2 chorus 1", 9f, 35f);

      scoffset = 0;
      InstantiateSubtitleTrigger(147, new string[] { "YI", "羿", "羿" }, new string[] { "But we're so far away", "路途遥远", "路途遙遠" }, triggerTime + 15000 + scoffset, triggerTime + 35000 + scoffset, "virgils_chant verse 2 chorus 1", 15f, 35f);

      scoffset = 0;
      InstantiateSubtitleTrigger(148, new string[] { "YI", "羿", "羿" }, new string[] { "So far away", "十分遥远", "十分遙遠" }, triggerTime + 19500 + scoffset, triggerTime + 35000 + scoffset, "virgils_chant verse 2 chorus 1", 19.5f, 35f);

      scoffset = 0;
      InstantiateSubtitleTrigger(149, new string[] { "YI", "羿", "羿" }, new string[] { "Can't wait another day", "我们要加快速度", "我們要加快速度" }, triggerTime + 22500 + scoffset, triggerTime + 35000 + scoffset, "virgils_chant verse 2 chorus 1", 22.5f, 35f);

      scoffset = 0;
      InstantiateSubtitleTrigger(150, new string[] { "YI", "羿", "羿" }, new string[] { "Not one more day", "加快速度", "加快速度" }, triggerTime + 26750 + scoffset, triggerTime + 35000 + scoffset, "virgils_chant verse 2 chorus 1", 26.75f, 35f);

      scoffset = 0;
      InstantiateSubtitleTrigger(151, new string[] { "ALL VILLAGERS", "村民们", "村民們" }, new string[] { "(Chanting)", "（歌颂）", "（歌頌）" }, triggerTime + 30000 + scoffset, triggerTime + 35000 + scoffset, "virgils_chant verse 2 chorus 1", 30f, 35f);

      scoffset = 0;
      triggerTime = 1538887;
      InstantiateSubtitleTrigger(152, new string[] { "YI / ALL GODS", "羿／众神", "羿／眾神" }, new string[] { "We're not so far away / Fire", "我们距离目标又更接近了／即刻", "我們距離目標又更接近了／即刻" }, triggerTime + 1000 + scoffset, triggerTime + 35000 + scoffset, "virgils_chant chorus 2 outro", 1f, 35f);

      scoffset = 0;
      InstantiateSubtitleTrigger(153, new string[] { "YI / ALL GODS", "羿／众神", "羿／眾神" }, new string[] { "Not so far away / Away", "更接近了／出发", "更接近了／出發" }, triggerTime + 3000 + scoffset, triggerTime + 35000 + scoffset, "virgils_chant chorus 2 outro", 3f, 35f);

      scoffset = 0;
      InstantiateSubtitleTrigger(154, new string[] { "ALL GODS", "众神", "眾神" }, new string[] { "Can't give", "不能", "不能" }, triggerTime + 6500 + scoffset, triggerTime + 35000 + scoffset, "virgils_chant chorus 2 outro", 6.5f, 35f);

      scoffset = 0;
      InstantiateSubtitleTrigger(155, new string[] { "YI / ALL GODS", "羿／众神", "羿／眾神" }, new string[] { "Won't wait another day / Into love", "无法再拖延一天了／分心", "無法再拖延一天了／分心" }, triggerTime + 7500 + scoffset, triggerTime + 35000 + scoffset, "virgils_chant chorus 2 outro", 7.5f, 35f);

      scoffset = 0;
      InstantiateSubtitleTrigger(156, new string[] { "YI / ALL GODS", "羿／众神", "羿／眾神" }, new string[] { "Not one more day / Into love", "不得久留／分心", "不得久留／分心" }, triggerTime + 11000 + scoffset, triggerTime + 35000 + scoffset, "virgils_chant chorus 2 outro", 11f, 35f);

      scoffset = 0;
      InstantiateSubtitleTrigger(157, new string[] { "YI / ALL GODS", "羿／众神", "羿／眾神" }, new string[] { "We're not so far away / Fire", "我们距离目标又更接近了／即刻", "我們距離目標又更接近了／即刻" }, triggerTime + 15000 + scoffset, triggerTime + 35000 + scoffset, "virgils_chant chorus 2 outro", 15f, 35f);

      scoffset = 0;
      InstantiateSubtitleTrigger(158, new string[] { "YI / ALL GODS", "羿／众神", "羿／眾神" }, new string[] { "Not so far away / Away", "更接近了／出发", "更接近了／出發" }, triggerTime + 18000 + scoffset, triggerTime + 35000 + scoffset, "virgils_chant chorus 2 outro", 18f, 35f);

      scoffset = 0;
      InstantiateSubtitleTrigger(159, new string[] { "ALL GODS", "众神", "眾神" }, new string[] { "Can't give", "不得", "不得" }, triggerTime + 21500 + scoffset, triggerTime + 35000 + scoffset, "virgils_chant chorus 2 outro", 21.5f, 35f);

      scoffset = 0;
      InstantiateSubtitleTrigger(160, new string[] { "YI / ALL GODS", "羿／众神", "羿／眾神" }, new string[] { "Won't wait another day / Into love", "一日内肯定能完成／分心", "一日內肯定能完成／分心" }, triggerTime + 22500 + scoffset, triggerTime + 35000 + scoffset, "virgils_chant chorus 2 outro", 22.5f, 35f);

      scoffset = 0;
      InstantiateSubtitleTrigger(161, new string[] { "YI / ALL GODS", "羿／众神", "羿／眾神" }, new string[] { "Not one more day / Into love", "就快完成了／分心", "就快完成了／分心" }, triggerTime + 26000 + scoffset, triggerTime + 35000 + scoffset, "virgils_chant chorus 2 outro", 26f, 35f);

      scoffset = 0;
      triggerTime = 1568887;
      // The Fabric end works out to (5000 − 0) / 1000 = 5 s, matching the 5000 ms length of the
      // line.
      InstantiateSubtitleTrigger(162, new string[] { "ALL VILLAGERS", "村民们", "村民們" }, new string[] { "(Chanting)", "（歌颂）", "（歌頌）" }, triggerTime + scoffset, triggerTime + 5000 + scoffset, "virgils_chant outro", 0f, (float)(5000 - 0) / 1000f);
    }

    if (curSongIdx <= (int)Songs.kANewHomeInterlude)
    {
      int scoffset = 0;

      scoffset = 0;
      triggerTime = 1996387;
      InstantiateSubtitleTrigger(175, new string[] { "ALL VILLAGERS", "村民们", "村民們" }, new string[] { "A new home", "全新的家园", "全新的家園" }, triggerTime + 4500 + scoffset, triggerTime + 15500 + scoffset, "a_new_home a1234", 4.5f, 15.5f);
    }

    if (curSongIdx <= (int)Songs.kOrangeGreySkiesChurchReprise)
    {
      int scoffset = 0;

      scoffset = 0;
      triggerTime = 2358887;
      InstantiateSubtitleTrigger(183, new string[] { "YI", "羿", "羿" }, new string[] { "Goodbye orange grey skies", "再见，天灰灰的旧家园", "再見，天灰灰的舊家園" }, triggerTime + 13750 + scoffset, triggerTime + 45000 + scoffset, "orange_grey_skies_church_reprise", 13.75f, 45f);

      scoffset = 0;
      InstantiateSubtitleTrigger(184, new string[] { "YI", "羿", "羿" }, new string[] { "Gonna leave it all, gonna leave it all", "没什么好挂念了", "沒什麼好掛念了" }, triggerTime + 20500 + scoffset, triggerTime + 45000 + scoffset, "orange_grey_skies_church_reprise", 20.5f, 45f);

      scoffset = 0;
      InstantiateSubtitleTrigger(185, new string[] { "YI", "羿", "羿" }, new string[] { "Stars and suns and moons before our eyes", "美丽的星星太阳与月亮都在新的家园等着我们", "美麗的星星太陽與月亮都在新的家園等著我們" }, triggerTime + 27500 + scoffset, triggerTime + 45000 + scoffset, "orange_grey_skies_church_reprise", 27.5f, 45f);

      scoffset = 0;
      InstantiateSubtitleTrigger(186, new string[] { "YI", "羿", "羿" }, new string[] { "Gonna see it all, gonna see it all", "希望就在眼前", "希望就在眼前" }, triggerTime + 34500 + scoffset, triggerTime + 45000 + scoffset, "orange_grey_skies_church_reprise", 34.5f, 45f);

      scoffset = 0;
      InstantiateSubtitleTrigger(187, new string[] { "YI", "羿", "羿" }, new string[] { "Gonna see it all", "希望就在眼前", "希望就在眼前" }, triggerTime + 64000 + scoffset, triggerTime + 70000 + scoffset, "orange_grey_skies_church_reprise", 64f, 70f);
    }
  }

  /// <summary>
  /// Builds one subtitle object under the subtitles parent. Every such object gets the same name,
  /// "subtitle", and the lineNum argument is what identifies the line. Both arrays need at least
  /// three entries, in the same language order.
  /// </summary>
  private void InstantiateSubtitleTrigger(int lineNum, string[] subtitleSpeakers, string[] subtitleContents, int triggerTime, int endTime, string fabricAudioComponentName = "", float fabricTriggerTime = 0f, float fabricEndTime = 0f)
  {
    string[] subtitleLines = new string[3];
    // Example: speaker "YI" and content "Fire away" give "YI:" and a new line, then the content
    // between ♫ signs.
    subtitleLines[0] = subtitleSpeakers[0] + ":\n♫ " + subtitleContents[0] + " ♫";
    subtitleLines[1] = subtitleSpeakers[1] + ":\n♫ " + subtitleContents[1] + " ♫";
    subtitleLines[2] = subtitleSpeakers[2] + ":\n♫ " + subtitleContents[2] + " ♫";

    string objName = "subtitle";
    int duration = endTime - triggerTime;
    GameObject gameObj = new GameObject(objName);
    gameObj.transform.parent = subtitlesParent.transform;
    SubtitleTriggerBehaviour subtitleTrigger = gameObj.AddComponent<SubtitleTriggerBehaviour>();
    subtitleTrigger.name = objName;
    subtitleTrigger.lineNum = lineNum;
    subtitleTrigger.triggerTime = triggerTime;
    subtitleTrigger.endTime = endTime;
    subtitleTrigger.subtitleTexts = subtitleLines;
    subtitleTrigger.subtitleDuration = duration;
    subtitleTrigger.musicEmitter = musicEmitter;
    subtitleTrigger.subtitlesGUICanvas = subtitlesGUICanvas;
    subtitleTrigger.subtitlesGUIText = subtitlesGUIText;
    subtitleTrigger.songEventScheduler = this;
    subtitleTrigger.fabricAudioComponentName = fabricAudioComponentName;
    subtitleTrigger.fabricTriggerTime = fabricTriggerTime;
    subtitleTrigger.fabricEndTime = fabricEndTime;
  }

  /// <summary>
  /// Sets only the main camera's bloom. Index 7 outside testing gives 1.5 intensity and 0.25
  /// threshold. An index of 5 or more gives 1.5 and 0.5. Indexes 2 and 4 give 1 and 0.5. Indexes 0,
  /// 1 and 3 give 0.5 and 0.5.
  /// </summary>
  void UpdateBloomSettings(int curSongIdx)
  {
    // Update blooms
    float bloomThreshold = 0.5f, bloomIntensity = 0.5f;
    if (curSongIdx >= (int)Songs.kOrangeGreySkiesChurchReprise && !testingMode)
    {
      bloomIntensity = 1.5f;
      bloomThreshold = 0.25f;
    }
    else if (curSongIdx >= (int)Songs.kVirgilsChant)
    {
      bloomIntensity = 1.5f;
      bloomThreshold = 0.5f;
    }
    else if (curSongIdx >= (int)Songs.kOrangeGreySkies && curSongIdx != (int)Songs.kPosterChild)
    {
      bloomIntensity = 1f;
      bloomThreshold = 0.5f;
    }
    else
    {
      bloomThreshold = 0.5f;
      bloomIntensity = 0.5f;
    }
    mainCamBloom.bloomIntensity = bloomIntensity;
    mainCamBloom.bloomThreshold = bloomThreshold;
  }

  /// <summary>
  /// Called through the static Cutscene events subscribed in Start. These two handlers are the only
  /// writers of isCutscenePlaying here.
  /// </summary>
  void HandleCutsceneStarted(object sender)
  {
    Debug.Log("HandleCutsceneStarted");
    isCutscenePlaying = true;
  }

  void HandleCutsceneStopped(object sender)
  {
    Debug.Log("Stroop");
    isCutscenePlaying = false;
  }

  void OnDestroy()
  {
    Cutscene.OnCutsceneStarted -= HandleCutsceneStarted;
    Cutscene.OnCutsceneStopped -= HandleCutsceneStopped;
  }

  public void DisableYiControls()
  {
    yiUserControl.DisableControls();
  }

  /// <summary>
  /// Also points the free-look camera back at Yi, which undoes a camera target given to a villager
  /// during the A New Home relay.
  /// </summary>
  public void EnableYiControls()
  {
    yiUserControl.EnableControls();
    freeLookCam.SetTarget(yi.transform);
  }

  /// <summary>
  /// Animated pickup. The world bow is hidden, a 0.51 s pickup pose plays, the bridge 2 music is
  /// set, and the cutscene follows at 1 s. The moon counter appears at 14 s, the half barriers drop
  /// and the bow visuals are scaled up.
  /// </summary>
  public void HandleBowPickup()
  {
    if (!hasBowBeenPickedUp)
    {

      // make bow invisible
      Transform bowTransform = bowObject.GetComponent<Transform>();
      bowTransform.localScale = new Vector3(0f, 0f, 0f);

      // pick up bow
      Invoke("PickUpBow", 1.1f);
      // The pickup pose is switched off again 0.51 s later through SetPickUpFalse.
      yiUserControl.SetPickUp(true);
      Invoke("SetPickUpFalse", 0.51f);
      yiUserControl.SetHasWeapon(true);

      musicEmitter.SetParameter("toRaindropsBridge2", 1f); // post-bridge 2 section 1

      Invoke("ShowMoonCounterPanel", 14f);

      // start cutscene
      Invoke("PlayRaindropsBridge2Cutscene", 1f);

      // lower mountain half barriers
      GameObject.Find("Mountain Half Barriers").transform.localScale = new Vector3(0f, 0f, 0f);

      // update bow visuals
      float bowScale = 5;
      float bowStringScale = 500f;
      // The armed bow gets scale 5 and its string 500, unlike the 5 that ArmBow gives the string.
      bowArmed.GetComponent<Transform>().localScale = new Vector3(1f, 1f, 1f) * bowScale;
      bowArmedString.GetComponent<Transform>().localScale = new Vector3(1f, 1f, 1f) * bowStringScale;

      Debug.Log("Bow has been picked up");
    }
  }

  public void ShowMoonCounterPanel()
  {
    StartMenuManagerBehaviour.ShowPanel(moonCounterPanel);
  }

  /// <summary>
  /// Same end state as HandleBowPickup, but with no pose, cutscene, counter panel or barrier
  /// change, and the flag is set at once. Start uses it when resuming after Raindrops.
  /// </summary>
  public void HandleBowPickupSilently()
  {
    if (!hasBowBeenPickedUp)
    {

      // make bow invisible
      Transform bowTransform = bowObject.GetComponent<Transform>();
      bowTransform.localScale = new Vector3(0f, 0f, 0f);

      // pick up bow
      hasBowBeenPickedUp = true;
      yiUserControl.SetHasWeapon(true);

      musicEmitter.SetParameter("toRaindropsBridge2", 1f); // post-bridge 2 section 1

      // update bow visuals
      float bowScale = 5;
      float bowStringScale = 500f;
      bowArmed.GetComponent<Transform>().localScale = new Vector3(1f, 1f, 1f) * bowScale;
      bowArmedString.GetComponent<Transform>().localScale = new Vector3(1f, 1f, 1f) * bowStringScale;

      Debug.Log("Bow has been picked up (silently)");
    }
  }

  public void SetPickUpFalse()
  {
    yiUserControl.SetPickUp(false);
  }

  /// <summary>
  /// Only the first hit matters, and it starts chorus 1; later hits return straight away.
  /// </summary>
  public void HandleMoonHit()
  {
    if (!hasFirstMoonBeenHit)
    {
      ToRaindropsChorus1();
      hasFirstMoonBeenHit = true;
    }
  }

  /// <summary>
  /// Each moon down adds one and sends the post-chorus 2 parameter. At 7, HandleSong1Events starts
  /// verse 3 on the next frame.
  /// </summary>
  public void HandleMoonDown()
  {
    numMoonsDown++;
    Debug.Log(numMoonsDown + "/" + numMoonsDownThreshold + " moons down");

    musicEmitter.SetParameter("toRaindropsPostChorus2", 1f);
  }

  /// <summary>
  /// The first teleport ever schedules chorus 2 after 1.5 s. A teleport while the interlude music
  /// is armed stops the villagers, places them and starts that music 1.5 s later, clearing the
  /// flag. Both can happen on the same call.
  /// </summary>
  public void HandleArchwayTeleportation()
  {
    if (!hasOrangeGreySkiesChorus2Occurred)
    {
      Invoke("ToOrangeGreySkiesChorus2", 1.5f);
      hasOrangeGreySkiesChorus2Occurred = true;
    }
    if (shouldTriggerInterludeMusic)
    {
      StopMovingVillagers();
      StopDancingVillagers();
      MoveVillagersForInterlude();
      Invoke("ToInterludeMusic", 1.5f);
      shouldTriggerInterludeMusic = false;
    }
  }

  /// <summary>
  /// Only counted in song 3 and outside the 10 s cooldown. Example: hits at 0 s, 5 s and 12 s start
  /// verse 1, are ignored, and start verse 2, in that order.
  /// </summary>
  public void HandleGongHit()
  {
    bool isSong3 = GameManagerBehaviour.GetIntForKey("curSongIdx") == (int)Songs.kPosterChild;
    if (!shouldHandleGongHit || !isSong3)
    {
      return;
    }

    numGongsHit += 1;
    DisableGongHit();
    Invoke("EnableGongHit", 10f);

    switch (numGongsHit)
    {
      case 1:
        ToPosterChildVerse1();
        break;
      case 2:
        ToPosterChildVerse2();
        break;
      case 3:
        ToPosterChildVerse3();
        break;
      default:
        break;
    }
  }

  public void EnableGongHit()
  {
    shouldHandleGongHit = true;
    Debug.Log("enabling gong hit");
  }

  public void DisableGongHit()
  {
    shouldHandleGongHit = false;
    Debug.Log("disabling gong hit");
  }

  /// <summary>
  /// Ignored until verse 3 has happened. Mu reappears without collider or light and faces Yi, and
  /// Yi is locked. At 15 s Mu and the highland buildings go, the interlude intro starts and the bow
  /// is stowed.
  /// </summary>
  public void HandlePosterChildOutroBarrierCrossed()
  {
    if (!hasPosterChildVerse3Occurred)
    {
      return;
    }

    posterChildOutroBarrier.transform.localScale = new Vector3(0f, 0f, 0f);
    musicEmitter.SetParameter("toPosterChildOutro", 1f);

    FabricEventSetSwitch("Song3", "poster_child_redux outro", "silencio_1s");

    godMu.transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);
    godMu.transform.position = new Vector3(0f, 260f, 912f);
    godMu.GetComponent<Collider>().enabled = false;
    godMu.GetComponent<Light>().enabled = false;
    // Each LookAt target uses the looker's own y, so Yi and Mu turn toward each other without
    // tilting.
    yi.transform.LookAt(new Vector3(godMu.transform.position.x, yi.transform.position.y, godMu.transform.position.z));
    godMu.transform.LookAt(new Vector3(yi.transform.position.x, godMu.transform.position.y, yi.transform.position.z));
    DisableYiControls();
    Invoke("DisapparateGodMu", 15);
    Invoke("DisapparateHighlandBuildings", 15);
    Invoke("ToInterludeIntro", 15);
    Invoke("DisarmBow", 15);
  }

  /// <summary>
  /// Counts every contact it receives and plays the pickup pose for 0.51 s. The 6-stone check
  /// happens in HandleSong5Events.
  /// </summary>
  public void HandleRawStoneContact()
  {
    numRawStones++;
    yiUserControl.SetPickUp(true);
    Invoke("SetPickUpFalse", 0.51f);
    Debug.Log(numRawStones + "/" + numRawStonesThreshold + " stones collected");
  }

  /// <summary>
  /// The mountain-entry test, z below 115, decides whether a stone contact should be counted.
  /// </summary>
  public bool CanHandleRawStoneContact()
  {
    return HasYiEnteredMountain();
  }

  public void FabricEventSetSwitch(string eventName, string switchName, string defaultComponentName = "")
  {
  }

  /// <summary>
  /// Starts the Raindrops Fabric chain; bridge 1 follows after 14 s.
  /// </summary>
  public void FabricToRaindropsVerse1()
  {
    FabricEventSetSwitch("MainMusic", "raindrops verse 1", "raindrops bridge 1");
    Invoke("FabricToRaindropsBridge1", 14f);
  }

  public void FabricToOrangeGreySkiesIntro1()
  {
    FabricEventSetSwitch("Song2", "orange_grey_skies intro 1-1");
  }

  public void FabricToPosterChildIntroFromPrelude()
  {
    FabricEventSetSwitch("Song3", "poster_child_redux intro");
  }

  /// <summary>
  /// Also gives Yi control back.
  /// </summary>
  public void FabricToInterludeIntroFromPrelude()
  {
    FabricEventSetSwitch("Song4", "interlude intro");
    EnableYiControls();
  }

  /// <summary>
  /// The emitter's verse 1 parameter follows 5 s later.
  /// </summary>
  public void FabricToVirgilsChantIntro()
  {
    FabricEventSetSwitch("Song5", "virgils_chant intro abcd");
    Invoke("ToVirgilsChantVerse1", 5f);
  }

  public void FabricToANewHomeA1()
  {
    FabricEventSetSwitch("Song6", "a_new_home a1234", "a_new_home a1234");
  }
}
