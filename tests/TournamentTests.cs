/*
 * Plays tournaments from the tournament menu. Each one is started, its matches are played with
 * TestWorld.PlayMatch, and then the result screen, the saved cleared list and the unlocks are
 * checked. PlayMatch zeroes one ragdoll's health in each fight, so its argument decides every
 * round. TournamentButton statics carry the phase and outcome between scenes.
 */
using UnityEngine;
using Xunit;

public class TournamentTests
{
    static void Menu()
    {
        TestWorld.Host();
        Application.LoadLevel("tournamentMenu");
        TestWorld.Frames(3);
    }

    [Fact]
    public void WinningEveryMatchUnlocksTheCharacterAndClearsTheTournament()
    {
        Menu();
        // Tournament 0 asks for the starting rank and rewards 5 XP.
        Assert.Equal("Rank required: Recruit (Level 1)", TestWorld.Text("Tournament0Rank"));
        Assert.Equal("Reward: 5XP", TestWorld.Text("Tournament0Reward"));
        TestWorld.Tap("Tournament0Start");
        Assert.Equal("Every campaign begins with a single punch.", TestWorld.Text("Tip"));
        // Starting it shows its tip and pairs Abraham against Kim.
        Assert.Equal(new[] { (int)CharacterNames.Abraham, (int)CharacterNames.Kim }, GameController.Players);
        TestWorld.PlayMatch(true);
        Assert.Equal("CONTINUE", GameObject.Find("Continue").GetComponent<ButtonController>().Caption);
        TestWorld.Tap("Continue");
        // After the first won match, Continue moves to phase 1 for the second match.
        Assert.Equal(1, TournamentButton.TournamentPhase);
        TestWorld.PlayMatch(true);
        // The second win completes the tournament and grants its 5 XP reward.
        Assert.Equal("TOURNAMENT COMPLETED!", TestWorld.Text("TournamentCaption"));
        Assert.Equal("Gained 5 experience", TestWorld.Text("TournamentMessage"));
        TestWorld.Tap("Continue");
        Assert.Equal("tournamentMenu", Application.loadedLevelName);
        Assert.True(PlayerData.IsCharacterUnlocked((int)CharacterNames.Abraham));
        // Cleared tournaments are saved as indices, each followed by a comma; here only tournament
        // 0 is listed.
        Assert.Equal("0,", PlayerPrefs.GetString("ClearedTournaments"));
        // One more frame lets the menu mark tournament 0 as passed.
        TestWorld.Frames(1);
        Assert.True(GameObject.Find("Tournament0Passed").activeInHierarchy);
    }

    [Fact]
    public void LostMatchFailsTheTournamentAndRetryStartsItAgain()
    {
        Menu();
        TestWorld.Tap("Tournament0Start");
        TestWorld.PlayMatch(false);
        // A lost match marks the tournament failed, and Continue turns into RETRY.
        Assert.True(TournamentButton.TournamentFailed);
        Assert.False(TournamentButton.TournamentSuccesful);
        Assert.Equal("TOURNAMENT FAILED!", TestWorld.Text("TournamentCaption"));
        Assert.Equal("Better luck next time!", TestWorld.Text("TournamentMessage"));
        Assert.Equal("RETRY", GameObject.Find("Continue").GetComponent<ButtonController>().Caption);
        // Retry restarts from phase 0 behind a loading screen.
        TestWorld.Tap("Continue");
        Assert.Equal(0, TournamentButton.TournamentPhase);
        Assert.NotNull(GameObject.FindGameObjectWithTag("LoadingScreen"));

        TestWorld.PlayMatch(false);
        Assert.Equal("RETRY", GameObject.Find("Continue").GetComponent<ButtonController>().Caption);
        // Space on the failed screen also retries, keeping phase 0 and the same pairing.
        Input.PressKey(KeyCode.Space);
        TestWorld.Frames(2);
        Assert.Equal(0, TournamentButton.TournamentPhase);
        Assert.Equal(new[] { (int)CharacterNames.Abraham, (int)CharacterNames.Kim }, GameController.Players);
    }

    [Fact]
    public void RankRequirementRefusesAStartAndTheListDragsAndSnaps()
    {
        Menu();
        // After scrolling right and waiting 30 frames for the list, a new save's rank is refused
        // for tournament 1, so nothing starts and the menu stays.
        TestWorld.Tap("ScrollRight");
        TestWorld.Frames(30);
        TestWorld.Tap("Tournament1Start");
        Assert.False(TournamentButton.TournamentActive);
        Assert.Equal("tournamentMenu", Application.loadedLevelName);

        var list = GameObject.Find("TournamentList").GetComponent<TournamentList>();
        // A 400-pixel leftward drag must land past button 1. The current ID is dragValue plus 0.3,
        // truncated: 1.8 gives 2, but 1.6 gives 1.
        TestWorld.Swipe(700, 300, 300, 300);
        Assert.Equal((int)(list.dragValue + 0.3f), list.currentButtonID);
        Assert.True(list.currentButtonID > 1);
        // Sixty idle frames snap dragValue onto the current button, within one decimal place.
        TestWorld.Frames(60);
        Assert.Equal(list.currentButtonID, list.dragValue, 1);
    }

    [Fact]
    public void SavedClearedListSkipsWhatDoesNotParse()
    {
        TestWorld.Host();
        // Six tournaments with the saved list "1,3,,x,9". The empty entry and "x" are skipped, and
        // 9 lies past the six slots, so only 1 and 3 count as cleared.
        PlayerPrefs.SetInt("TournamentCount", 6);
        PlayerPrefs.SetString("ClearedTournaments", "1,3,,x,9");
        TournamentData.LoadTournamnetData();
        Assert.Equal(new[] { false, true, false, true, false, false }, TournamentData.clearedTournaments);
        Assert.Equal(2, TournamentData.GetClearedTournaments());
    }
}
