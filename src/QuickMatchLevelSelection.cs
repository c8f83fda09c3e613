/*
 * Shows the round count and arena choice and goes back on Escape. Starting resets the match,
 * records the play in PlayerStats and loads the chosen arena through the loading screen.
 */
using UnityEngine;

public class QuickMatchLevelSelection : MonoBehaviour {
	
	
	public SpinButtonController roundCountSpin;
	public LevelSelectionSlider levelSelector;
		
		
	
	void Start() {
		roundCountSpin.currentValue = GameController.RoundCount;
	}
	
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) back();
	}
	
	void back() {
		Application.LoadLevel("quickMatchCharacterSelection");
	}
	
	/// <summary>
	/// Stats are recorded before the scene change, counting the play for slot 0's character.
	/// </summary>
	void start() {
		GameController.ResetMatch();
		
		PlayerStats.AddCharacterPlay();
		PlayerStats.AddPlayedMatch();
		
		GameController.Arena = levelSelector.levelNames[levelSelector.currentID];
		
		LoadingScreen.SceneToBeLoaded = GameController.Arena;

		Application.LoadLevel("loadingScreen");
	}
	
	void getRounds(GameData.MessageArguments args) {
		args.args = new object[] { GameController.RoundCount };
	}

	void setRounds(object val) {
		GameController.RoundCount = System.Convert.ToInt32(val); 		
	}
	
}
