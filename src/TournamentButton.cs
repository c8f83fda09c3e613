/*
 * Runs a tournament as a chain of matches. Starting from a button whose rank requirement the
 * player meets makes that button the static current tournament, resets the phase to -1 and then
 * advances it. Each advance sets up the players, AI, rounds, difficulty and arena for that phase,
 * then loads the loading screen. Advancing past the last level ends the tournament, unlocking the
 * player character and marking the tournament passed.
 */
using UnityEngine;

public class TournamentButton : MonoBehaviour {
		
	public int tournamentID;
	public ButtonController button;
	public tk2dTextMesh captionText;
	public tk2dTextMesh bioText;
	public tk2dTextMesh rankText;
	public tk2dTextMesh rewardText;
	public tk2dSprite passedSprite;
	tk2dSprite buttonSprite;

	TournamentData tournamentData;

	public static int XPReward{
		get{
			if (TournamentActive){
				return tourData.tournamentData.reward;
			}
			return 0;
		}
	}
	
	public static string TournamentName{
		get {
			return tourData.tournamentData.tournamentName;
		}
	}
	
	public static bool TournamentActive {get;set;}
	
	public static bool LastMatchOfTournament {
		get {
			try{
				return TournamentPhase == tourData.tournamentData.roundCounts.Length - 1;
			}catch{
				return false;
			}
		}
	}
	
	public static int TournamentPhase {get;set;}
	
	static bool tourEnded = false;
	
	/// <summary>
	/// Reports an ended tournament only once, because the first read that sees the flag also clears
	/// it.
	/// </summary>
	public static bool TournamentHasEnded{
		get {
			if (tourEnded){
				tourEnded = false;
				return true;
			}
			return false;
		}
	}
	
	/// <summary>
	/// Success needs a finished match won by the first ragdoll while the phase is at or past the
	/// last difficulty entry.
	/// </summary>
	public static bool TournamentSuccesful{
		get {
			if (TournamentActive){
				return (GameController.MatchHasEnded &&
						GameController.Winner == GameController.RagDolls[0] &&
						TournamentPhase >= tourData.tournamentData.difficulties.Length - 1);
			}else{
				return false;
			}
		}
	}
	
	public static bool TournamentFailed{
		get {
			if (GameController.MatchHasEnded && 
				TournamentActive && 
				GameController.Winner != GameController.RagDolls[0]){
				return true;
			}else{
				return false;
			}
		}
	}
	
	static TournamentButton tourData;
	void Start(){
		tournamentData = GetComponent<TournamentData>();
		buttonSprite = button.GetComponentInChildren<tk2dSprite>();
	}
	void Update (){
		passedSprite.gameObject.SetActiveRecursively(tournamentData.isCleared);
	}
	
	void startTournament ()
	{
		if (PlayerData.Rank >= tournamentData.rankRequirement){
			tourData = this;
			
			
			// Starting at -1 lets the first advance below land on phase 0.
			TournamentPhase = -1;
			TournamentActive = true;
					
			UpdateTournamentPhase ();
			
		}
	}
	
	public static void RetryTournament ()
	{
		tourData.startTournament();
	}
	
	public static string LoadingQuote {
		get {
			// Any failure, such as phase -1 before the first advance, gives an empty quote.
			try{
				return tourData.tournamentData.loadingScreenTexts[TournamentPhase];
			}catch{
				return string.Empty;
			}
		}
	}
	
	public static bool UpdateTournamentPhase (){
		if (TournamentActive){
			TournamentPhase++;
			Logger.Log("Updating tournament state..");
			Logger.Log("Tournament current phase is " + TournamentPhase);
			// With three levels the phases run 0, 1 and 2; the next advance makes the phase 3,
			// which ends the tournament and returns false without loading a match.
			if (TournamentPhase > tourData.tournamentData.levels.Length - 1){				
				Logger.Log("Tournament has ended..");
				tourEnded = true;				
				PlayerData.UnlockCharacter((int)tourData.tournamentData.playerCharacter);
				tourData.tournamentData.MarkPassed();
				return false;
			}
		
			GameController.Players[0] = (int)tourData.tournamentData.playerCharacter;
			GameController.Players[1] = (int)tourData.tournamentData.opponents[TournamentPhase];	
			PlayerStats.AddCharacterPlay();
			
			GameController.EnableAI = new bool[] {false, true};

			GameController.RoundCount = tourData.tournamentData.roundCounts[TournamentPhase];				
			GameController.AIDifficulty = tourData.tournamentData.difficulties[TournamentPhase];
			
			GameController.Arena = tourData.tournamentData.levels[TournamentPhase];
			LoadingScreen.SceneToBeLoaded = tourData.tournamentData.levels[TournamentPhase];			
			Application.LoadLevel("loadingScreen");
			
			GameController.ResetMatch();
			PlayerStats.AddPlayedMatch();
			return true;
		}
		return false;
	}
}
