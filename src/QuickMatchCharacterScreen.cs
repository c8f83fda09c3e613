/*
 * Drives the quick-match character screen. Each frame it copies the multiplayer switch, AI
 * difficulty and slider choices into GameController, updates the name labels, and enables continue
 * only when both chosen characters are unlocked. The static fields keep the switch, difficulty and
 * picks across scene loads, and Start seeds the picks from GameController.Players. advance commits
 * the picks and opens level selection, while purchaseCharacter starts a store purchase for the
 * bundle holding a character.
 */
using UnityEngine;
using System;
using RenmeDex.Core;

public class QuickMatchCharacterScreen : MonoBehaviour {
	
	public CharacterSlider player0Character;
	public CharacterSlider player1Character;
	
	public ButtonController continueButton;
	
	public ToggleSwitchController multiplayerSwitch;
	
	public tk2dTextMesh p0Name;
	public tk2dTextMesh p1Name;
	
	private static bool isMultiplayer = false;
	private static float aiDifficulty;
	
	private static int p0char;
	private static int p1char;
	
	/// <summary>
	/// Hands the current difficulty back through args, while setAI stores a new one.
	/// </summary>
	private void getAI(GameData.MessageArguments args) {
		args.args = new object[] { aiDifficulty };
	}
	
	/// <summary>
	/// Also writes the saved picks back into both sliders.
	/// </summary>
	private void setAI(object val) {
		aiDifficulty = Convert.ToSingle(val);
		player0Character.currentID = p0char;
		player1Character.currentID = p1char;
	}
	
	void Start() {
		multiplayerSwitch.ToggleValue = isMultiplayer;
		p0char = GameController.Players[0];
		p1char = GameController.Players[1];
	}
	
	void Update() {
		// Difficulty scaled to an integer, so 0.35 becomes 35.
		GameController.AIDifficulty = (int)(aiDifficulty * 100.0f);
 		isMultiplayer = multiplayerSwitch.ToggleValue;
		// Slot 0 is always human, and slot 1 is AI unless multiplayer is on.
		GameController.EnableAI = new bool[] { false, !isMultiplayer };
		
		p0char = player0Character.currentID;
		p1char = player1Character.currentID;		

		p0Name.text = player0Character.characterNames[p0char];
		p0Name.Commit();
		
		p1Name.text = player0Character.characterNames[p1char];
		p1Name.Commit();
		
		bool isAvailableChar = PlayerData.IsCharacterUnlocked(player0Character.currentID) && 
					  		   PlayerData.IsCharacterUnlocked(player1Character.currentID);
		
		// State is written only when it must change, so a valid pick leaves any other button state
		// untouched.
		if (continueButton.State == ButtonController.ButtonState.Disabled) {
			if (isAvailableChar) continueButton.State = ButtonController.ButtonState.Enabled;
		} else {
			if (!isAvailableChar) continueButton.State = ButtonController.ButtonState.Disabled;
		}
		
		if (Input.GetKeyDown(KeyCode.Escape)) 
			mainMenu();
	}
	
	
	
	private void showLevelSelection() {
	
	}
	
	private void advance() {
		GameController.EnableAI = new bool[] { false, !multiplayerSwitch.ToggleValue };
		GameController.Players = new int[] { p0char, p1char };
		
		TournamentButton.TournamentActive = false;
		
		Application.LoadLevel("quickMatchLevelSelection");
	}
	
	private void mainMenu() {
		Application.LoadLevel("mainMenu");
	}
	
	/// <summary>
	/// Builds the product ID from the store prefix plus the bundle name without spaces and
	/// lowercased, the same form PlayerData's purchase callback parses back.
	/// </summary>
	private void purchaseCharacter(object charID) {
		int cID = Convert.ToInt32(charID);
		
		StoreManager.PurchaseProduct("com.cyrorex.dictator.characterbundle." + PlayerData.formatBundleName(PlayerData.getCharacterBundleName(cID)), 1);
	}
}
