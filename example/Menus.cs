/*
 * Registers every scene builder under its name and builds the front-end scenes: splash, main menu,
 * settings, profile and credits. Register fixes the screen at 1024 by 768, the size the pixel
 * positions in every builder assume, and then calls the fight, quick match, tournament and
 * tutorial registrations. Splash creates the object that persists across scenes, but only when
 * none exists yet. The menu scenes send button commands to components on their own objects. The
 * settings values are read and written through named get and set messages on a GameData object.
 */
using UnityEngine;

/// <summary>The splash screen with the permanent object, the main menu, settings, profile and credits.</summary>
public static partial class Scenes
{
    /// <summary>
    /// These names serve both as registration keys and as ChangeScene parameters, so one constant
    /// keeps the two in step.
    /// </summary>
    public const string Profile = "playerProfile", Credits = "credits", Tutorial = "tutorial";

    public static void Register()
    {
        // The size is set before any scene is built. Program.ScreenText compares screen points
        // against Screen.width and Screen.height.
        Screen.width = 1024;
        Screen.height = 768;
        Engine.RegisterScene("splashScreen", Splash);
        Engine.RegisterScene("mainMenu", MainMenu);
        Engine.RegisterScene("settingsMenu", Settings);
        Engine.RegisterScene(Profile, PlayerProfile);
        Engine.RegisterScene(Credits, CreditsScreen);
        RegisterFight();
        RegisterQuickMatch();
        RegisterTournaments();
        RegisterTutorial();
    }

    static void Splash()
    {
        // The lookup by name means a second visit to the splash scene does not build a second
        // permanent object.
        if (GameObject.Find("PermanentPrefab") == null) PermanentPrefab();
        Build.GuiCamera();
        Build.Obj("Splash").AddComponent<SplashScreen>().tutorialScene = Tutorial;
        Build.Text("Prompt", null, 512, 300, "TAP TO START");
    }

    /// <summary>The object that lives through every scene: save, stats, events, server, touches, resolutions, translations.</summary>
    static void PermanentPrefab()
    {
        var go = new GameObject("PermanentPrefab");
        go.AddComponent<EventDataController>();
        var data = go.AddComponent<PlayerData>();
        data.dataPreset = PlayerData.PlayerDataPreset.DeviceRelease;
        // The levels text resource and the levelup popup template from LevelupPopup are handed to
        // PlayerData here.
        data.levelsAndRanks = Build.Resource("levels");
        data.LevelupPopup = LevelupPopup();
        // Two characters are given by default. The other four are grouped into one bundle, whose
        // price is kept as a string.
        data.defaultCharacters = new[] { CharacterNames.Adolf, CharacterNames.Kim };
        data.characterBundles = new[]
        {
            new CharacterBundle
            {
                bundleName = "Basic Bundle", bundlePrice = "0.99",
                characters = new[] { CharacterNames.Abraham, CharacterNames.Mahatma, CharacterNames.Winston, CharacterNames.Josif }
            }
        };
        go.AddComponent<PlayerStats>().tournamentCount = 6;
        go.AddComponent<ServerController>();
        go.AddComponent<TouchManager>();
        // The second resolution is exactly double the first in each dimension, with scale 2 to
        // match.
        go.AddComponent<ResolutionOverride>().resolutions = new[]
        {
            new tk2dCameraResolutionOverride { width = 1024, height = 768, scale = 1f },
            new tk2dCameraResolutionOverride { width = 2048, height = 1536, scale = 2f },
        };
        // The translations are kept in this order: english first, then finnish.
        go.AddComponent<LocalizationManager>().Translations = new[] { Build.Resource("english"), Build.Resource("finnish") };
    }

    static void MainMenu()
    {
        Build.GuiCamera();
        GameObject menu = Build.Obj("Menu");
        menu.AddComponent<MainMenu>();
        // Holds the menu commands only: its Escape-quits would cut across MainMenu's Escape.
        menu.AddComponent<MenuController>().enabled = false;
        // The ChangeScene buttons below target this menu object, which carries the SceneLoader.
        menu.AddComponent<SceneLoader>();
        Build.Text("Title", null, 512, 700, "MAIN MENU");
        Build.Button("QuickMatch", null, 512, 620, menu, "ChangeScene", "quickMatchCharacterSelection", "QUICK MATCH");
        Build.Button("MatchSetup", null, 512, 560, menu, "MatchSetup", "", "MATCH SETUP");
        Build.Button("Tournaments", null, 512, 500, menu, "ChangeScene", "tournamentMenu", "TOURNAMENTS");
        Build.Button("Settings", null, 512, 440, menu, "Settings", "", "SETTINGS");
        Build.Button("Profile", null, 512, 380, menu, "ChangeScene", Profile, "PROFILE");
        Build.Button("Credits", null, 512, 320, menu, "ChangeScene", Credits, "CREDITS");
        Build.Button("MoreGames", null, 512, 260, menu, "openURL", "https://example.com/more-games", "MORE GAMES");
        Build.Button("Exit", null, 512, 200, menu, "ExitGame", "", "EXIT");
    }

    static SliderController Slider(string name, float y, GameObject target, string caption, string query, string message)
    {
        // The track sits at x 312. The caption's offset of 200 puts it at x 512, and the knob 32
        // below the track, at z -1, in front of it.
        GameObject track = Build.Obj(name + "Track", null, 312, y);
        var text = Build.Text(name + "Caption", track.transform, 200, 40);
        GameObject knob = Build.Obj(name, track.transform, 0, -32, -1);
        knob.AddComponent<BoxCollider>().size = new Vector3(40, 40, 1);
        // The knob gets a ButtonController but no sprite or caption children, unlike Build.Button,
        // so ScreenText lists it with an empty caption.
        knob.AddComponent<ButtonController>();
        var slider = knob.AddComponent<SliderController>();
        slider.caption = text;
        slider.CaptionText = caption;
        slider.Unit = "%";
        // The slider reads its value by sending valueQueryName to the target and writes it by
        // sending message to the same target, shown with a "%" unit.
        slider.Target = target;
        slider.valueQueryName = query;
        slider.message = message;
        return slider;
    }

    static SpinButtonController Spin(string name, float x, float y, string caption, int min, int max, GameObject target, string get, string set)
    {
        var spin = Build.Obj(name, null, x, y).AddComponent<SpinButtonController>();
        spin.text = Build.Text(name + "Value", spin.transform, 0, 0);
        spin.CaptionText = caption;
        spin.minValue = min;
        spin.maxValue = max;
        // One object answers both the get message and the set message. The value is kept between
        // minValue and maxValue as given by the caller.
        spin.GetValueTarget = spin.ValueTarget = target;
        spin.GetValueMessage = get;
        spin.ValueMessage = set;
        // The + and - buttons sit 120 to either side of the value and send Increase or Decrease to
        // the spin control itself.
        Build.Button(name + "Up", spin.transform, 120, 0, spin.gameObject, "Increase", "", "+", 60);
        Build.Button(name + "Down", spin.transform, -120, 0, spin.gameObject, "Decrease", "", "-", 60);
        return spin;
    }

    static void Settings()
    {
        Build.GuiCamera();
        GameObject data = Build.Obj("GameData");
        data.AddComponent<GameData>();
        data.AddComponent<AIDifficultyController>();
        Build.Text("Title", null, 512, 700, "SETTINGS");
        Slider("Volume", 600, data, "VOLUME", "GetVolume", "SetVolume");
        // The gore tickbox is a 48-square button sending SetGore. Its tickbox reads its state back
        // through GetGore on the same data object.
        var gore = Build.Button("Gore", null, 512, 480, data, "SetGore", "", " ", 48, 48);
        gore.gameObject.AddComponent<TickboxController>().Target = data;
        gore.GetComponent<TickboxController>().queryDataName = "GetGore";
        Build.Text("GoreLabel", null, 400, 480, "GORE");
        // Rounds range from 1 to 5 through the GameData get and set messages.
        Spin("Rounds", 512, 380, "ROUNDS", 1, 5, data, "GetMatchRoundCount", "SetMatchRoundCount");
        Slider("AIDifficulty", 280, data, "AI DIFFICULTY", "GetAIDifficulty", "SetAIDifficulty");
        Build.Button("Save", null, 800, 60, data, "SaveSettings", "", "SAVE");
        Build.Back("mainMenu");
    }

    static void PlayerProfile()
    {
        Build.GuiCamera();
        Build.Text("Title", null, 512, 700, "PROFILE");
        var rank = Build.Obj("Rank").AddComponent<RankView>();
        // The rank bar runs from 0 to 1, beside the rank name, number and percentage texts.
        rank.progressBar = Build.Bar("RankProgress", null, 512, 560, 1f);
        rank.rankNameText = Build.Text("RankName", null, 512, 620);
        rank.rankNumberText = Build.Text("RankNumber", null, 380, 620);
        rank.percentageText = Build.Text("RankPercent", null, 700, 560);
        var stats = Build.Obj("Stats").AddComponent<PlayerStatsView>();
        stats.favoriteCharacter = Build.Text("FavoriteCharacter", null, 512, 460);
        stats.winRatio = Build.Text("WinRatio", null, 512, 400);
        stats.tournamentsCleared = Build.Text("TournamentsCleared", null, 512, 340);
        Build.Back("mainMenu");
    }

    static void CreditsScreen()
    {
        Build.GuiCamera();
        // The text starts at y -100, below the screen, which matches startHeight. endHeight 900
        // lies above the 768-high screen, so the scroll covers the full height.
        var text = Build.Text("CreditsText", null, 512, -100,
            "CREDITS\n\nGame design and programming\nThe studio team\n\nArt and sound\nThe studio team\n\nThanks for playing!");
        var credits = text.gameObject.AddComponent<ScrollingCredits>();
        credits.scrollSpeed = 60f;
        credits.startHeight = -100f;
        credits.endHeight = 900f;
        Build.Back("mainMenu");
    }
}
