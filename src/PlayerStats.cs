/*
 * Counts matches played and won, tournaments won and plays per character, keeping each under its
 * own PlayerPrefs key. Start sets the single instance and loads the counts. The static Add methods
 * bump a counter through that instance and save at once, while the getters format figures for
 * display. Per-character counts are keyed by the CharacterNames enum and saved under
 * "CharacterPlays_" plus the enum name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class PlayerStats : MonoBehaviour
{
	private static PlayerStats instance;
	
	private int playedMatches;
	private int wonMatches;
	private int wonTournaments;
	
	private Dictionary<CharacterNames, int> characterPlays;
	/// <summary>
	/// Update replaces this with the TournamentCounter value only while it is zero.
	/// </summary>
	public int tournamentCount = 6;
	
	/// <summary>
	/// Counts a play only for the character in player slot 0.
	/// </summary>
	public static void AddCharacterPlay() {
		instance.characterPlays[(CharacterNames)GameController.Players[0]]++;

		instance.SaveStats();
	}
	
	public static void AddPlayedMatch() {
		instance.playedMatches++;
		
		instance.SaveStats();
	}
	
	public static void AddMatchWin() {
		instance.wonMatches++;
		
		instance.SaveStats();
	}
	
	void Start() {
		instance = this;
		
		LoadStats();
		
		TournamentData.LoadTournamnetData();
	}
	
	void Update() {
		if (tournamentCount == 0) {
			tournamentCount = TournamentCounter.TournamentCount;
		}
	}
	
	/// <summary>
	/// Missing keys read as 0, so a first run loads all zeros, and any exception falls back to
	/// DefaultStats. Casting index i to CharacterNames matches names[i] only when the enum values
	/// run 0, 1, 2 in order, since GetNames sorts by value.
	/// </summary>
	private void LoadStats() {
		characterPlays = new Dictionary<CharacterNames, int>();
		
		try {
			playedMatches = PlayerPrefs.GetInt("PlayedMatches");
			wonMatches = PlayerPrefs.GetInt("WonMatches");
			wonTournaments = PlayerPrefs.GetInt("WonTournaments");
			
			string[] characterNames = System.Enum.GetNames(typeof(CharacterNames));
			
			for (int i = 0; i < characterNames.Length; i++) {
				characterPlays.Add((CharacterNames)i, PlayerPrefs.GetInt("CharacterPlays_" + characterNames[i]));
			}
		} catch {
			DefaultStats();
		}
	}
	
	private void SaveStats() {
		PlayerPrefs.SetInt("PlayedMatches", playedMatches);
		PlayerPrefs.SetInt("WonMatches", wonMatches);
		PlayerPrefs.SetInt("WonTournaments", wonTournaments);
		
		string[] characterNames = System.Enum.GetNames(typeof(CharacterNames));
		
		for (int i = 0; i < characterPlays.Count; i++) {
			PlayerPrefs.SetInt("CharacterPlays_" + characterNames[i], characterPlays[(CharacterNames)i]);
		}
	}
	
	private void DefaultStats() {
		playedMatches = 0;
		wonMatches = 0;
		wonTournaments = 0;
		
		characterPlays = new Dictionary<CharacterNames, int>();
		
		string[] characterNames = System.Enum.GetNames(typeof(CharacterNames));
		
		for (int i = 0; i < characterNames.Length; i++) {
			characterPlays.Add((CharacterNames)i, 0);
		}
		
		SaveStats();
	}
	
	/// <summary>
	/// Starts from a zero count and only a strictly greater count replaces it. Ties therefore keep
	/// the first character met, and all-zero counts give the no-games text.
	/// </summary>
	public static string GetFavoriteCharacter() {
		KeyValuePair<CharacterNames, int> favChar = new KeyValuePair<CharacterNames, int>();
		
		foreach (KeyValuePair<CharacterNames, int> character in instance.characterPlays) {
			if (character.Value > favChar.Value) {
				favChar = character;
			}
		}
		
		if (favChar.Value == 0) {
			return "No games played";
		}
		
		return favChar.Key.ToString();
	}
	
	public static int GetPlayedMatches() {
		return instance.playedMatches;
	}
	
	/// <summary>
	/// Truncated percentage, so 2 wins out of 3 matches gives 66%.
	/// </summary>
	public static string GetWinRatio() {
		if (instance.playedMatches == 0) {
			return "No games played";
		}
		
		return (((int)((float)instance.wonMatches / instance.playedMatches * 100.0f)).ToString() + "%");
	}

}
