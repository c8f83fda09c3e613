/*
 * End-to-end tests drive the game's scenes frame by frame through Engine.Frame and the TestWorld
 * helpers, tapping buttons by object name and pressing keys with Input.PressKey. FightTests covers
 * match setup and a whole match against the AI; FightRuleTests covers hit damage and combos,
 * time-outs, pause, the XP tally and the AI's states. Most start from matchSetup with its default
 * choices, and Space on the loading screen starts the first round.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class FightTests
{
    /// <summary>From a save with the tutorial finished, match setup's Start with its defaults, then Space on the loading screen.</summary>
    static void StartMatch()
    {
        TestWorld.Host();
        PlayerPrefs.SetInt("tutorialFinished", 1);
        Application.LoadLevel("matchSetup");
        TestWorld.Frames(3);
        TestWorld.Tap("Start");
        TestWorld.Frames(2);
        Input.PressKey(KeyCode.Space);
        TestWorld.Frames(2);
    }

    static void RunUntil(Func<bool> done, int limit = 12000)
    {
        for (int i = 0; i < limit && !done(); i++) Engine.Frame();
        // The failure message carries the game state, time left, time scale, round and level, to
        // show where a run stalled.
        Assert.True(done(), GameController.State + " " + GameController.TimeLeft + " " + Time.timeScale + " " + GameController.CurrentRound + " " + Application.loadedLevelName);
    }

    [Fact]
    public void MatchSetupWrapsAndRefusesLockedOrAllAI()
    {
        TestWorld.Host();
        Application.LoadLevel("matchSetup");
        TestWorld.Frames(3);
        Assert.Equal("ADOLF vs KIM", TestWorld.Text("Header"));
        TestWorld.Tap("Player2Previous");
        Assert.Equal("Josif", TestWorld.Text("Player2Name"));
        // Josif is a locked pick: the lock shows and Start stays disabled until player two moves
        // on.
        Assert.True(GameObject.Find("Player2Lock").renderer.enabled);
        Assert.Equal(ButtonController.ButtonState.Disabled, GameObject.Find("Start").GetComponent<ButtonController>().State);
        TestWorld.Tap("Player2Next");
        Assert.Equal("Adolf", TestWorld.Text("Player2Name"));
        Assert.Equal(ButtonController.ButtonState.Enabled, GameObject.Find("Start").GetComponent<ButtonController>().State);
        TestWorld.Tap("Player2Next");
        // Switching player one as well leaves both sides to the AI, which disables Start; the
        // second switch undoes it.
        TestWorld.Tap("Player1Switch");
        Assert.Equal(ButtonController.ButtonState.Disabled, GameObject.Find("Start").GetComponent<ButtonController>().State);
        TestWorld.Tap("Player1Switch");
        TestWorld.Tap("NextLevel");
        TestWorld.Tap("Start");
        Assert.Equal(Scenes.Arenas[1], GameController.Arena);
        Assert.Equal("HIT SPACEBAR TO CONTINUE\nKIM vs KIM", TestWorld.Text("LoadingText"));
        Assert.Equal(new[] { false, true }, GameController.EnableAI);
        // Reloading match setup shows the default pairing again, not the last choice.
        Application.LoadLevel("matchSetup");
        TestWorld.Frames(3);
        Assert.Equal("ADOLF vs KIM", TestWorld.Text("Header"));
    }

    [Fact]
    public void IdlePlayerAgainstTheAIStillEndsTheMatch()
    {
        System.IO.TextWriter stdout = Console.Out;
        var said = new System.IO.StringWriter();
        // The audio stub writes each played clip's name to standard output, so capturing it shows
        // which announcer clips played; the old writer goes back before the asserts.
        Console.SetOut(said);
        StartMatch();
        Assert.Null(GameObject.FindGameObjectWithTag("LoadingScreen"));
        RunUntil(() => TestWorld.Text("Announcer") == "FIGHT!", 200);
        Console.SetOut(stdout);
        Assert.Contains("[sound] round", said.ToString());
        Assert.Contains("[sound] number 1", said.ToString());
        // Each round's end is followed by 100 frames and a Space press to start the next one,
        // until the match ends.
        while (!GameController.MatchHasEnded)
        {
            RunUntil(() => GameController.RoundHasEnded);
            if (GameController.MatchHasEnded) break;
            TestWorld.Frames(100);
            Input.PressKey(KeyCode.Space);
            TestWorld.Frames(2);
        }
        Assert.Equal(GameController.RoundCount, GameController.Scores.Max());
        RunUntil(() => GameObject.Find("MatchOverScreen").GetComponent<UIGroup>().IsVisible, 200);
        Assert.EndsWith(GameController.Winner.playerID == 1 ? "has been defeated!" : "is victorious!", TestWorld.Text("MainCaption"));
    }
}

public class FightRuleTests
{
    /// <summary>Match setup's Start with its defaults; the arena waits behind the loading screen.</summary>
    static void Arena()
    {
        TestWorld.Host();
        Application.LoadLevel("matchSetup");
        TestWorld.Frames(3);
        TestWorld.Tap("Start");
    }

    static void Fight()
    {
        Arena();
        Input.PressKey(KeyCode.Space);
        // Waits up to 300 frames for the loading screen to give way to the Fight state, without
        // failing if that never comes.
        for (int i = 0; i < 300 && GameController.State != GameController.GameState.Fight; i++) Engine.Frame();
    }

    static GameObject Part(int player, string name) =>
        GameController.RagDolls[player].transform.parent.GetComponentsInChildren<Limb>().First(l => l.name == name).gameObject;

    static void Hit(GameObject limb, GameObject by, float impact) =>
        limb.SendMessage("OnCollisionEnter", new Collision { gameObject = by, impactForceSum = new Vector3(impact, 0, 0) });

    [Fact]
    public void HardOnSoftHurtsAndBleedsHardOnHardBlocksCombosCount()
    {
        Fight();
        RagdollController p1 = GameController.RagDolls[0], p2 = GameController.RagDolls[1];
        GameObject head = Part(0, "head"), fist = Part(1, "left fist");
        // An impact of 5 does no harm here; one of 30 takes the head's owner from 3 to 2.7 health
        // and starts its bleeding.
        Hit(head, fist, 5f);
        Assert.Equal(3f, p1.Health);
        Hit(head, fist, 30f);
        Assert.Equal(2.7f, p1.Health, 3);
        Assert.Equal(0.25f, head.GetComponent<Limb>().bleedTimer);
        Assert.Equal(1, p2.ComboCount);
        // An immediate repeat does not add to the combo; zeroing the hitter's DamageTimeCounter
        // lets the next hit count, though the health stays at 2.7.
        Hit(head, fist, 30f);
        Assert.Equal(1, p2.ComboCount);
        p2.DamageTimeCounter = 0;
        Hit(head, fist, 30f);
        Assert.Equal(2.7f, p1.Health, 3);
        Assert.Equal(2, p2.ComboCount);
        p2.DamageTimeCounter = 0;
        Hit(head, fist, 30f);
        Assert.Equal(3, p2.ComboCount);
        // One frame has to pass before the combo particle with its text can be found.
        TestWorld.Frames(1);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType(typeof(ComboParticle)), c => ((ComboParticle)c).text == "3 HIT COMBO");
        Assert.True(p1.bloodParticleSystem.particleCount > 0);

        // Fist on fist is hard on hard: it resets the combo, emits block particles and does no
        // damage.
        Hit(Part(0, "right fist"), fist, 30f);
        Assert.Equal(0, p2.ComboCount);
        Assert.True(p1.blockParticleSystem.particleCount > 0);
        Assert.Equal(2.7f, p1.Health, 3);
    }

    [Fact]
    public void TimeOutLowerHealthLosesEqualHealthTiesRoundCountWinsEndTheMatch()
    {
        Arena();
        Input.PressKey(KeyCode.Space);
        // Each tuple gives both healths and the expected winner index, -1 for a tie; with
        // roundTime 0.2 and hurting off, only the clock ends a round. Traced: index 1 wins, the
        // tie scores nobody, index 1 wins again, giving scores 0 and 2 and the match end.
        foreach (var (h0, h1, winner) in new[] { (1f, 2f, 1), (2f, 2f, -1), (1f, 2f, 1) })
        {
            var game = (GameController)UnityEngine.Object.FindObjectsOfType(typeof(GameController))[0];
            game.roundTime = 0.2f;
            for (int i = 0; i < 300 && GameController.State != GameController.GameState.Fight; i++) Engine.Frame();
            foreach (RagdollController r in GameController.RagDolls) r.CanGetHurt = false;
            GameController.RagDolls[0].Health = h0;
            GameController.RagDolls[1].Health = h1;
            TestWorld.Frames(10);
            Assert.True(GameController.RoundHasEnded);
            if (winner < 0) Assert.Equal("TIE!", TestWorld.Text("Announcer"));
            else Assert.Same(GameController.RagDolls[winner], GameController.Winner);
            if (GameController.MatchHasEnded) break;
            TestWorld.Frames(100);
            // A hundred frames after a round ends, the game runs at 0.3 time scale and player
            // one's head is kinematic until Space starts the next round.
            Assert.Equal(0.3f, Time.timeScale, 3);
            Assert.True(GameController.RagDolls[0].head.isKinematic);
            Input.PressKey(KeyCode.Space);
            TestWorld.Frames(1);
        }
        Assert.Equal(new[] { 0, 2 }, GameController.Scores);
        Assert.True(GameController.MatchHasEnded);
    }

    [Fact]
    public void PauseStopsTheClockUntilPressedAgain()
    {
        Fight();
        Input.PressKey(KeyCode.Escape);
        TestWorld.Frames(1);
        float left = GameController.TimeLeft;
        TestWorld.Frames(30);
        Assert.Equal(left, GameController.TimeLeft);
        Assert.True(GameObject.Find("PauseMenu").GetComponent<UIGroup>().IsVisible);
        Input.PressKey(KeyCode.Escape);
        TestWorld.Frames(30);
        Assert.True(GameController.TimeLeft < left);
        Input.PressKey(KeyCode.Space);
        TestWorld.Frames(1);
        TestWorld.Tap("PauseExit");
        Assert.Equal("mainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void GameOverTallyPaysTheXPOntoTheRankAndShowsTheLevelUp()
    {
        Arena();
        // Three XP points before the match are enough for the tally's payout to lift the rank from
        // 0 to 1, named Private.
        PlayerData.ExperiencePoints = 3;
        TestWorld.PlayMatch(true);
        // The tally and the payout run on the wall clock.
        for (int i = 0; i < 400 && UnityEngine.Object.FindObjectsOfType(typeof(LevelupScreen)).Length == 0; i++)
        {
            Engine.Frame();
            System.Threading.Thread.Sleep(15);
        }
        TestWorld.Frames(1);
        Assert.Equal("Kim is victorious!", TestWorld.Text("MainCaption"));
        Assert.Equal("2 ROUNDS WON\n+2x KNOCKOUTS\n+2x SUPERFAST FINISH", TestWorld.Text("WinPoints"));
        Assert.Equal(1, PlayerData.Rank);
        Assert.Equal("Private", TestWorld.Text("LevelupRankName"));
        TestWorld.Tap("LevelupContinue");
        Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(LevelupScreen)));
        // Continue becomes REMATCH, which reloads the first arena with both scores back at 0.
        Assert.Equal("REMATCH", GameObject.Find("Continue").GetComponent<ButtonController>().Caption);
        TestWorld.Tap("Continue");
        Assert.Equal(Scenes.Arenas[0], Application.loadedLevelName);
        Assert.Equal(new[] { 0, 0 }, GameController.Scores);
    }

    [Fact]
    public void TwoHumanPlayersGetNoXPWhenTheyRematchBeforeTheTallyEnds()
    {
        TestWorld.Host();
        Application.LoadLevel("matchSetup");
        TestWorld.Frames(3);
        // Player2Switch leaves both players human; tapping Continue during the tally goes to the
        // loading screen with no XP or rank paid.
        TestWorld.Tap("Player2Switch");
        TestWorld.Tap("Start");
        TestWorld.PlayMatch(true);
        TestWorld.Tap("Continue");
        Assert.NotNull(GameObject.FindGameObjectWithTag("LoadingScreen"));
        Assert.Equal(0, PlayerData.Rank);
        Assert.Equal(0, PlayerData.ExperiencePoints);
    }

    [Fact]
    public void AIClosesInThenSpinsThenFleesAndPosesOnVictory()
    {
        Fight();
        RagdollController me = GameController.RagDolls[1], enemy = GameController.RagDolls[0];
        foreach (RagdollController r in GameController.RagDolls) r.CanGetHurt = false;
        var ai = me.GetComponent<AIPlayer>();
        ai.SuicidalChangeOnStateChange = 0f;
        ai.giveUpSpinningTime = 0.1f;
        // Moves the AI ragdoll's root by the gap between the heads plus 2 along x, putting its
        // head two units from the enemy's, near enough that one frame of Approach turns to Spin.
        me.transform.parent.position += enemy.head.position - me.head.position + new Vector3(2, 0, 0);
        ai.aiState = AIPlayer.AIState.Approach;
        TestWorld.Frames(1);
        Assert.Equal(AIPlayer.AIState.Spin, ai.aiState);
        TestWorld.Frames(6);
        Assert.Equal(AIPlayer.AIState.Flee, ai.aiState);
        // With the enemy's health at 0, the AI takes its victory pose speed and force within ten
        // frames.
        enemy.Health = 0f;
        TestWorld.Frames(10);
        Assert.Equal(ai.VictoryPoseControlSpeed, ai.controllerSpeed);
        Assert.Equal(ai.VictoryPoseForce, me.controllerForce);
    }
}
