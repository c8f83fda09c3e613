/*
 * Builds the two quick-match scenes and registers them by name with Engine, so that loading either
 * name runs its builder. The character scene puts a QuickMatchCharacterScreen on a root object. It
 * makes one carousel for each of two players, with a node per entry in Characters and buttons that
 * send changeIndex. It then hands the sliders, name texts, multiplayer toggle and Continue button
 * to the screen's fields. The level scene does the same with one LevelSelectionSlider, a
 * screenshot sprite per arena, previous and next buttons and a rounds spinner, all wired into
 * QuickMatchLevelSelection.
 */
using UnityEngine;

/// <summary>The quick match's character carousels and level carousel.</summary>
public static partial class Scenes
{
    static void RegisterQuickMatch()
    {
        Engine.RegisterScene("quickMatchCharacterSelection", QuickMatchCharacters);
        Engine.RegisterScene("quickMatchLevelSelection", QuickMatchLevels);
    }

    static void QuickMatchCharacters()
    {
        Build.GuiCamera();
        GameObject root = Build.Obj("QuickMatch");
        var screen = root.AddComponent<QuickMatchCharacterScreen>();
        for (int p = 0; p < 2; p++)
        {
            // Player 0 sits at x 256 and player 1 at x 768, mirrored about x 512, the centre that
            // the multiplayer switch uses; the name texts below reuse the same x values.
            float x = p == 0 ? 256 : 768;
            // The nodes send purchaseCharacter three levels up: node, carousel, anchor, screen.
            GameObject anchor = Build.Obj("Player" + (p + 1) + "Anchor", root.transform);
            var slider = Build.Obj("Player" + (p + 1) + "Carousel", anchor.transform, x, 450).AddComponent<CharacterSlider>();
            slider.playerIndex = p;
            slider.touchThreshhold = 20f;
            slider.sweepThreshhold = 1f;
            for (int c = 0; c < Characters.Length; c++)
            {
                var node = Build.Obj("Player" + (p + 1) + "Node" + Characters[c], slider.transform).AddComponent<CharacterSliderNode>();
                node.sprite = Build.Sprite("Player" + (p + 1) + "Character" + Characters[c], node.transform, 0, 0, Characters);
                node.lockSprite = Build.Sprite("Player" + (p + 1) + "Lock" + Characters[c], node.transform, 0, 0, "lock");
                // Each node's Claim button sends InitiatePurchase, with an empty argument, to its
                // own node 120 units under the character picture.
                node.purchaseButton = Build.Button("Player" + (p + 1) + "Purchase" + Characters[c], node.transform, 0, -120, node.gameObject, "InitiatePurchase", "", "Claim", 200, 60);
            }
            // The up button sits 70 above the carousel's y of 450 and sends changeIndex "1"; the
            // down button sits 70 below and sends "-1".
            Build.Button("Player" + (p + 1) + "Up", anchor.transform, x + 160, 520, slider.gameObject, "changeIndex", "1", "^", 60);
            Build.Button("Player" + (p + 1) + "Down", anchor.transform, x + 160, 380, slider.gameObject, "changeIndex", "-1", "v", 60);
            // p alone decides which screen field gets this slider, so player 0's carousel must
            // stay first in the loop.
            if (p == 0) screen.player0Character = slider; else screen.player1Character = slider;
        }
        screen.p0Name = Build.Text("Player1Name", null, 256, 250);
        screen.p1Name = Build.Text("Player2Name", null, 768, 250);
        var multiplayer = Build.Obj("Multiplayer", null, 512, 620).AddComponent<ToggleSwitchController>();
        multiplayer.TogglerSprite = Build.Sprite("knob", multiplayer.transform, 0, 0, "toggle");
        multiplayer.caption = Build.Text("MultiplayerCaption", multiplayer.transform, 0, 40);
        multiplayer.enabledCaption = "2 PLAYERS";
        multiplayer.disabledCaption = "1 PLAYER";
        multiplayer.positiveColor = Color.green;
        multiplayer.negativeColor = Color.red;
        Build.Button("MultiplayerSwitch", multiplayer.transform, 0, 0, multiplayer.gameObject, "toggle", "", "", 100, 40);
        screen.multiplayerSwitch = multiplayer;
        var ai = Slider("AIDifficulty", 150, root, "AI DIFFICULTY", "getAI", "setAI");
        // The returned control's parent is moved rather than the control itself, so everything the
        // Slider helper built under that parent moves together to (312, 150).
        ai.transform.parent.localPosition = new Vector3(312, 150, 0);
        screen.continueButton = Build.Button("Continue", null, 900, 60, root, "advance", "", "CONTINUE");
        Build.Button("Back", null, 100, 60, root, "mainMenu", "", "BACK");
    }

    static void QuickMatchLevels()
    {
        Build.GuiCamera();
        GameObject root = Build.Obj("LevelSelection");
        var selection = root.AddComponent<QuickMatchLevelSelection>();
        var slider = Build.Obj("LevelCarousel", null, 512, 450).AddComponent<LevelSelectionSlider>();
        // There is one sprite per arena, all at the carousel's origin, named by ArenaNames[i];
        // ArenaNames must be at least as long as Arenas, or this indexing throws.
        for (int i = 0; i < Arenas.Length; i++) Build.Sprite("LevelShot" + ArenaNames[i], slider.transform, 0, 0, Arenas);
        slider.levelNames = Arenas;
        slider.levelViewNames = ArenaNames;
        // levelCount equals the number of sprites made above, so it must stay in step with the
        // loop bound.
        slider.levelCount = Arenas.Length;
        slider.sweepThreshhold = 2f;
        slider.levelName = Build.Text("LevelName", null, 512, 650);
        selection.levelSelector = slider;
        Build.Button("NextLevel", null, 880, 450, slider.gameObject, "changeID", "1", ">", 60);
        Build.Button("PreviousLevel", null, 144, 450, slider.gameObject, "changeID", "-1", "<", 60);
        selection.roundCountSpin = Spin("Rounds", 512, 250, "ROUNDS", 1, 5, root, "getRounds", "setRounds");
        Build.Button("Start", null, 900, 60, root, "start", "", "START");
        Build.Button("Back", null, 100, 60, root, "back", "", "BACK");
    }
}
