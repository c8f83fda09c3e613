/*
 * Builds the match setup, loading screen and arena scenes in code, together with the template
 * objects they reuse. Pose, Prefabs and LevelupPopup create templates through Engine.Template and
 * keep them in static fields, so later scene loads reuse the same objects. Arena wires these
 * templates into a GameController, and adds the cameras, walls, HUD, pause menu and match-over
 * screen. The two arenas share one builder and differ only in round time. Arenas, ArenaNames and
 * the level selector must therefore keep the same order.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>Match setup, the loading screen, the arenas and the fight's prefabs.</summary>
public static partial class Scenes
{
    /// <summary>
    /// Index 0 here is registered with a 75-second round and index 1 with a 60-second round, and
    /// ArenaNames gives their display names at the same indices.
    /// </summary>
    public static readonly string[] Arenas = { "arenaBunker", "arenaPalace" };
    public static readonly string[] ArenaNames = { "BUNKER", "PALACE" };
    /// <summary>
    /// Enum.GetNames lists the names ordered by underlying value. The character lists, mugshot
    /// frames, loading screen and announcer clips all use this one array, so they agree on the
    /// order.
    /// </summary>
    static readonly string[] Characters = Enum.GetNames(typeof(CharacterNames));
    /// <summary>
    /// Templates stay null until first built and are then reused across scene loads. The check on
    /// element 0 also rebuilds them when the first template reads as null.
    /// </summary>
    static Transform[] ragdolls, poses;
    /// <summary>
    /// The joypad, combo, gem and star templates are filled by Prefabs. The levelup template is
    /// filled by LevelupPopup.
    /// </summary>
    static Transform joypad, combo, gem, star, levelup;

    static void RegisterFight()
    {
        Engine.RegisterScene("matchSetup", MatchSetup);
        Engine.RegisterScene("loadingScreen", LoadingScreenScene);
        // Each lambda fixes its arena's round time when the engine runs the builder for that scene
        // name.
        Engine.RegisterScene(Arenas[0], () => Arena(75f));
        Engine.RegisterScene(Arenas[1], () => Arena(60f));
    }

    /// <summary>
    /// One clip is made per name, in the order given. For example, vocal.numbers[0] in Arena is
    /// "number 1".
    /// </summary>
    static AudioClip[] Clips(params string[] names) => names.Select(n => new AudioClip(n, 0.5f)).ToArray();

    static void MatchSetup()
    {
        Build.GuiCamera();
        GameObject setup = Build.Obj("MatchSetup");
        var controller = setup.AddComponent<MatchSetupController>();
        // Both character lists are handed this same header text object.
        var header = Build.Text("Header", null, 512, 720);
        controller.aiToggles = new ToggleSwitchController[2];
        for (int p = 0; p < 2; p++)
        {
            // Player 1 (p 0) sits on the right at x 768, and player 2 on the left at x 256.
            float x = p == 0 ? 768 : 256;
            var list = Build.Obj("Player" + (p + 1) + "Character", null, x, 520).AddComponent<CharacterListController>();
            list.PlayerIndex = p;
            list.CharacterNames = Characters;
            // The starting choice is stored as the enum's integer value, and each player starts on
            // a different character.
            list.SelectedCharacterID = (int)(p == 0 ? CharacterNames.Kim : CharacterNames.Adolf);
            list.HeaderText = header;
            list.NameView = Build.Text("Player" + (p + 1) + "Name", list.transform, 0, -110);
            list.mugShot = Build.Sprite("Player" + (p + 1) + "MugShot", list.transform, 0, 0, Characters);
            list.lockSymbol = Build.Sprite("Player" + (p + 1) + "Lock", list.transform, 0, 0, "lock");
            // The step string is both the ChangeCharacter parameter and what picks the caption:
            // "1" gives ">" and "-1" gives "<". The 60-wide buttons sit 110 units to either side
            // of the list, and CharacterIndex receives the player index p.
            foreach (var (name, dx, step) in new[] { ("Next", 110, "1"), ("Previous", -110, "-1") })
                Build.Button("Player" + (p + 1) + name, list.transform, dx, 0, list.gameObject, "ChangeCharacter", step, step == "1" ? ">" : "<", 60)
                    .gameObject.AddComponent<CharacterSelectionButtonController>().CharacterIndex = p;
            var toggle = Build.Obj("Player" + (p + 1) + "Toggle", null, x, 340).AddComponent<ToggleSwitchController>();
            // Player 1's toggle starts on, showing the enabled caption "PLAYER". Player 2's starts
            // off, showing "AI".
            toggle.ToggleValue = p == 0;
            toggle.TogglerSprite = Build.Sprite("knob", toggle.transform, 0, 0, "toggle");
            toggle.caption = Build.Text("Player" + (p + 1) + "ToggleCaption", toggle.transform, 0, 40);
            toggle.enabledCaption = "PLAYER";
            toggle.disabledCaption = "AI";
            toggle.positiveColor = Color.green;
            toggle.negativeColor = Color.red;
            // The switch button sits over the knob at the toggle's centre and sends "toggle" to
            // it. It is 100 by 40 and has no caption.
            Build.Button("Player" + (p + 1) + "Switch", toggle.transform, 0, 0, toggle.gameObject, "toggle", "", "", 100, 40);
            controller.aiToggles[p] = toggle;
        }
        var levels = Build.Obj("LevelSelector", null, 512, 200).AddComponent<LevelSelector>();
        levels.LevelShot = Build.Sprite("LevelShot", levels.transform, 0, 0, Arenas);
        levels.LevelNameView = Build.Text("LevelName", levels.transform, 0, -60);
        // Every arena is allowed, so the selector can step through both entries of Arenas and
        // ArenaNames.
        levels.AllowedLevels = Arenas.Length;
        levels.LevelNames = ArenaNames;
        levels.sceneNames = Arenas;
        foreach (var (name, dx, step) in new[] { ("NextLevel", 160, "1"), ("PreviousLevel", -160, "-1") })
            Build.Button(name, levels.transform, dx, 0, levels.gameObject, "changeLevel", step, step == "1" ? ">" : "<", 60)
                .gameObject.AddComponent<LevelButtonController>();
        // The start button is handed to the controller, while the back button only sends
        // ReturnToMain to the setup object.
        controller.StartButton = Build.Button("Start", null, 900, 60, setup, "StartGame", "", "START");
        Build.Button("Back", null, 100, 60, setup, "ReturnToMain", "", "BACK");
    }

    /// <summary>
    /// The two materials are named after the character with the suffixes " A" and " B", the same
    /// naming Ragdoll uses, so a pose and a fighter share materials by name.
    /// </summary>
    static Transform Pose(CharacterNames who)
    {
        GameObject pose = Engine.Template(Build.Obj("Pose " + who));
        var controller = pose.AddComponent<CharacterPoseController>();
        controller.characterName = who;
        controller.materials = new[] { new Material(who + " A"), new Material(who + " B") };
        Build.Obj("body", pose.transform).AddComponent<MeshRenderer>();
        return pose.transform;
    }

    static void LoadingScreenScene()
    {
        // Poses follow the enum's value order, like Characters. The loading screen receives both
        // arrays, so index i of one matches index i of the other.
        if (poses == null || poses[0] == null) poses = Enum.GetValues(typeof(CharacterNames)).Cast<CharacterNames>().Select(Pose).ToArray();
        GameObject root = Build.Obj("LoadingScreen");
        root.tag = "LoadingScreen";
        var camera = Build.Obj("LoadingCamera", root.transform, 0, 0, -100).AddComponent<Camera>();
        camera.orthographic = true;
        var screen = root.AddComponent<LoadingScreen>();
        screen.loadingText = Build.Text("LoadingText", root.transform, 512, 600);
        screen.screenTip = Build.Text("Tip", root.transform, 512, 120);
        // 512, 384 is the centre of the 1024 by 768 screen that Scenes.Register sets.
        screen.centerAnchor = Build.Obj("CenterAnchor", root.transform, 512, 384).transform;
        screen.characterPoses = poses;
        screen.characterNames = Characters;
        screen.loadingScreenTips = new[]
        {
            "Hit the HEAD^with your fists and feet", "Fists and feet are HARD,^heads and bodies are SOFT",
            "Win a round unhurt^for a KNOCKOUT", "Climb the ranks^to open new tournaments",
        };
    }

    static Transform Particles(string name)
    {
        // Each call makes a new template, so every ragdoll gets its own Blood and Block templates
        // rather than sharing one.
        GameObject p = Engine.Template(Build.Obj(name));
        p.AddComponent<ParticleSystem>();
        return p.transform;
    }

    static GameObject Limb(string name, Transform parent, float x, float y, bool hard, GameObject joinedTo, float mass = 10f)
    {
        GameObject go = Build.Obj(name, parent, x, y);
        go.AddComponent<Rigidbody>().mass = mass;
        var capsule = go.AddComponent<CapsuleCollider>();
        // Direction 0 lays the capsule along the local x axis, so a limb is 1.2 long across and
        // 0.5 in radius.
        capsule.direction = 0;
        capsule.radius = 0.5f;
        capsule.height = 1.2f;
        var limb = go.AddComponent<Limb>();
        // Hard and Soft are always opposite. Fists and feet are built hard, and every other limb
        // is soft.
        limb.Hard = hard;
        limb.Soft = !hard;
        limb.Toughness = 10f;
        limb.ReturnToZ0 = true;
        // Only a limb given a body to join gets a hinge. The hip passes null, so it is the free
        // root of the chain.
        if (joinedTo != null)
        {
            var joint = go.AddComponent<HingeJoint>();
            joint.connectedBody = joinedTo.rigidbody;
            joint.axis = new Vector3(0, 1, 1);
        }
        return go;
    }

    /// <summary>A ragdoll: the controller tagged Ragdoll beside the hip and its limbs, a skinned mesh and a blob shadow.</summary>
    static Transform Ragdoll(CharacterNames who)
    {
        GameObject root = Engine.Template(Build.Obj("Ragdoll " + who));
        GameObject controller = Build.Obj("controller", root.transform);
        controller.tag = "Ragdoll";
        var ragdoll = controller.AddComponent<RagdollController>();
        var ai = controller.AddComponent<AIPlayer>();
        ai.AttackActivation = 4f;
        ai.ApproachActivation = 8f;
        ai.ApproachMaxValue = 20f;
        ragdoll.CharacterName = who.ToString();
        ragdoll.Health = 3f;
        ragdoll.HeadMass = 10f;
        ragdoll.materials = new[] { new Material(who + " A"), new Material(who + " B") };
        // Each ragdoll gets fresh Blood and Block templates from Particles. The hit sounds are
        // single-clip arrays.
        ragdoll.BloodParticlePrefab = Particles("Blood");
        ragdoll.BlockParticlePrefab = Particles("Block");
        ragdoll.hardOnSoftSounds = Clips("punch");
        ragdoll.hardOnHardSounds = Clips("block");
        // Each limb is parented to the limb it hinges on, so positions add up. The chest at y 1.2
        // under the hip, with the head at 1.2 under the chest, puts the head 2.4 above the hip.
        GameObject hip = Limb("hip", root.transform, 0, 0, false, null);
        GameObject chest = Limb("chest", hip.transform, 0, 1.2f, false, hip);
        GameObject head = Limb("head", chest.transform, 0, 1.2f, false, chest);
        // Side -1 builds the left limbs and 1 the right, mirroring the x offsets. The left upper
        // arm sits at x -1.2 from the chest, and its fist a further -1.2, so the fist is 2.4 left
        // of the chest. The feet sit 0.5 and then 0.3 out from the hip.
        foreach (int side in new[] { -1, 1 })
        {
            string s = side < 0 ? "left" : "right";
            GameObject arm = Limb(s + " upper arm", chest.transform, side * 1.2f, 0.4f, false, chest);
            Limb(s + " fist", arm.transform, side * 1.2f, 0, true, arm);
            GameObject leg = Limb(s + " leg", hip.transform, side * 0.5f, -1.2f, false, hip);
            Limb(s + " foot", leg.transform, side * 0.3f, -1.2f, true, leg);
        }
        Build.Obj("mesh", root.transform).AddComponent<SkinnedMeshRenderer>();
        GameObject shadow = Build.Obj("shadow", root.transform);
        shadow.AddComponent<MeshRenderer>();
        // The shadow is told to follow the hip, the root of the limb chain.
        shadow.AddComponent<BlobShadowController>().parentTransform = hip.transform;
        // Only this one character gets a cigar. It is a 0.1-mass body hinged to the head, and its
        // controller receives both the ragdoll and the hinge.
        if (who == CharacterNames.Winston)
        {
            GameObject cigar = Build.Obj("cigar", head.transform, 0.6f, -0.2f);
            cigar.AddComponent<Rigidbody>().mass = 0.1f;
            var joint = cigar.AddComponent<HingeJoint>();
            joint.connectedBody = head.rigidbody;
            var cigarController = cigar.AddComponent<CigarController>();
            cigarController.ragdoll = ragdoll;
            cigarController.joint = joint;
        }
        return root.transform;
    }

    static Transform Joypad()
    {
        // The arrow template is built first because the pad stores it as guideArrowPrefab.
        GameObject arrow = Engine.Template(Build.Obj("GuideArrow"));
        arrow.AddComponent<Quad>().Width = 1f;
        // This fetches the Quad added on the line above, to set its height beside the width of 1.
        arrow.GetComponent<Quad>().Height = 0.5f;
        arrow.AddComponent<GuideArrow>().distanceFromHead = 2f;
        GameObject pad = Engine.Template(Build.Obj("Joypad"));
        var controller = pad.AddComponent<OnscreenJoypadController>();
        controller.Radius = 60f;
        controller.stickSprite = Build.Sprite("stick", pad.transform, 0, 0, "stick");
        controller.guideArrowPrefab = arrow.transform;
        return pad.transform;
    }

    static void Prefabs()
    {
        // Arena calls this on every load. The early return keeps a single set of templates unless
        // the first ragdoll reads as null.
        if (ragdolls != null && ragdolls[0] != null) return;
        // Ragdoll templates are built in the enum's value order, matching Characters and the
        // loading screen's poses.
        ragdolls = Enum.GetValues(typeof(CharacterNames)).Cast<CharacterNames>().Select(Ragdoll).ToArray();
        joypad = Joypad();
        GameObject comboEffect = Engine.Template(Build.Obj("ComboEffect"));
        // The combo effect's particle script and its text mesh sit on the same object.
        comboEffect.AddComponent<ComboParticle>().textMesh = comboEffect.AddComponent<tk2dTextMesh>();
        combo = comboEffect.transform;
        gem = Engine.Template(Build.Obj("Gem")).transform;
        gem.gameObject.AddComponent<tk2dSprite>().spriteNames = new[] { "gem" };
        GameObject xpStar = Engine.Template(Build.Obj("XPStar"));
        xpStar.AddComponent<tk2dSprite>().spriteNames = new[] { "star" };
        // The star template is removed once within 8 units of its target. MatchOverScreen sets
        // that target to the rank bar.
        xpStar.AddComponent<MoveTo>().destroyOnTargetRadius = 8f;
        star = xpStar.transform;
    }

    /// <summary>The level-up popup that PlayerData shows when a rank is passed.</summary>
    static Transform LevelupPopup()
    {
        // The popup is built once and cached in levelup. Scenes.PermanentPrefab calls this to give
        // PlayerData its template.
        if (levelup != null) return levelup;
        GameObject popup = Engine.Template(Build.Obj("LevelupPopup"));
        var screen = popup.AddComponent<LevelupScreen>();
        Build.Text("LevelupTitle", popup.transform, 0, 80, "RANK UP!");
        screen.rankName = Build.Text("LevelupRankName", popup.transform, 0, 20);
        // The continue button sends "close" to the popup itself.
        screen.continueButton = Build.Button("LevelupContinue", popup.transform, 0, -80, popup, "close", "", "CONTINUE");
        screen.rankNameGlitter = Build.Obj("glitter", popup.transform).AddComponent<ParticleSystem>();
        return levelup = popup.transform;
    }

    static void Level(string name, float x, float y, float w, float h)
    {
        GameObject wall = Build.Obj(name, null, x, y);
        wall.tag = "LevelObject";
        // The box is 10 deep on z. Level objects are tagged LevelObject so the rest of the game
        // can find them by tag.
        wall.AddComponent<BoxCollider>().size = new Vector3(w, h, 10);
        wall.AddComponent<MeshRenderer>();
        wall.AddComponent<WallObject>();
    }

    static ButtonController GuiButton(string name, Transform parent, float x, float y, GameObject target, string command, string caption, Camera gui)
    {
        var button = Build.Button(name, parent, x, y, target, command, "", caption);
        // Without a view camera, Program.CameraOf would project the button through Camera.main. In
        // an arena that is the perspective main camera, not the GUI one.
        button.viewCamera = gui;
        return button;
    }

    static void Arena(float roundTime)
    {
        // Templates must exist before the GameController below reads ragdolls, joypad and combo.
        Prefabs();
        GameObject main = Build.Obj("Main Camera", null, 0, 8, -40);
        main.tag = "MainCamera";
        // The main camera sits 40 units back and 8 up, with a narrow 20-degree field of view.
        main.AddComponent<Camera>().fov = 20f;
        var follow = main.AddComponent<CameraController>();
        follow.MovementSmoothness = follow.RotationSmoothness = follow.ZoomSmoothness = 0.05f;
        follow.yOffset = 2f;
        var recorder = Build.Obj("CamCorder", main.transform).AddComponent<CamCorder>();
        recorder.FPS = 30;
        recorder.playbackSpeed = 0.1f;
        recorder.isRecording = true;
        // The GUI camera is tagged "GUICamera", so the perspective camera above stays Camera.main.
        Camera gui = Build.GuiCamera("GUICamera");
        gui.gameObject.AddComponent<DisableRenderSettings>();
        // The anchors sit 150 pixels in from the left and right edges of the 1024-wide screen,
        // since 1024 - 150 = 874.
        Build.Obj("JOYPAD_ANCHOR_LEFT", gui.transform, 150, 150, 100);
        Build.Obj("JOYPAD_ANCHOR_RIGHT", gui.transform, 874, 150, 100);
        // The two spawn points mirror each other at x -8 and 8, both 2 units above the floor's
        // centre.
        foreach (var (index, x) in new[] { (SpawnPoint.PlayerIndex.One, -8f), (SpawnPoint.PlayerIndex.Two, 8f) })
        {
            GameObject spawn = Build.Obj("SpawnPoint " + index, null, x, 2);
            spawn.tag = "SpawnPoint";
            spawn.AddComponent<SpawnPoint>().player = index;
            Build.Obj("marker", spawn.transform).AddComponent<MeshRenderer>();
        }
        // The floor spans x -30 to 30 and y -3 to -1, and the ceiling spans y 29 to 31. The walls
        // are centred at y 14 with height 34, so they span -3 to 31 and close the corners. Their
        // inner faces at x ±24 bound the fighting space.
        Level("Floor", 0, -2, 60, 2);
        Level("Ceiling", 0, 30, 60, 2);
        Level("Left Wall", -25, 14, 2, 34);
        Level("Right Wall", 25, 14, 2, 34);

        GameObject game = Build.Obj("GameController");
        var controller = game.AddComponent<GameController>();
        controller.RagdollPrefabs = ragdolls;
        controller.JoypadPrefab = joypad;
        controller.ComboEffectPrefab = combo;
        controller.roundTime = roundTime;
        // SecsBeforeStart is a whole 2, while the fight screen lasts 1.0.
        controller.SecsBeforeStart = 2;
        controller.FightScreenDuration = 1f;
        GameObject announcer = Build.Obj("Announcer", game.transform, 512, 500);
        announcer.AddComponent<tk2dTextMesh>();
        announcer.AddComponent<AnnouncerController>().tapToContinue = Build.Text("TapToContinue", game.transform, 512, 420);
        for (int p = 0; p < 2; p++)
        {
            // Player 1's health display sits at the left, x 200, and player 2's at the right, x
            // 824 (1024 - 200), both near the top at y 720.
            var health = Build.Obj("Health P" + (p + 1), game.transform, p == 0 ? 200 : 824, 720).AddComponent<HealthViewController>();
            health.PlayerIndex = p;
            health.nameText = Build.Text("Name P" + (p + 1), health.transform, 0, 30);
            health.scoreCountergemPrefab = gem;
            // Health bars run to 100, unlike the 0-to-1 bars of the match-over screen.
            health.healthBar = Build.Bar("HealthBar P" + (p + 1), health.transform, 0, 0, 100);
        }
        Build.Text("Timer", game.transform, 512, 720).gameObject.AddComponent<GameTimerController>();

        // The match-over screen goes in before the pause menu, using the same GUI camera for its
        // buttons.
        MatchOverScreen(gui);
        // z 10 puts the menu behind the arena GUI built at z 0, and UIGroup centres it on screen.
        GameObject pause = Build.Obj("PauseMenu", null, 512, 384, 10);
        pause.AddComponent<UIGroup>().placementMode = UIGroup.PlacementMode.CenterToScreen;
        var menu = pause.AddComponent<PauseMenu>();
        Build.Text("Paused", pause.transform, 0, 100, "PAUSED");
        // Resume and the II pause button both send "Show" to the pause menu. The II button is also
        // handed to PauseMenu as its toggle button.
        GuiButton("Resume", pause.transform, 0, 0, pause, "Show", "RESUME", gui);
        GuiButton("PauseExit", pause.transform, 0, -80, pause, "Exit", "EXIT", gui);
        menu.togglePauseButton = GuiButton("Pause", null, 980, 730, pause, "Show", "II", gui);

        GameObject voice = Build.Obj("VocalAnnouncer");
        var vocal = voice.AddComponent<VocalAnnouncer>();
        vocal.audioSource = voice.AddComponent<AudioSource>();
        vocal.wordPause = 0.1f;
        // Range(1, 10) gives clips "number 1" to "number 10", so index i holds the number i + 1.
        vocal.numbers = Clips(Enumerable.Range(1, 10).Select(n => "number " + n).ToArray());
        vocal.characters = Clips(Characters);
        vocal.common = Clips("fight", "overtime", "round", "splendid", "versus");

        // At y 28.5 the wire hangs just under the ceiling's lower face at 29. Its width of 48
        // matches the span between the inner wall faces at ±24.
        GameObject wire = Build.Obj("BarbWire", null, 0, 28.5f);
        var barb = wire.AddComponent<BarbWire>();
        barb.width = 48f;
        barb.height = 1f;
        Build.Obj("wire", wire.transform).AddComponent<Quad>();
        // The fan turns about the z axis at 90 per unit of time given to Rotate.
        Build.Obj("Fan", null, -20, 24).AddComponent<Rotate>().rotationSpeed = new Vector3(0, 0, 90);
        Build.Obj("Spotlight", null, 0, 26).AddComponent<LookAt>();
        var sign = Build.Obj("Sign", null, 0, 20, 5).AddComponent<SinScaler>();
        sign.baseSize = 1f;
        sign.multiplier = 0.1f;
        Build.Obj("Backdrop").AddComponent<FixToCameraPosition>();
    }

    static void MatchOverScreen(Camera gui)
    {
        GameObject screen = Build.Obj("MatchOverScreen", null, 512, 384, 10);
        screen.AddComponent<UIGroup>().placementMode = UIGroup.PlacementMode.CenterToScreen;
        var over = screen.AddComponent<GameOverController>();
        Transform t = screen.transform;
        over.mainCaption = Build.Text("MainCaption", t, 0, 250);
        over.winPointsCaption = Build.Text("WinPoints", t, 0, 150);
        over.coinsCaption = Build.Text("Coins", t, 0, 60);
        over.xpGainedCaption = Build.Text("XPGained", t, 200, 20);
        // The match-over bars run from 0 to 1. The rank bar is nested two levels down, under
        // RankPanel and RankBarHolder.
        over.xpGainedBar = Build.Bar("XPGainedBar", t, 0, 20, 1);
        GameObject holder = Build.Obj("RankBarHolder", Build.Obj("RankPanel", t).transform);
        over.playerRankProgressBar = Build.Bar("RankBar", holder.transform, 0, -40, 1);
        // Experience stars fly to the rank bar, and the star template removes itself within 8
        // units of it.
        over.xpStarTarget = over.playerRankProgressBar.transform;
        over.xpStarPrefab = star;
        over.tournamentPopupPrefab = TournamentPopup();
        over.continueButton = GuiButton("Continue", t, 150, -200, screen, "continueGame", "CONTINUE", gui);
        GuiButton("ExitToMenu", t, -150, -200, screen, "exitToMenu", "MENU", gui);
        // The two share buttons at the lower corners have no caption, and their commands go to the
        // match-over screen object.
        over.fbButton = GuiButton("Facebook", t, -300, -300, screen, "facebook", "", gui);
        over.twitterButton = GuiButton("Twitter", t, 300, -300, screen, "tweet", "", gui);
    }
}
