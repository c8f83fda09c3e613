/*
 * Drives the menu scenes end to end through TestWorld. Each test starts a fresh engine on the
 * splash screen with Host, then feeds clicks, taps and swipes frame by frame. It checks the loaded
 * scene name, text captions, game statics and saved files. Click and Tap end with three released
 * frames, so a scene change they trigger is expected to be visible by the next assertion.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void FirstTapGoesToTheTutorialThroughTheLoadingScreen()
    {
        TestWorld.Host();
        // With no tutorialFinished pref in a new save, a click on the splash screen must route
        // through the loading screen to the tutorial. Both the loading screen's target and the
        // loaded level are checked.
        TestWorld.Click(512, 384);
        Assert.Equal(Scenes.Tutorial, LoadingScreen.SceneToBeLoaded);
        Assert.Equal(Scenes.Tutorial, Application.loadedLevelName);
    }

    [Fact]
    public void FinishedTutorialGoesToMainMenuWhoseButtonsOpenTheirScreens()
    {
        TestWorld.Host();
        // Setting the pref before the click sends the splash screen to the main menu instead.
        PlayerPrefs.SetInt("tutorialFinished", 1);
        TestWorld.Click(512, 384);
        Assert.Equal("mainMenu", Application.loadedLevelName);
        // Each pair is a main-menu button and the scene it opens. Back must return to mainMenu
        // each time, or the next button would not be found.
        foreach (var (button, scene) in new[] { ("Settings", "settingsMenu"), ("Profile", Scenes.Profile), ("Credits", Scenes.Credits) })
        {
            TestWorld.Tap(button);
            Assert.Equal(scene, Application.loadedLevelName);
            TestWorld.Tap("Back");
            Assert.Equal("mainMenu", Application.loadedLevelName);
        }
        // Escape on the main menu goes back to the splash screen within one frame.
        Input.PressKey(KeyCode.Escape);
        TestWorld.Frames(1);
        Assert.Equal("splashScreen", Application.loadedLevelName);
    }

    [Fact]
    public void SettingsChangeAndSave()
    {
        // Fresh gives a known empty folder, which Host then uses, so settings.txt can be read back
        // from dir at the end.
        string dir = TestWorld.Fresh();
        TestWorld.Host(dir);
        Application.LoadLevel("settingsMenu");
        TestWorld.Frames(3);
        Assert.Equal("VOLUME 50 %", TestWorld.Text("VolumeCaption"));
        // Presses the knob, moves 40 pixels right while held, then releases. The caption must
        // leave its default of 50 %.
        Vector3 knob = Program.TapPoint("Volume");
        Input.SetMouse(true, knob);
        TestWorld.Frames(1);
        Input.SetMouse(true, knob + new Vector3(40, 0, 0));
        TestWorld.Frames(1);
        Input.SetMouse(false, knob);
        TestWorld.Frames(3);
        Assert.NotEqual("VOLUME 50 %", TestWorld.Text("VolumeCaption"));

        // Each tap on Gore switches its caption between "X" and a blank.
        Assert.Equal("X", GameObject.Find("Gore").GetComponent<ButtonController>().Caption);
        TestWorld.Tap("Gore");
        Assert.Equal(" ", GameObject.Find("Gore").GetComponent<ButtonController>().Caption);

        // Host sets the round count to 2, so six taps would reach 8. The expected 5 shows the
        // count is capped there.
        for (int i = 0; i < 6; i++) TestWorld.Tap("RoundsUp");
        Assert.Equal("ROUNDS\n5", TestWorld.Text("RoundsValue"));
        Assert.Equal(5, GameController.RoundCount);

        TestWorld.Tap("Save");
        Assert.Equal("mainMenu", Application.loadedLevelName);
        // After the Gore toggle above, the second line of the saved settings file is expected to
        // read False.
        Assert.Equal("False", File.ReadAllLines(Path.Combine(dir, "settings.txt"))[1]);
    }

    [Fact]
    public void ProfileShowsTheNewSave()
    {
        TestWorld.Host();
        Application.LoadLevel(Scenes.Profile);
        TestWorld.Frames(3);
        Assert.Equal("1", TestWorld.Text("RankNumber"));
        Assert.Equal("Recruit", TestWorld.Text("RankName"));
        Assert.Equal("Favorite character: No games played", TestWorld.Text("FavoriteCharacter"));
        Assert.Equal("0 of 6 tournaments won", TestWorld.Text("TournamentsCleared"));
    }

    [Fact]
    public void CreditsRiseFasterWhenDraggedAndComeBackAtTheBottom()
    {
        TestWorld.Host();
        Application.LoadLevel(Scenes.Credits);
        // Sixty frames let the scroll get going before the natural rise over ten frames is
        // measured.
        TestWorld.Frames(60);
        Transform text = GameObject.Find("CreditsText").transform;
        float y = text.localPosition.y;
        TestWorld.Frames(10);
        float risen = text.localPosition.y - y;
        Assert.True(risen > 0);
        y = text.localPosition.y;
        // Swipe holds for seven frames and releases for three, so it spans the same ten frames as
        // the rise above. The drag must add more than 3 units on top of it.
        TestWorld.Swipe(500, 0, 500, 760);
        Assert.True(text.localPosition.y - y > risen + 3);
        // Steps one frame at a time, for at most 600 frames, until y drops. That drop marks the
        // wrap, and y is left holding the last height before it.
        for (int i = 0; i < 600 && text.localPosition.y >= y; i++)
        {
            y = text.localPosition.y;
            Engine.Frame();
        }
        // Before the wrap the text was above 800, and after it the text restarts below 0.
        Assert.True(y > 800 && text.localPosition.y < 0);
    }
}
