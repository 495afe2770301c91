/*
 * Runs one scene's game flow around the FMOD music timeline. Start looks up named scene objects,
 * syncs the language dropdown and credits layout, restarts the music emitter and hooks cutscene
 * start/stop events. Those events toggle the player's controls and per-cutscene lights. Start also
 * builds a regular/snow mesh swap table and hides the bow objects and menu panels. Each frame,
 * Update compares the timeline position with SongEventScheduler.preludeTime and the pause canvas
 * to set cursor lock, time scale, FMOD pausing, title card visibility and the one-time end
 * credits. The static members keep settings in PlayerPrefs, raise Steam achievements and the
 * language-changed event, and turn small numbers into words.
 */
using System.Collections.Generic;
using UnityEngine;
using FMODUnity;
using Fabric;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Slate;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// A reference to this is on the common Level prefab so that all scenes have access to it.
/// </summary>
public class GameManagerBehaviour : MonoBehaviour
{
    /// <summary>
    /// SetLanguage raises this with a null sender, so handlers should rely on the language argument
    /// only.
    /// </summary>
    public delegate void OnLanguageChangedHandler(object sender, Language language);

    /// <summary>
    /// Persisted as its integer value under the "language" key, with 0 read back as English by
    /// default; reordering members changes what saved values mean.
    /// </summary>
    public enum Language
    {
        kEnglish,
        kChineseSimplified,
        kChineseTraditional,
        kFrench,
        kGerman,
        kPortugueseBrazilian,
        kRussian,
        kSpanish,
    }

    /// <summary>
    /// Static, so subscribers outlive scene loads and must remove themselves.
    /// </summary>
    public static event OnLanguageChangedHandler OnLanguageChanged;

    public static PlayFabManager playFabManager = null;
    public static bool playFabIsSettingUserData = false;

    public static int fabricMasterVolume = 100;

    /// <summary>
    /// Set in Start only if a "Steam Integration Object" exists; SetIntForKey checks for null
    /// before using it.
    /// </summary>
    public static SteamIntegration steamIntegration;  // allows us to only do this if the script wants

    public StudioEventEmitter musicEmitter;  // for some reason, this is only synced if we use a GameObject in an existing scene; can't be a prefab on startup.
    public PauseMenuManagerBehaviour pauseMenuManager;

    private bool[] preludePlayStatuses = new bool[7];
    private ThirdPersonUserControl yiControls;

    private GameObject startMenuEmitter;
    private SongEventScheduler songEventScheduler;

    // UI stuff
    private GameObject titleCardUI;
    private Canvas titleCardCanvas;
    Text titleCardTitle;
    Text titleCardText;
    Button titleCardContinueButton;
    Text titleCardContinueButtonText;
    Text titleCardPlaceholderText;

    // Credits text
    Text creditsText;

    // If it's at the song that has both the title card and a preceding agreement there, we need to manually set visibility after using said agreement (which briefly sets title card UI to invisible).
    private bool wasTitleCardContinueButtonClicked = false;

    /// <summary>
    /// Paths are relative to a Resources folder, as Resources.Load requires.
    /// </summary>
    string smMeshBasePathRegular;
    string smMeshBasePathSnow;
    /// <summary>
    /// Each entry pairs one mesh under the "regular" key with its variant under the "snow" key.
    /// </summary>
    Dictionary<string, string>[] smMeshNames;

    /// <summary>
    /// Maps a mesh name, with the " Instance" suffix Unity gives meshes copied through
    /// MeshFilter.mesh, to the mesh of the opposite variant.
    /// </summary>
    Dictionary<string, Mesh> smMeshTransitions;

    /// <summary>
    /// Latches so the end-credits setup in Update runs once.
    /// </summary>
    private bool winCreditsOccurred;

    /// <summary>
    /// Kept as fields so OnDestroy can remove exactly the delegates that Start added.
    /// </summary>
    private System.Action<Cutscene> handleCutsceneStarted;
    private System.Action<Cutscene> handleCutsceneStopped;

    /// <summary>
    /// Words for 0 through 10 at indices 0 to 10; GetTextForInt falls back to digits beyond that.
    /// </summary>
    public static Dictionary<Language, string[]> TextForInts = new Dictionary<Language, string[]> {
        { Language.kEnglish, new string[] { "zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine", "ten" } },
        { Language.kChineseSimplified, new string[] { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九", "十" } },
        { Language.kChineseTraditional, new string[] { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九", "十" } },
        { Language.kFrench, new string[] { "zéro", "une", "deux", "trois", "quatre", "cinq", "six", "sept", "huit", "neuf", "dix" } },
        { Language.kGerman, new string[] { "null", "eins", "zwei", "drei", "vier", "fünf", "sechs", "sieben", "acht", "neun", "zehn" } },
        { Language.kPortugueseBrazilian, new string[] { "zero", "um", "dois", "três", "quatro", "cinco", "seis", "sete", "oito", "nove", "dez" } },
        { Language.kRussian, new string[] { "нулевые", "один", "два", "три", "четыре", "пять", "шесть", "семь", "восемь", "девять", "десять" } },
        { Language.kSpanish, new string[] { "cero", "una", "dos", "tres", "cuatro", "cinco", "seis", "siete", "ocho", "nueve", "diez" } },
    };

    /// <summary>
    /// Every lookup here is by exact object name; GameObject.Find returns null for missing or
    /// inactive objects, and the chained GetComponent calls then throw.
    /// </summary>
    private void Start()
    {
        // Find the object from a different level
        this.startMenuEmitter = GameObject.Find("Start Menu Music Emitter");
        songEventScheduler = GameObject.Find("Song Event Scheduler").GetComponent<SongEventScheduler>();

        // Get some objects globally for later use in Update()
        this.titleCardUI = GameObject.Find("Title Card UI");
        titleCardCanvas = this.titleCardUI.GetComponentInChildren<Canvas>();
        titleCardText = GameObject.Find("Title Card Text").GetComponentInChildren<Text>();
        titleCardTitle = GameObject.Find("Title Card Title").GetComponentInChildren<Text>();
        titleCardContinueButton = GameObject.Find("Title Card Continue Button").GetComponent<Button>();
        titleCardContinueButtonText = titleCardContinueButton.GetComponentInChildren<Text>();
        titleCardPlaceholderText = GameObject.Find("Title Card Placeholder Text").GetComponentInChildren<Text>();
        creditsText = GameObject.Find("Credits Text").GetComponent<Text>();

        GameObject steamIntegrationObject = GameObject.Find("Steam Integration Object");
        if (steamIntegrationObject != null)
        {
            GameManagerBehaviour.steamIntegration = steamIntegrationObject.GetComponent<SteamIntegration>();
        }

        // Set up the language dropdown.
        Language language = GetLanguage();
        // The dropdown index is the language's position in LanguageDropdownBehaviour's mapping
        // array, not its enum value, so the two orders may differ.
        int languageDropdownValue = System.Array.IndexOf(LanguageDropdownBehaviour.languageDropdownChoiceToLanguage, language);
        GameObject.Find("Language Dropdown").GetComponent<Dropdown>().value = languageDropdownValue;

        // Set up the credits text.
        RectTransform rectTransform = GameObject.Find("Credits Text").GetComponent<RectTransform>();
        // English gets one fixed pair of vertical offsets for the scrolling credits text and every
        // other language another.
        if (language == Language.kEnglish)
        {
            rectTransform.offsetMin = new Vector2(rectTransform.offsetMin.x, -5168.5f);
            rectTransform.offsetMax = new Vector2(rectTransform.offsetMax.x, -10771.5f);
        }
        else
        {
            rectTransform.offsetMin = new Vector2(rectTransform.offsetMin.x, -11783.5f);
            rectTransform.offsetMax = new Vector2(rectTransform.offsetMax.x, -16184.5f);
        }

        // This gets invalidated every scene change, so this is a good place to re-set it.
        if (this.musicEmitter == null)
        {
            // Re-found by name when the inspector reference is empty.
            this.musicEmitter = GameObject.Find("Music Emitter").GetComponent<StudioEventEmitter>();
        }

        // In case global emitter isn't working (not sure why it shows up unsynced sometimes)
        if (!this.musicEmitter.IsPlaying())
        {
            this.musicEmitter.Play();
        }

        // Pushes the saved song index into the emitter so FMOD plays the right song.
        this.UpdateMusicEmitterParams();

        // In case we're coming from the pause menu.
        Time.timeScale = 1.0f;

        GameObject yi = GameObject.Find("Yi");
        // Stored so the cutscene handlers can toggle the player's input.
        this.yiControls = yi.GetComponent<ThirdPersonUserControl>();

        // These handlers are added to static events each time Start runs; OnDestroy removes them, so
        // they don't stack up across scene loads.
        this.handleCutsceneStarted = (Cutscene obj) =>
        {
            // Turns off input and the camera light, then turns on at most one light chosen by the
            // cutscene's name.
            this.yiControls.DisableControls();
            Light yiLight = GameObject.Find("Third Person Camera Light").GetComponent<Light>();
            yiLight.enabled = false;

            // Verse 1 and Bridge 1 share one light.
            if (obj.name == "Cutscene - Raindrops Verse 1" || obj.name == "Cutscene - Raindrops Bridge 1")
            {
                GameObject cutsceneLightObject = GameObject.Find("Cutscene - Raindrops Verse 1 - Light");
                Light cutsceneLight = cutsceneLightObject.GetComponent<Light>();
                cutsceneLight.enabled = true;
            }
            // Starts a new if-chain, but no name in it matches the pair above, so a cutscene still
            // lights at most one light.
            if (obj.name == "Cutscene - Raindrops Verse 2" || obj.name == "Cutscene - Raindrops Bridge 2")
            {
                GameObject cutsceneLightObject = GameObject.Find("Cutscene - Raindrops Verse 2 - Light");
                Light cutsceneLight = cutsceneLightObject.GetComponent<Light>();
                cutsceneLight.enabled = true;
            }
            else if (obj.name == "Cutscene - Raindrops Verse 3")
            {
                GameObject cutsceneLightObject = GameObject.Find("Cutscene - Raindrops Verse 3 - Light");
                Light cutsceneLight = cutsceneLightObject.GetComponent<Light>();
                cutsceneLight.enabled = true;
            }
            else if (obj.name == "Cutscene - Orange Grey Skies Verse 3")
            {
                GameObject cutsceneLightObject = GameObject.Find("Cutscene - Orange Grey Skies Verse 3 - Light");
                Light cutsceneLight = cutsceneLightObject.GetComponent<Light>();
                cutsceneLight.enabled = true;
            }
            else if (obj.name.Contains("Cutscene - Poster Child"))
            {
                // Contains matches every cutscene whose name includes this prefix, not just one.
                GameObject cutsceneLightObject = GameObject.Find("Cutscene - Poster Child - Light");
                Light cutsceneLight = cutsceneLightObject.GetComponent<Light>();
                cutsceneLight.enabled = true;
            }
            else if (obj.name == "Cutscene - Interlude")
            {
                GameObject cutsceneLightObject = GameObject.Find("Cutscene - Interlude - Light");
                Light cutsceneLight = cutsceneLightObject.GetComponent<Light>();
                cutsceneLight.enabled = true;
            }
            else if (obj.name.Contains("Cutscene - Virgil's Chant"))
            {
                GameObject cutsceneLightObject = GameObject.Find("Cutscene - Virgil's Chant - Light");
                Light cutsceneLight = cutsceneLightObject.GetComponent<Light>();
                cutsceneLight.enabled = true;
            }
        };
        // Added here and removed in OnDestroy.
        Cutscene.OnCutsceneStarted += this.handleCutsceneStarted;

        this.handleCutsceneStopped = (Cutscene obj) =>
        {
            this.yiControls.EnableControls();
            // Restores input, turns the camera light back on and turns every cutscene light off.
            this.DisableCutsceneLights();
        };
        Cutscene.OnCutsceneStopped += this.handleCutsceneStopped;

        // Starts the scene with the camera light on and all cutscene lights off.
        this.DisableCutsceneLights();

        this.smMeshBasePathRegular = "PolygonSamurai/Models/";
        this.smMeshBasePathSnow = this.smMeshBasePathRegular + "Snow/";
        // One pair at present; add entries here to make more meshes swappable.
        this.smMeshNames = new Dictionary<string, string>[] {
            new Dictionary<string, string> { {"regular", "SM_Env_Bridge_03"}, {"snow", "SM_Env_Snow_Bridge_03"} }
        };

        this.smMeshTransitions = new Dictionary<string, Mesh>();
        for (int i = 0; i < this.smMeshNames.Length; i++)
        {
            string regularMeshName = this.smMeshNames[i]["regular"];
            string snowMeshName = this.smMeshNames[i]["snow"];

            string regularMeshPath = this.smMeshBasePathRegular + regularMeshName;
            string snowMeshPath = this.smMeshBasePathSnow + snowMeshName;

            Debug.Log(regularMeshPath);

            // Copies the loaded assets so later swaps work on scene meshes, not on the project
            // assets.
            Mesh regularMesh = (Mesh)Mesh.Instantiate(Resources.Load(regularMeshPath, typeof(Mesh)));
            Mesh snowMesh = (Mesh)Mesh.Instantiate(Resources.Load(snowMeshPath, typeof(Mesh)));

            // Cross-mapped both ways: a filter showing "SM_Env_Bridge_03 Instance" gets the snow
            // mesh, and the snow instance name gets the regular mesh; Dictionary.Add throws if two
            // entries share a name.
            this.smMeshTransitions.Add(regularMeshName + " Instance", snowMesh);
            this.smMeshTransitions.Add(snowMeshName + " Instance", regularMesh);
        }

        // Hide this (it'll always be disabled in the lists anyway)
        GameObject bow = GameObject.Find("Bow");
        // Scaling to zero hides the object while leaving it active.
        bow.GetComponent<Transform>().localScale = new Vector3(0.0f, 0.0f, 0.0f);

        // Hide this (it'll always be disabled in the lists anyway)
        GameObject bowArmed = GameObject.Find("Bow Armed");
        bowArmed.GetComponent<Transform>().localScale = new Vector3(0.0f, 0.0f, 0.0f);

        // Hide this (it'll always be disabled in the lists anyway)
        GameObject bowArmedAnimatedString = GameObject.Find("Bow Armed Animated String");
        bowArmedAnimatedString.GetComponent<Transform>().localScale = new Vector3(0.0f, 0.0f, 0.0f);

        // Hide this (it'll always be disabled in the lists anyway)
        GameObject arrowArmed = GameObject.Find("Arrow Armed");
        arrowArmed.GetComponent<Transform>().localScale = new Vector3(0.0f, 0.0f, 0.0f);

        // Hide all the menu panels.
        StartMenuManagerBehaviour.HidePanel(GameObject.Find("Start Menu Panel"));
        // Each panel is looked up by name and passed to StartMenuManagerBehaviour.HidePanel.
        StartMenuManagerBehaviour.HidePanel(GameObject.Find("Settings Panel"));
        StartMenuManagerBehaviour.HidePanel(GameObject.Find("Credits Panel"));
        StartMenuManagerBehaviour.HidePanel(GameObject.Find("Songs Panel"));
        StartMenuManagerBehaviour.HidePanel(GameObject.Find("Journal Panel"));
        StartMenuManagerBehaviour.HidePanel(GameObject.Find("Loading Screen Panel"));
        StartMenuManagerBehaviour.HidePanel(GameObject.Find("Help Panel"));
    }

    private void Update()
    {
        // Toggle the menu UI
        int curMusicTimelinePos;
        // Position in milliseconds; it drives the prelude check below and LipSyncClipTrigger.
        this.musicEmitter.GetTimelinePosition(out curMusicTimelinePos);

        bool pauseMenuIsEnabled = this.pauseMenuManager.GetComponentInChildren<Canvas>().enabled;
        // A timeline test, distinct from songEventScheduler.isPlayingPrelude, which the continue
        // button clears.
        bool isPlayingPrelude = curMusicTimelinePos >= SongEventScheduler.preludeTime;

        // The saved song index, 1 when nothing is saved yet.
        int curSongIdx = GameManagerBehaviour.GetIntForKey("curSongIdx", 1);

        if (pauseMenuIsEnabled || isPlayingPrelude)
        {
            // The pointer is freed for the pause menu and for the title card/credits UI.
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            // Time stops for the pause menu and the title card, and runs on through the end credits.
            Time.timeScale = (pauseMenuIsEnabled || !this.songEventScheduler.isPlayingEndCredits) ? 0.0f : 1.0f;

            if (pauseMenuIsEnabled)
            {
                // Pausing FMOD events stops the music, which also holds the timeline position this
                // method reads.
                FMODUnity.RuntimeManager.PauseAllEvents(true);
            }
            else
            {
                FMODUnity.RuntimeManager.PauseAllEvents(false);
                curSongIdx = GameManagerBehaviour.GetIntForKey("curSongIdx", 1);

                bool showsLeftPartOfTitleCards = !isPlayingPrelude && !this.wasTitleCardContinueButtonClicked;

                if (showsLeftPartOfTitleCards && !this.songEventScheduler.isPlayingEndCredits)
                {
                    this.titleCardText.enabled = true;
                    this.titleCardTitle.enabled = true;

                    this.titleCardContinueButton.enabled = true;
                    this.titleCardContinueButtonText.enabled = true;
                }

                // The last song has no title card.
                if (curSongIdx == (int)SongEventScheduler.Songs.kOrangeGreySkiesChurchReprise)
                {
                    this.titleCardText.enabled = false;
                    this.titleCardTitle.enabled = false;

                    this.titleCardContinueButton.enabled = false;
                    this.titleCardContinueButtonText.enabled = false;
                }

                // winCreditsOccurred makes this block run once; time is restored so the credits
                // Animator can scroll and the return to the main menu comes.
                if (this.songEventScheduler.isPlayingEndCredits && !this.winCreditsOccurred)
                {
                    this.winCreditsOccurred = true;

                    // The title card canvas is reused as the credits backdrop: only Credits Text
                    // is left enabled on it.
                    GameObject.Find("Title Card UI").GetComponentInChildren<Canvas>().enabled = true;
                    GameObject.Find("Credits Text").GetComponent<Text>().enabled = true;
                    GameObject.Find("Title Card Title").GetComponent<Text>().enabled = false;
                    GameObject.Find("Title Card Text").GetComponent<Text>().enabled = false;
                    GameObject.Find("Title Card Continue Button").GetComponentInChildren<Text>().enabled = false;
                    GameObject.Find("Title Card Continue Button").GetComponent<Button>().enabled = false;
                    GameObject.Find("Title Card Placeholder Text").GetComponent<Text>().enabled = false;

                    Time.timeScale = 1.0f;
                    GameObject.Find("Credits Text").GetComponent<Animator>().enabled = true;
                    // Restarts the scroll from normalized time 0 on the default layer.
                    GameObject.Find("Credits Text").GetComponent<Animator>().Play("CreditsScroll", -1, 0f);

                    // Called by name, so renaming ToMainMenu breaks it; Invoke counts scaled time,
                    // so opening the pause menu (time scale 0) delays the return.
                    this.Invoke("ToMainMenu", 34.0f);
                }
            }
        }
        else
        {
            // Ordinary play: pointer locked and hidden, time and audio running.
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
            Time.timeScale = 1.0f;
            FMODUnity.RuntimeManager.PauseAllEvents(false);
        }

        // Title card
        if (!this.songEventScheduler.isPlayingPrelude)
        {
            this.wasTitleCardContinueButtonClicked = false;
        }

        if (!isPlayingPrelude)
        {
            // Before the prelude point the canvas is hidden, and its children are reset for the
            // next title card: text, title and button on, placeholder and credits off.
            this.titleCardCanvas.enabled = false;

            this.titleCardText.enabled = true;
            this.titleCardTitle.enabled = true;

            this.titleCardContinueButton.enabled = true;
            this.titleCardContinueButtonText.enabled = true;

            this.titleCardPlaceholderText.enabled = false;

            this.creditsText.enabled = false;
        } 
        else
        {
            // Depends on the Songs enum order: only songs before the church reprise show a title
            // card.
            if (curSongIdx < (int)SongEventScheduler.Songs.kOrangeGreySkiesChurchReprise)
            {
                this.titleCardCanvas.enabled = true;
                Debug.Log("SHOWING TITLE CARD");
            } else
            {
                Debug.Log("Last song; no title card");
            }
        }
    }

    private void OnDestroy()
    {
        // Without this, the static events would keep calling handlers of a destroyed manager after
        // a scene change.
        Cutscene.OnCutsceneStarted -= this.handleCutsceneStarted;
        Cutscene.OnCutsceneStopped -= this.handleCutsceneStopped;
    }

    private void OnApplicationFocus(bool hasFocus)
    {
        Debug.Log("focus: " + hasFocus);
        if (!hasFocus)
        {
            // Only opens the pause canvas; on the next frame Update sees it and stops time and
            // FMOD events.
            this.pauseMenuManager.GetComponentInChildren<Canvas>().enabled = true;
        }
    }

    private void FabricPauseMusic()
    {
        int curSongIdx = GameManagerBehaviour.GetIntForKey("curSongIdx", 1);
        // Looks up the Fabric event name by the saved song index; an index outside the array
        // throws.
        string fabricMusicEventName = SongEventScheduler.fabricEventNamesBySongIdx[curSongIdx];
        EventManager.Instance.PostEvent(fabricMusicEventName, EventAction.PauseSound, null, null);
    }

    private void FabricUnpauseMusic()
    {
        int curSongIdx = GameManagerBehaviour.GetIntForKey("curSongIdx", 1);
        string fabricMusicEventName = SongEventScheduler.fabricEventNamesBySongIdx[curSongIdx];
        EventManager.Instance.PostEvent(fabricMusicEventName, EventAction.UnpauseSound, null, null);
    }

    /// <summary>
    /// Flips the pause canvas and mirrors the state into the scheduler's isPaused flag; Update
    /// handles cursor, time and audio from the canvas state.
    /// </summary>
    public void ToggleMenu()
    {
        bool isMenuActive = this.pauseMenuManager.GetComponentInChildren<Canvas>().enabled;

        if (isMenuActive)
        {
            this.pauseMenuManager.GetComponentInChildren<Canvas>().enabled = false;
            this.songEventScheduler.isPaused = false;

            // Ugly but it works. Fix title card UI
            GameObject titleCardPanel = GameObject.Find("Title Card Panel");
            RectTransform titleCardPanelRect = titleCardPanel.GetComponent<RectTransform>();
            // Closing the menu also re-applies a fixed scale to the Title Card Panel.
            titleCardPanelRect.localScale = new Vector3(0.75f, 0.1f, 1.0f);
        }
        else
        {
            this.pauseMenuManager.GetComponentInChildren<Canvas>().enabled = true;
            this.songEventScheduler.isPaused = true;
        }
    }

    /// <summary>
    /// Debug helper that logs each emitter parameter by index, name and value.
    /// </summary>
    public void PrintMusicEmitterParams()
    {
        for (int i = 0; i < this.musicEmitter.Params.Length; i++)
        {
            string paramName = this.musicEmitter.Params[i].Name;
            float paramVal, paramValF;
            this.musicEmitter.GetParameterValue(paramName, out paramVal, out paramValF);
            Debug.Log(i + ": " + paramName + "=" + paramVal);
        }
    }

    /// <summary>
    /// Sends the song index as "songNum" and marks the start menu as done (1); both values come
    /// from saved preferences, not from this scene.
    /// </summary>
    public void UpdateMusicEmitterParams()
    {
        int curSongIdx = GameManagerBehaviour.GetIntForKey("curSongIdx", 1);
        Debug.Log("curSongIdx=" + curSongIdx);
        Debug.Log("isPlaying=" + this.musicEmitter.IsPlaying());

        // Update the music emitter with data from the entire game, needed to do all the song stuff well. 
        this.musicEmitter.SetParameter("songNum", curSongIdx);
        this.musicEmitter.SetParameter("isStartMenuDone", 1);

        // Reads songNum back from the emitter's parameter list so the log shows what the emitter
        // holds.
        Debug.Log("curSongIdx=" + curSongIdx + ", songNum=" + this.musicEmitter.Params[this.musicEmitter.GetParameterIndex("songNum")].Value);
    }

    /// <summary>
    /// Example with snowing true: a filter whose mesh is "SM_Env_Bridge_03 Instance" has no "Snow"
    /// in its name, has an entry in smMeshTransitions, and gets the snow mesh; meshes with no entry
    /// are left alone.
    /// </summary>
    public void SetSnowPrefabs(bool snowing)
    {
        // FindObjectsOfType returns only active objects, so inactive ones keep their mesh.
        MeshFilter[] meshFilters = FindObjectsOfType<MeshFilter>();

        for (int i = 0; i < meshFilters.Length; i++)
        {
            // Reading .mesh gives each filter its own mesh copy, which is where the " Instance"
            // suffix in the table keys comes from.
            string meshName = meshFilters[i].mesh.name;

            bool isWrongType = snowing ? !meshName.Contains("Snow") : meshName.Contains("Snow");
            bool hasAlternative = this.smMeshTransitions.ContainsKey(meshName);

            if (isWrongType && hasAlternative)
            {
                meshFilters[i].mesh = this.smMeshTransitions[meshName];
            }
        }
    }

    public void DisableCutsceneLights()
    {
        // Camera light on and all seven cutscene lights off; each light is found by name, and any
        // missing one makes the GetComponent call throw.
        Light yiLight = GameObject.Find("Third Person Camera Light").GetComponent<Light>();
        yiLight.enabled = true;

        GameObject cutsceneRaindropsLightObject = GameObject.Find("Cutscene - Raindrops Verse 1 - Light");
        Light cutsceneRaindropsLight = cutsceneRaindropsLightObject.GetComponent<Light>();
        cutsceneRaindropsLight.enabled = false;

        GameObject cutsceneRaindrops2LightObject = GameObject.Find("Cutscene - Raindrops Verse 2 - Light");
        Light cutsceneRaindrops2Light = cutsceneRaindrops2LightObject.GetComponent<Light>();
        cutsceneRaindrops2Light.enabled = false;

        GameObject cutsceneRaindrops3LightObject = GameObject.Find("Cutscene - Raindrops Verse 3 - Light");
        Light cutsceneRaindrops3Light = cutsceneRaindrops3LightObject.GetComponent<Light>();
        cutsceneRaindrops3Light.enabled = false;

        GameObject cutsceneOrangeGreySkies3LightObject = GameObject.Find("Cutscene - Orange Grey Skies Verse 3 - Light");
        Light cutsceneOrangeGreySkies3Light = cutsceneOrangeGreySkies3LightObject.GetComponent<Light>();
        cutsceneOrangeGreySkies3Light.enabled = false;

        GameObject cutscenePosterChild1LightObject = GameObject.Find("Cutscene - Poster Child - Light");
        Light cutscenePosterChild1Light = cutscenePosterChild1LightObject.GetComponent<Light>();
        cutscenePosterChild1Light.enabled = false;

        GameObject cutsceneInterlude1LightObject = GameObject.Find("Cutscene - Interlude - Light");
        Light cutsceneInterlude1Light = cutsceneInterlude1LightObject.GetComponent<Light>();
        cutsceneInterlude1Light.enabled = false;

        GameObject cutsceneVirgil1LightObject = GameObject.Find("Cutscene - Virgil's Chant - Light");
        Light cutsceneVirgil1Light = cutsceneVirgil1LightObject.GetComponent<Light>();
        cutsceneVirgil1Light.enabled = false;
    }

    /// <summary>
    /// Runs when the title card's continue button is clicked: it clears the scheduler's prelude
    /// flag, remembers the click, swaps the card's text for the placeholder and keeps the credits
    /// hidden.
    /// </summary>
    public void SetPlayingPreludeFalse()
    {
        // This is called by the prelude title card continue button click event

        this.songEventScheduler.isPlayingPrelude = false;

        this.wasTitleCardContinueButtonClicked = true;

        int curSongIdx = GameManagerBehaviour.GetIntForKey("curSongIdx", 1);
        if (curSongIdx == (int)SongEventScheduler.Songs.kPosterChildInterlude)
        {
            // Only for the Poster Child interlude, input returns here rather than waiting for a
            // cutscene to stop.
            this.songEventScheduler.EnableYiControls();
        }

        this.titleCardText.enabled = false;
        this.titleCardTitle.enabled = false;

        this.titleCardContinueButton.enabled = false;
        this.titleCardContinueButtonText.enabled = false;

        this.titleCardPlaceholderText.enabled = true;

        this.creditsText.enabled = false;
    }

    /// <summary>
    /// Hands off to the pause menu's Exit Button, which must be present in the scene.
    /// </summary>
    public void ToMainMenu()
    {
        GameObject.Find("Exit Button").GetComponent<PauseMenuPanelItemBehaviour>().ToMainMenu();
    }

    #region Preferences

    public static int GetIntForKey(string key, int defaultValue = 0)
    {
        // Values are global across scenes because PlayerPrefs stores them per application.
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetIntForKey(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);

        // maxSongIdx only ever rises: writing curSongIdx 4 when the max is 3 sets it to 4, while
        // writing 2 leaves it at 3.
        if (key == "curSongIdx")
        {
            if (value > GameManagerBehaviour.GetIntForKey("maxSongIdx", 1))
            {
                // The recursive call uses a different key, so it stores the value and does nothing
                // else.
                GameManagerBehaviour.SetIntForKey("maxSongIdx", value);
            }
        }

        // Steam integration
        if (key == "curSongIdx" && (GameManagerBehaviour.steamIntegration != null))
        {
            if (GameManagerBehaviour.steamIntegration.doSteamIntegration == true)
            {
                // The achievement ID is one below the song index, so curSongIdx 4 gives
                // "ACH_SONG_3"; it is triggered on every write of curSongIdx, including going back
                // to earlier songs.
                string achievementID = "ACH_SONG_" + (value - 1);
                GameManagerBehaviour.steamIntegration.TriggerAchievement(achievementID);
            }
        }
    }

    #endregion

    #region Language

    public static Language GetLanguage()
    {
        // The stored integer is cast without a range check.
        return (Language)GetIntForKey("language", 0);
    }

    public static void SetLanguage(Language language)
    {
        // Saved first, so handlers that read GetLanguage already see the new value.
        SetIntForKey("language", (int)language);

        if (OnLanguageChanged != null)
        {
            OnLanguageChanged(null, language);
        }
    }

    /// <summary>
    /// Example: i 2 with Chinese Simplified and isQuantifier true gives "两"; i 12 gives "12"; a
    /// negative i passes the length check and throws when indexing.
    /// </summary>
    public static string GetTextForInt(int i, Language lang, bool isQuantifier = false)
    {
        string textForInt = i.ToString();

        string[] words = TextForInts[lang];
        if (i >= words.Length)
        {
            return textForInt;
        }

        textForInt = words[i];

        // Deal with the special case in Chinese.
        if (isQuantifier && i == 2)
        {
            if (lang == Language.kChineseSimplified)
            {
                textForInt = "两";
            }
            else if (lang == Language.kChineseTraditional)
            {
                textForInt = "兩";
            }
        }

        return textForInt;
    }

    #endregion
}
