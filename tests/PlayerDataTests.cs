/*
 * Checks the save values kept by PlayerData and PlayerStats. It covers how they persist when Host
 * runs again on the same folder, how AddXP turns points into ranks, and how the win ratio is
 * formatted.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PlayerDataTests
{
    [Fact]
    public void SaveComesBackOnTheNextRun()
    {
        string dir = TestWorld.Fresh();
        TestWorld.Host(dir);
        Assert.Equal(new List<int> { 0, 1 }, PlayerData.UnlockedCharacters);
        PlayerData.AddXP(4);
        PlayerData.AddXP(3);
        PlayerData.UnlockCharacter(4);

        // Hosting again on the same dir acts as a new run that reads the save. Rank, leftover XP
        // and the unlocked character 4 must all come back.
        TestWorld.Host(dir);
        Assert.Equal(1, PlayerData.Rank);
        Assert.Equal(3, PlayerData.ExperiencePoints);
        Assert.Contains(4, PlayerData.UnlockedCharacters);
    }

    [Fact]
    public void AddXPPassesOneRankAndDropsTheRest()
    {
        TestWorld.Host();
        Assert.False(PlayerData.AddXP(3));
        // Three XP and then five reach rank 1, but the surplus is not carried. That leaves 0 XP
        // and a next-rank target of 8.
        Assert.True(PlayerData.AddXP(5));
        Assert.Equal(1, PlayerData.Rank);
        Assert.Equal(0, PlayerData.ExperiencePoints);
        Assert.Equal("Private", PlayerData.RankName);
        Assert.Equal(8, PlayerData.NextLevelXP);

        // From rank 9, 75 XP reaches rank 10, and the new rank is written straight to the "rank"
        // pref.
        PlayerData.Rank = 9;
        Assert.True(PlayerData.AddXP(75));
        Assert.Equal(75, PlayerData.NextLevelXP);
        Assert.Equal(10, PlayerPrefs.GetInt("rank"));
    }

    [Fact]
    public void WinRatioTruncates()
    {
        TestWorld.Host();
        Assert.Equal("No games played", PlayerStats.GetWinRatio());
        for (int i = 0; i < 3; i++) PlayerStats.AddPlayedMatch();
        PlayerStats.AddMatchWin();
        PlayerStats.AddMatchWin();
        // Two wins in three matches is 66.67 %, which shows as 66% because the fraction is
        // dropped.
        Assert.Equal("66%", PlayerStats.GetWinRatio());
    }
}
