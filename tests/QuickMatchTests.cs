/*
 * Exercises the quick-match scenes: character selection with one carousel per player plus purchase
 * buttons, and level selection with a level carousel and a round counter. Each test hosts a fresh
 * engine, loads the scene directly and lets three frames pass before input. Results are read from
 * captions, from the Continue button's state and from the GameController statics that carry the
 * choices into the next scene.
 */
using UnityEngine;
using Xunit;

public class QuickMatchTests
{
    static void Characters()
    {
        TestWorld.Host();
        Application.LoadLevel("quickMatchCharacterSelection");
        TestWorld.Frames(3);
    }

    /// <summary>
    /// An expression-bodied property, so it looks up the current Continue button on every read.
    /// </summary>
    static ButtonController.ButtonState ContinueState => GameObject.Find("Continue").GetComponent<ButtonController>().State;

    [Fact]
    public void CarouselsPickCharactersAndOnlyUnlockedOnesContinue()
    {
        Characters();
        Assert.Equal("Kim", TestWorld.Text("Player1Name"));
        // A downward swipe on Player 1's carousel moves from Kim to Abraham. Abraham is locked, so
        // his lock is shown and Continue is disabled.
        TestWorld.Swipe(256, 400, 256, 500);
        Assert.Equal("Abraham", TestWorld.Text("Player1Name"));
        Assert.True(GameObject.Find("Player1LockAbraham").renderer.enabled);
        Assert.Equal(ButtonController.ButtonState.Disabled, ContinueState);
        // Three Down taps from Abraham reach Josif, and one Up tap goes back to Adolf, who is
        // unlocked and enables Continue.
        for (int i = 0; i < 3; i++) TestWorld.Tap("Player1Down");
        Assert.Equal("Josif", TestWorld.Text("Player1Name"));
        TestWorld.Tap("Player1Up");
        Assert.Equal("Adolf", TestWorld.Text("Player1Name"));
        Assert.Equal(ButtonController.ButtonState.Enabled, ContinueState);
        TestWorld.Tap("Continue");
        Assert.Equal("quickMatchLevelSelection", Application.loadedLevelName);
        // Both player slots hold character 0, and only the second slot is AI-controlled.
        Assert.Equal(new[] { 0, 0 }, GameController.Players);
        Assert.Equal(new[] { false, true }, GameController.EnableAI);
    }

    [Fact]
    public void LevelCarouselWrapsRoundsStayInBoundsStartPlaysTheArena()
    {
        TestWorld.Host();
        Application.LoadLevel("quickMatchLevelSelection");
        TestWorld.Frames(3);
        Assert.Equal("LEVEL\nBUNKER", TestWorld.Text("LevelName"));
        // The level carousel wraps: Previous from Bunker gives Palace, and a rightward swipe
        // brings Bunker back.
        TestWorld.Tap("PreviousLevel");
        Assert.Equal("LEVEL\nPALACE", TestWorld.Text("LevelName"));
        TestWorld.Swipe(400, 450, 600, 450);
        Assert.Equal("LEVEL\nBUNKER", TestWorld.Text("LevelName"));
        TestWorld.Tap("NextLevel");
        // From Host's default of 2 rounds, five Down taps stop at the floor of 1, and one Up tap
        // makes it 2 again.
        for (int i = 0; i < 5; i++) TestWorld.Tap("RoundsDown");
        Assert.Equal("ROUNDS\n1", TestWorld.Text("RoundsValue"));
        TestWorld.Tap("RoundsUp");
        TestWorld.Tap("Start");
        // After NextLevel, Start must load Scenes.Arenas[1] behind a loading screen, with the
        // chosen round count kept.
        Assert.Equal(Scenes.Arenas[1], Application.loadedLevelName);
        Assert.NotNull(GameObject.FindGameObjectWithTag("LoadingScreen"));
        Assert.Equal(2, GameController.RoundCount);
    }

    [Fact]
    public void UnpaidPurchaseLeavesTheCharacterLockedAndThePurchaseButtonBack()
    {
        Characters();
        TestWorld.Tap("Player1Up");
        // Ten frames let the carousel settle on Abraham before his purchase button is tapped.
        TestWorld.Frames(10);
        TestWorld.Tap("Player1PurchaseAbraham");
        TestWorld.Frames(1);
        // With no purchase result, the button stays shown, Abraham stays locked and Continue stays
        // disabled.
        Assert.True(GameObject.Find("Player1PurchaseAbraham").activeInHierarchy);
        Assert.False(PlayerData.IsCharacterUnlocked((int)CharacterNames.Abraham));
        Assert.Equal(ButtonController.ButtonState.Disabled, ContinueState);

        // A success raised afterwards must unlock all four characters listed below, not just
        // Abraham.
        StoreManager.RaisePurchaseSuccess();
        foreach (var c in new[] { CharacterNames.Abraham, CharacterNames.Mahatma, CharacterNames.Winston, CharacterNames.Josif })
            Assert.True(PlayerData.IsCharacterUnlocked((int)c));
    }
}
