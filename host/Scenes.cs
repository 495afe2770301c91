// Builds the game's three scenes in code, as Unity would load them: the objects that the scripts
// find by name, with their components, children and inspector fields. No art: meshes, clips and
// materials are blank placeholders.
using System.Collections.Generic;
using FMODUnity;
using Fabric;
using RogoDigital.Lipsync;
using Slate;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.SceneUtils;

/// <summary>
/// Scene builders and the helpers they share; every object goes through O, and the other helpers
/// add one kind of component and return it so calls can chain.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Maps scene indices 0, 1 and 2 to builders; jumpUserId and demo are captured by the lambdas,
    /// so the Logo and Start Menu builders read them whenever they are called.
    /// </summary>
    public static void Register(string jumpUserId, bool demo = false)
    {
        Engine.RegisterScene(0, "Logo", () => Logo(jumpUserId));
        Engine.RegisterScene(1, "Start Menu", () => StartMenu(demo));
        Engine.RegisterScene(2, "Main", MainScene);
    }

    /// <summary>
    /// The parent is set before localPosition, so x, y and z are relative to it: Yi Focus Above
    /// Head at (0, 3, 0) under Yi at (0, 1, 0) ends up at height 4.
    /// </summary>
    static GameObject O(string name, GameObject parent = null, float x = 0f, float y = 0f, float z = 0f)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// Wraps AddComponent as an extension so each builder line can add and configure a component in
    /// one expression.
    /// </summary>
    static T Add<T>(this GameObject go) where T : Component, new() { return go.AddComponent<T>(); }

    /// <summary>
    /// Returns the same object so calls chain; the builders pass zeros to create objects at zero
    /// scale, the way HidePanel hides a panel while leaving it findable.
    /// </summary>
    static GameObject Scaled(GameObject go, float x, float y, float z)
    {
        go.transform.localScale = new Vector3(x, y, z);
        return go;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text t = O(name, parent).Add<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// Makes a button object with a Text child named after it plus " Label", so Continue Button's
    /// text sits on Continue Button Label.
    /// </summary>
    static Button Btn(string name, GameObject parent, string label, UnityAction onClick, bool menuButton = true)
    {
        GameObject go = O(name, parent);
        Button b = go.Add<Button>();
        // Start menu buttons get MenuButtonBehaviour; the title card and pause buttons pass false
        // and go without it.
        if (menuButton) go.Add<MenuButtonBehaviour>();
        Label(name + " Label", go, label);
        // With a null onClick no listener is added here; the title card and pause buttons attach
        // theirs after Btn returns, once the component that owns the handler exists.
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    /// <summary>
    /// Only the event path is set on the emitter; nothing here starts it.
    /// </summary>
    static StudioEventEmitter Emitter(GameObject go, string path)
    {
        StudioEventEmitter e = go.Add<StudioEventEmitter>();
        e.Event = path;
        return e;
    }

    /// <summary>A character's body: no ground is simulated, so gravity stays off as a floor would hold it.</summary>
    static void Body(GameObject go, string material)
    {
        // Each body also gets its own physic material named after the character, Yi or Villager.
        go.Add<Rigidbody>().useGravity = false;
        go.Add<BoxCollider>().material = new PhysicMaterial { name = material };
    }

    static BoxCollider Trigger(GameObject go)
    {
        BoxCollider c = go.Add<BoxCollider>();
        c.isTrigger = true;
        return c;
    }

    /// <summary>
    /// The Cutscene, Logo and PlayFab Login objects are always made; the JumpPlugin object only
    /// when a user id was given.
    /// </summary>
    static void Logo(string jumpUserId)
    {
        O("Cutscene").Add<Cutscene>().length = 3f;
        LogoBehaviour logo = O("Logo").Add<LogoBehaviour>();
        O("PlayFab Login").Add<PlayFabLogin>();
        // Without a user id no JumpPlugin object is made and logo.jumpPlugin is left unassigned;
        // with one, JumpPlugin, PlayFabManager and PersistentObjectBehaviour share that object.
        if (jumpUserId != null)
        {
            GameObject jump = O("JumpPlugin");
            logo.jumpPlugin = jump.Add<JumpPlugin>();
            logo.jumpPlugin.userId = jumpUserId;
            jump.Add<PlayFabManager>();
            jump.Add<PersistentObjectBehaviour>();
        }
    }

    /// <summary>
    /// mainItem only decides whether a Back button is added; the main panel passes null and has
    /// none, and each other panel's Back button calls that panel's own DisplayMainMenu.
    /// </summary>
    static StartMenuPanelItemBehaviour Panel(string name, GameObject parent, StartMenuPanelItemBehaviour mainItem)
    {
        StartMenuPanelItemBehaviour item = O(name, parent).Add<StartMenuPanelItemBehaviour>();
        if (mainItem != null) Btn(name + " Back Button", item.gameObject, "Back", item.DisplayMainMenu);
        return item;
    }

    static void StartMenu(bool demo)
    {
        // isDemoMode comes from the demo flag captured by Register, which Program sets when --demo
        // is given.
        O("Start Menu Manager").Add<StartMenuManagerBehaviour>().isDemoMode = demo;
        O("Localization Manager").Add<LocalizationManager>();
        GameObject music = O("Start Menu Music Emitter");
        Emitter(music, "event:/Music/Start Menu");
        music.Add<PersistentObjectBehaviour>();
        Emitter(O("FX - Menu Buttons"), "event:/FX/Menu Button");
        O("FX - Menu Buttons - Audio Source").Add<AudioSource>();
        O("Native Start Menu Loop").Add<NativeStartMenuLoopBehaviour>();

        GameObject canvas = O("Start Menu Canvas");
        canvas.Add<Canvas>();
        // Seven sibling panels under the canvas; only the main one gets the navigation buttons
        // below.
        StartMenuPanelItemBehaviour main = Panel("Start Menu Panel", canvas, null);
        StartMenuPanelItemBehaviour settings = Panel("Settings Panel", canvas, main);
        StartMenuPanelItemBehaviour credits = Panel("Credits Panel", canvas, main);
        StartMenuPanelItemBehaviour songs = Panel("Songs Panel", canvas, main);
        StartMenuPanelItemBehaviour journal = Panel("Journal Panel", canvas, main);
        StartMenuPanelItemBehaviour loading = Panel("Loading Screen Panel", canvas, main);
        StartMenuPanelItemBehaviour help = Panel("Help Panel", canvas, main);

        Btn("New Game Button", main.gameObject, "New Game", main.NewGame);
        Btn("Continue Button", main.gameObject, "Continue", main.ContinueGame);
        Btn("Songs Button", main.gameObject, "Songs", main.DisplaySongsPanel);
        Btn("Settings Button", main.gameObject, "Settings", main.DisplaySettingsPanel);
        Btn("Credits Button", main.gameObject, "Credits", main.DisplayCreditsPanel);
        Btn("Journal Button", main.gameObject, "Journal", main.DisplayJournalPanel);
        Btn("Help Button", main.gameObject, "Help", main.DisplayHelpPanel);
        // The Exit button carries JumpExitButtonBehaviour beside its ExitGame listener.
        Btn("Exit Button", main.gameObject, "Exit", main.ExitGame).gameObject.Add<JumpExitButtonBehaviour>();

        O("Subtitles Toggle", settings.gameObject).Add<Toggle>();
        GameObject dropdown = O("Language Dropdown", settings.gameObject);
        dropdown.Add<Dropdown>();
        dropdown.Add<LanguageDropdownBehaviour>();

        GameObject scroll = O("Credits Scroll", credits.gameObject);
        // Credits Scroll gets an explicit 800 by 400 size.
        scroll.Add<RectTransform>().sizeDelta = new Vector2(800f, 400f);
        scroll.Add<Text>().text = "Credits";
        scroll.Add<CreditsScrollLocalizationBehaviour>();

        // The song buttons show each song's title from the localization data, ids 301 to 307.
        Dictionary<string, string[]> rows = new Dictionary<string, string[]>();
        // Each row is keyed by its first tab-separated cell; a later row with the same key
        // replaces an earlier one.
        foreach (string line in ((TextAsset)Resources.Load("Localization", typeof(TextAsset))).text.Split('\n'))
            rows[line.Split('\t')[0]] = line.TrimEnd('\r').Split('\t');
        for (int i = 1; i <= 7; i++)
        {
            // A copy per iteration: the for loop's i is one shared variable and would read 8 by
            // the time a button is clicked, so each lambda captures its own songIdx.
            int songIdx = i;
            Button b = Btn("Song " + i + " Button", songs.gameObject, "", () => songs.LoadGame(songIdx));
            b.gameObject.Add<ChooseSongButtonBehaviour>().songIdx = i;
            // Song 3 looks up row "303"; a row that is absent throws here and stops the scene
            // build.
            string[] title = rows[(300 + i).ToString()];
            // Columns 1 to 3 become the three texts, each prefixed with the song number, so song 3
            // gets "3. " before each title.
            b.GetComponentInChildren<Text>().gameObject.Add<TextLocalizationBehaviour>().localizationTexts = new[] { i + ". " + title[1], i + ". " + title[2], i + ". " + title[3] };
        }

        Label("Journal Text", journal.gameObject);
        Label("Loading Text", loading.gameObject).gameObject.Add<LoadingScreenTextBehaviour>();
        Label("Help Text", help.gameObject, "WASD or arrow keys to move, mouse to look, click to shoot.");
    }

    /// <summary>
    /// Each call builds a separate arrow prefab; both point at the one explosion prefab passed in.
    /// </summary>
    static GameObject Arrow(string name, GameObject explosion)
    {
        return Engine.Prefab(() =>
        {
            GameObject arrow = O(name);
            arrow.Add<ArrowProjectileBehaviour>().explosionPrefab = explosion;
            arrow.Add<Rigidbody>();
            arrow.Add<BoxCollider>();
            Emitter(arrow, "event:/FX/ArrowHit");
            return arrow;
        });
    }

    /// <summary>
    /// Villagers stand at height 1 like Yi, and their AICharacterControl targets Yi's transform.
    /// </summary>
    static VillagerBehaviour Villager(string who, float x, float z, GameObject yi)
    {
        GameObject v = O("Villager " + who, null, x, 1f, z);
        VillagerBehaviour villager = v.Add<VillagerBehaviour>();
        v.Add<NavMeshAgent>();
        v.Add<AICharacterControl>().target = yi.transform;
        v.Add<ThirdPersonCharacter>();
        // ThirdPersonUserControl is present but disabled, so player input drives only Yi.
        v.Add<ThirdPersonUserControl>().enabled = false;
        Body(v, "Villager");
        O("Lip Sync - " + who, v).Add<LipSync>();
        return villager;
    }

    static void MainScene()
    {
        // Yi and her bow
        GameObject yi = O("Yi", null, 0f, 1f, 0f);
        // hero's camera rig, arrow prefabs and scheduler are filled in further down, once those
        // objects exist.
        MainCharacterBehaviour hero = yi.Add<MainCharacterBehaviour>();
        yi.Add<ThirdPersonUserControl>();
        yi.Add<ThirdPersonCharacter>();
        Body(yi, "Yi");
        // Six emitters on Yi, one per FX event path.
        foreach (string fx in new[] { "Walking", "Jumping", "ArrowDraw", "ArrowShoot", "MoonHit", "PickUp" }) Emitter(yi, "event:/FX/" + fx);
        O("Arrow Armed", yi, 0.3f, 1.5f, 0.5f);
        O("Bow Armed", yi, 0.3f, 1.2f, 0.3f);
        O("Bow Armed Animated String", yi, 0.3f, 1.2f, 0.3f).Add<Animator>();
        O("Bow Backpack", yi, 0f, 1.2f, -0.3f);
        O("Lip Sync - Yi", yi).Add<LipSync>();
        O("Yi Focus Above Head", yi, 0f, 3f, 0f);
        GameObject overhead = O("Yi Overhead Display UI", yi, 0f, 2.5f, 0f);
        OverheadDisplayUIBehaviour overheadDisplay = overhead.Add<OverheadDisplayUIBehaviour>();
        GameObject overheadCanvas = O("Yi Overhead Canvas", overhead);
        overheadCanvas.Add<Canvas>();
        Label("Yi Overhead Text", overheadCanvas);
        O("Bow", null, 0f, 30f, 40f).Add<BoxCollider>();
        // A 2000 by 1 by 2000 box centred at y -0.5 has its top face at y 0, one unit below Yi and
        // the villagers.
        O("Ground", null, 0f, -0.5f, 0f).Add<BoxCollider>().transform.localScale = new Vector3(2000f, 1f, 2000f);

        // Cameras
        GameObject rig = O("FreeLookCameraRig");
        rig.Add<FreeLookCam>().Target = yi.transform;
        rig.Add<ProtectCameraFromWallClip>();
        GameObject mainCamera = O("Main Camera", rig, 0f, 2f, -6f);
        // The MainCamera tag is what Camera.main looks up.
        mainCamera.tag = "MainCamera";
        // The overhead display is given the main camera, not the director camera.
        overheadDisplay.cam = mainCamera.Add<Camera>();
        mainCamera.Add<Bloom>();
        O("Third Person Camera Light", rig).Add<Light>();
        GameObject directorCamera = O("Director Camera", O("★ Director Camera Root"), 0f, 10f, -20f);
        directorCamera.Add<Camera>();
        directorCamera.Add<Bloom>();
        // The director camera starts inactive; the camera switch below lists it beside the main
        // camera.
        directorCamera.SetActive(false);

        // One explosion prefab is made and shared by both arrow prefabs.
        GameObject explosion = Engine.Prefab(() => { GameObject e = O("Explosion"); e.Add<ParticleSystem>(); return e; });
        hero.cameraRig = rig;
        hero.arrowPrefabSong1 = Arrow("Arrow Projectile Song 1", explosion);
        hero.arrowPrefabSong3 = Arrow("Arrow Projectile Song 3", explosion);

        // Title card, credits, subtitles and counters
        GameObject titleCardUI = O("Title Card UI");
        titleCardUI.Add<TitleCardTextBehaviour>();
        GameObject titleCardCanvas = O("Title Card Canvas", titleCardUI);
        titleCardCanvas.Add<Canvas>();
        GameObject titleCardPanel = O("Title Card Panel", titleCardCanvas);
        // The title card panel starts at 0.75 by 0.1 scale.
        titleCardPanel.Add<RectTransform>().localScale = new Vector3(0.75f, 0.1f, 1f);
        Label("Title Card Title", titleCardPanel);
        Label("Title Card Text", titleCardPanel);
        PauseMenuPanelItemBehaviour titleCardContinue = Btn("Title Card Continue Button", titleCardPanel, "Continue", null, false).gameObject.Add<PauseMenuPanelItemBehaviour>();
        // The listener is added only now because ContinueFromTitleCard belongs to the component
        // added on the line above.
        titleCardContinue.GetComponent<Button>().onClick.AddListener(titleCardContinue.ContinueFromTitleCard);
        Label("Title Card Placeholder Text", titleCardPanel, "...");
        GameObject credits = O("Credits Text", titleCardCanvas);
        credits.Add<RectTransform>();
        credits.Add<Text>().text = "Credits";
        credits.Add<Animator>();
        credits.Add<CreditsTextBehaviour>();

        // Subtitles Canvas is a child of an object named Subtitles made in the same expression.
        GameObject subtitlesCanvas = O("Subtitles Canvas", O("Subtitles"));
        subtitlesCanvas.Add<Canvas>();
        GameObject subtitlesPanel = O("Subtitles Panel", subtitlesCanvas);
        subtitlesPanel.Add<CanvasRenderer>();
        Label("Subtitles Text", subtitlesPanel);
        O("Lip Sync Clips");
        GameObject hud = O("HUD Canvas");
        hud.Add<Canvas>();
        Label("Moon Counter Text", O("Moon Counter Panel", hud));
        Label("Stone Counter Text", O("Stone Counter Panel", hud));

        // Song 1: seven moons high over the field
        for (int i = 0; i < 7; i++)
        {
            // Moon i+1 sits at x = -30 + 10i, so the seven run from x -30 to 30 in steps of 10,
            // all at height 90 and z 150, scaled by 8.
            GameObject moon = Scaled(O("Sphere Moon " + (i + 1), null, -30f + 10f * i, 90f, 150f), 8f, 8f, 8f);
            moon.Add<MoonBehaviour>();
            moon.Add<Rigidbody>().useGravity = false;
            moon.Add<SphereCollider>();
            O("Moon Glow", moon).Add<ParticleSystem>();
        }

        // Song 2: the village, its villagers and the archway
        Villager("Qing", 6f, 175f, yi);
        Villager("Wen", -6f, 185f, yi);
        Villager("Zhi", -9f, 185f, yi);
        // The bridge starts at zero scale and carries only an empty mesh with a name.
        Scaled(O("Bridge", null, 0f, 0f, 120f), 0f, 0f, 0f).Add<MeshFilter>().sharedMesh = new Mesh { name = "SM_Env_Bridge_03" };
        // Two triggers 0.15 apart along z: the teleporter barrier at z 230 and the null barrier
        // just behind it at 230.15.
        GameObject archwayBarrier = O("Village Archway Barrier", null, 0.4f, 2f, 230f);
        archwayBarrier.Add<ArchwayTeleporterBehaviour>();
        Trigger(archwayBarrier);
        GameObject nullBarrier = O("Village Archway Null Barrier", null, 0.4f, 2f, 230.15f);
        nullBarrier.Add<ArchwayNullBarrierBehaviour>();
        Trigger(nullBarrier);
        // The archway and portal surface share the teleporter's position and start at zero scale.
        Scaled(O("Village Archway", null, 0.4f, 2f, 230f), 0f, 0f, 0f);
        Scaled(O("Portal Surface", null, 0.4f, 2f, 230f), 0f, 0f, 0f);
        O("Portal Logic").Add<Portal>();
        // The four portal camera objects are bare, with no components.
        foreach (string portalCamera in new[] { "Village Portal Camera Source", "Village Portal Camera Destination", "Highland Portal Camera Source", "Highland Portal Camera Destination" }) O(portalCamera);

        // Song 3: the gods, the gongs and the highland buildings
        foreach (string god in new[] { "Jin", "Mu", "Shui" })
        {
            // Jin, Mu and Shui sit at x -3, 0 and 3, height 282, z 1000.
            GameObject g = O("God " + god, null, god == "Jin" ? -3f : god == "Mu" ? 0f : 3f, 282f, 1000f);
            g.Add<Light>();
            g.Add<BoxCollider>();
            O("Lip Sync - God " + god, g).Add<LipSync>();
        }
        GameObject gongs = O("Gongs", null, 0f, 262f, 990f);
        for (int i = 0; i < 3; i++)
        {
            // Under Gongs at (0, 262, 990) these local positions put the gongs at world x -6, 0
            // and 6, height 264.
            GameObject gong = O("Gong " + (i + 1), gongs, -6f + 6f * i, 2f, 0f);
            gong.Add<GongBehaviour>();
            Emitter(gong, "event:/FX/Gong");
            Trigger(gong);
        }
        GameObject outroBarrier = Scaled(O("Poster Child Outro Barrier", null, 0f, 262f, 930f), 0f, 0f, 0f);
        outroBarrier.Add<PosterChildOutroBarrierBehaviour>();
        outroBarrier.Add<BoxCollider>();

        // Song 5: the raw stones on the mountain side and the stone spawner
        GameObject rawStones = O("Raw Stones", null, 0f, 2f, 60f);
        for (int i = 0; i < 6; i++)
        {
            // The six stones sit at local x -10, -6, -2, 2, 6 and 10 under Raw Stones at z 60.
            GameObject stone = O("Raw Stone " + (i + 1), rawStones, -10f + 4f * i, 0f, 0f);
            stone.Add<RawStoneBehaviour>();
            stone.Add<BoxCollider>();
            stone.Add<Rigidbody>().useGravity = false;
            Emitter(stone, "event:/FX/Stone");
        }
        GameObject stonePrefab = Engine.Prefab(() => { GameObject s = O("Stone"); s.Add<BoxCollider>(); return s; });
        EntityManagerBehaviour spawner = O("Stone Spawner").Add<EntityManagerBehaviour>();
        spawner.entityTypes = new[] { stonePrefab };
        spawner.entitiesParent = O("Spawned Stones");
        // numEntities matches the six raw stones, and positionOffsetZ 60 matches their z.
        spawner.numEntities = 6;
        spawner.positionRange = 5f;
        spawner.positionOffsetY = 1f;
        spawner.positionOffsetZ = 60f;

        // Barriers that arrows ignore, and scenery that the songs show, hide and move
        foreach (string root in new[] { "Mountain Half Barriers", "Mountain Barriers", "Village Barriers", "Highland Barriers" })
        {
            GameObject r = O(root);
            // TrimEnd('s') turns Village Barriers into Village Barrier, so each root gets children
            // Village Barrier 1 and 2 at local z 100 and 200.
            for (int i = 1; i <= 2; i++) O(root.TrimEnd('s') + " " + i, r, 0f, 0f, 100f * i).Add<BoxCollider>();
        }
        foreach (string scenery in new[] { "Bridge Barrier", "Bridge-Village Barrier", "Village Verse 1 Barrier", "Village Verse 2 Barrier", "Village Verse 3 Barrier",
            "Temple", "Castle Entrance", "Castle Entrance Props Outward", "Stairs Barrier Entrance", "Stairs Barrier Exit", "Disapparation Nav Barrier",
            "Post Highland Buildings Disapparation Barrier", "Vessel", "Planet Fireworks", "Planet Snow", "FX_Explosion_Rubble", "Mountain Fog", "Village Fog" })
            O(scenery);
        Scaled(O("Planet Clouds"), 0f, 0f, 0f);
        Scaled(O("Mountain Ramps"), 0f, 0f, 0f);
        O("Arrow Ignorer", null, 5f, 1f, 5f).Add<ArrowIgnorerBehaviour>().gameObject.Add<BoxCollider>();

        // Cutscenes and their lights
        foreach (string cutscene in new[] { "Raindrops Verse 1", "Raindrops Bridge 1", "Raindrops Bridge 2", "Raindrops Verse 2", "Raindrops Verse 3",
            "Orange Grey Skies Verse 3", "Orange Grey Skies Chorus 2", "Poster Child Verse 1", "Poster Child Verse 2", "Poster Child Verse 3",
            "Interlude", "Virgil's Chant Verse 2", "Virgil's Chant Chorus 2", "Virgil's Chant Outro", "A New Home A" })
            O("Cutscene - " + cutscene).Add<Cutscene>();
        foreach (string light in new[] { "Raindrops Verse 1", "Raindrops Verse 2", "Raindrops Verse 3", "Orange Grey Skies Verse 3", "Poster Child", "Interlude", "Virgil's Chant" })
            O("Cutscene - " + light + " - Light").Add<Light>();
        // The opening cutscene's length is 1, and the starter below is pointed at it.
        Cutscene opening = O("Cutscene - Opening").Add<Cutscene>();
        opening.length = 1f;
        PlayCutsceneOnStart starter = O("Cutscene Starter").Add<PlayCutsceneOnStart>();
        starter.cutscene = opening;
        // onFinish is created here with a listener that logs a fixed line, so the console shows
        // when the starter raises it.
        starter.onFinish = new UnityEvent();
        starter.onFinish.AddListener(() => Debug.Log("Cutscene Starter: onFinish"));

        // The sample-scene tools
        GameObject menu = Engine.Prefab(() =>
        {
            GameObject m = O("MenuUI");
            m.Add<SceneAndURLLoader>();
            O("Pause Menu", m).Add<PauseMenu>();
            CameraSwitch cameraSwitch = O("Camera Switch", m).Add<CameraSwitch>();
            // The prefab builder captures mainCamera and directorCamera from this scene build, so
            // the switch refers to those two objects.
            cameraSwitch.objects = new[] { mainCamera, directorCamera };
            cameraSwitch.text = Label("Camera Switch Label", cameraSwitch.gameObject);
            O("Level Reset", m).Add<LevelReset>();
            return m;
        });
        O("Menu Scene Loader").Add<MenuSceneLoader>().menuUI = menu;
        // The camera rig is given as the object PlaceTargetWithMouse sets its target on.
        O("Mouse Target").Add<PlaceTargetWithMouse>().setTargetOn = rig;

        // Managers and music, made last so that the objects they drive have started before them
        GameManagerBehaviour gameManager = O("Game Manager").Add<GameManagerBehaviour>();
        PauseMenuManagerBehaviour pauseMenu = O("Pause Menu Manager").Add<PauseMenuManagerBehaviour>();
        pauseMenu.gameManager = gameManager;
        // The game manager and the pause menu manager hold references to each other, set both ways
        // here.
        gameManager.pauseMenuManager = pauseMenu;
        GameObject pauseCanvas = O("Pause Menu Canvas", pauseMenu.gameObject);
        pauseCanvas.Add<Canvas>();
        PauseMenuPanelItemBehaviour pauseContinue = Btn("Continue Button", pauseCanvas, "Continue", null, false).gameObject.Add<PauseMenuPanelItemBehaviour>();
        pauseContinue.GetComponent<Button>().onClick.AddListener(pauseContinue.Continue);
        PauseMenuPanelItemBehaviour pauseExit = Btn("Exit Button", pauseCanvas, "Exit", null, false).gameObject.Add<PauseMenuPanelItemBehaviour>();
        pauseExit.GetComponent<Button>().onClick.AddListener(pauseExit.ToMainMenu);
        // Bare objects named after the start menu's panels, so looking up any of these names finds
        // an object in this scene too.
        foreach (string panel in new[] { "Start Menu Panel", "Settings Panel", "Credits Panel", "Songs Panel", "Journal Panel", "Loading Screen Panel", "Help Panel" }) O(panel, pauseCanvas);
        GameObject dropdown = O("Language Dropdown", pauseCanvas);
        dropdown.Add<Dropdown>();
        dropdown.Add<LanguageDropdownBehaviour>();

        SongEventScheduler scheduler = O("Song Event Scheduler").Add<SongEventScheduler>();
        scheduler.yi = yi;
        // The black skybox is a new material carrying only a name.
        scheduler.blackSkyboxMaterial = new Material { name = "Black Skybox" };
        GameObject music = O("Music Emitter");
        Emitter(music, "event:/Music/Main");
        // The music command in Commands finds this object by the name Music Emitter, so renaming
        // it breaks that command.
        music.Add<MusicEmitterBehaviour>();
        O("Localization Manager").Add<LocalizationManager>();
        O("Steam Integration Object").Add<SteamIntegration>().doSteamIntegration = true;
        O("Fabric Manager").Add<FabricManagerWebGLBehaviour>();
        // Seven objects, MusicComponent_Song1 through MusicComponent_Song7.
        for (int i = 1; i <= 7; i++) O("MusicComponent_Song" + i).Add<MusicComponent>();
        O("virgils_chant chorus 2 outro").Add<AudioComponent>();
        O("orange_grey_skies_church_reprise").Add<AudioComponent>();

        // Set last, once the scheduler it points to exists.
        hero.songEventScheduler = scheduler;
    }
}
