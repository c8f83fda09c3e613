/*
 * Fills three labels once on Start with the favourite character, matches played with win ratio,
 * and tournaments cleared; each Commit applies its new text.
 */
using UnityEngine;

public class PlayerStatsView : MonoBehaviour {

	public tk2dTextMesh winRatio;
	public tk2dTextMesh tournamentsCleared;
	public tk2dTextMesh favoriteCharacter;
	
	void Start() {
		favoriteCharacter.text = "Favorite character: " + PlayerStats.GetFavoriteCharacter();
		favoriteCharacter.Commit();
		
		winRatio.text = PlayerStats.GetPlayedMatches() + " matches played\nWin ratio: " + PlayerStats.GetWinRatio();
		winRatio.Commit();
		
		tournamentsCleared.text = TournamentData.GetClearedTournaments() + " of " + TournamentData.GetTournamentCount() + " tournaments won";
		tournamentsCleared.Commit();
	}
	
	void Update () {
	}
}
