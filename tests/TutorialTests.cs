/*
 * Walks the tutorial from the splash-screen click to the main menu. Tutorial() hosts a new save
 * and clicks the splash screen, which opens the tutorial, and returns the controller so
 * tutorialPhase can be read. Steer turns the Player 1 stick each frame toward a target that may
 * move, until a phase condition holds. TapThrough waits out a popup, taps it and lets play resume.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    static TutorialController Tutorial()
    {
        TestWorld.Host();
        TestWorld.Click(512, 384);
        TestWorld.Frames(2);
        return GameObject.Find("Tutorial").GetComponent<TutorialController>();
    }

    static void TapThrough()
    {
        // The popup is tapped only after 100 frames, and 20 more pass before the caller checks or
        // steers.
        TestWorld.Frames(100);
        TestWorld.Click(512, 384);
        TestWorld.Frames(20);
    }

    /// <summary>Holds the stick from the player's head toward a moving point until done.</summary>
    static void Steer(RagdollController player, System.Func<Vector3> to, System.Func<bool> done)
    {
        // The 3000-frame cap ends the loop if the condition is never met; the caller's assertion
        // then fails.
        for (int i = 0; i < 3000 && !done(); i++)
        {
            Vector3 d = to() - player.head.position;
            // A target closer than 1 unit gives zero input; otherwise the input has length 1, so
            // the stick is either full or centered.
            d = d.magnitude < 1f ? Vector3.zero : d.normalized;
            Input.SetAxis("Player 1 horizontal", d.x);
            Input.SetAxis("Player 1 vertical", d.y);
            Engine.Frame();
        }
        // Centres the stick so later frames get no leftover input.
        Input.SetAxis("Player 1 horizontal", 0);
        Input.SetAxis("Player 1 vertical", 0);
    }

    [Fact]
    public void PhasesRunFromWelcomeToFinishedAndSaveIt()
    {
        TutorialController tutorial = Tutorial();
        // The loading screen has already gone by the time the tutorial is running.
        Assert.Null(GameObject.FindGameObjectWithTag("LoadingScreen"));
        TestWorld.Frames(70);
        Assert.EndsWith("TAP TO BEGIN!", TestWorld.Text("WelcomeText"));
        TestWorld.Click(512, 384);
        Assert.Equal(TutorialController.TutorialPhase.Movement, tutorial.tutorialPhase);
        // Forty frames of full right stick end the Movement phase.
        Input.SetAxis("Player 1 horizontal", 1);
        TestWorld.Frames(40);
        Input.SetAxis("Player 1 horizontal", 0);
        Assert.Equal(TutorialController.TutorialPhase.MovementFree, tutorial.tutorialPhase);
        TapThrough();
        RagdollController player = tutorial.playerRagdoll;
        TestWorld.Frames(70);
        var mark = (MovementTutorial)Object.FindObjectsOfType(typeof(MovementTutorial))[0];
        // Follows the MovementTutorial mark's current target until MovementFree ends.
        Steer(player, () => mark.targetPosition, () => tutorial.tutorialPhase != TutorialController.TutorialPhase.MovementFree);
        Assert.Equal(TutorialController.TutorialPhase.CombatFirst, tutorial.tutorialPhase);
        Assert.StartsWith("Look, it's the Enemy!", TestWorld.Text("PopupText"));
        TapThrough();
        RagdollController enemy = tutorial.enemyRagdoll;
        // Steering into the enemy's head is what ends CombatFirst.
        Steer(player, () => enemy.head.position, () => tutorial.tutorialPhase != TutorialController.TutorialPhase.CombatFirst);
        Assert.Equal(TutorialController.TutorialPhase.CombatFree, tutorial.tutorialPhase);
        Assert.Contains("FINISH HIM", TestWorld.Text("PopupText"));
        TapThrough();
        // Steering into the enemy continues until the tutorial reaches Finished.
        Steer(player, () => enemy.head.position, () => tutorial.tutorialPhase == TutorialController.TutorialPhase.Finished);
        TestWorld.Frames(80);
        Assert.EndsWith("TAP TO CONTINUE!", TestWorld.Text("TutorialFinishedText"));
        TestWorld.Click(512, 384);
        Assert.Equal("mainMenu", Application.loadedLevelName);
        // Completing the tutorial stores tutorialFinished as 1.
        Assert.Equal(1, PlayerPrefs.GetInt("tutorialFinished"));
    }

    [Fact]
    public void EscapeSkipsTheTutorialAndTheNextRunGoesToTheMenu()
    {
        Tutorial();
        // Escape mid-tutorial skips to the main menu and still saves tutorialFinished. A second
        // Escape returns to the splash screen, and the next click now leads to mainMenu.
        Input.PressKey(KeyCode.Escape);
        TestWorld.Frames(1);
        Assert.Equal("mainMenu", Application.loadedLevelName);
        Assert.Equal(1, PlayerPrefs.GetInt("tutorialFinished"));
        Input.PressKey(KeyCode.Escape);
        TestWorld.Frames(3);
        TestWorld.Click(512, 384);
        Assert.Equal("mainMenu", Application.loadedLevelName);
    }
}
