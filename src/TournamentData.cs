using UnityEngine;
using System.IO;
using System.Collections.Generic;

[ExecuteInEditMode]
public class TournamentData : MonoBehaviour {

	public static bool[] clearedTournaments;							//holds cleared tournament data

	//rank names are defined in levels.txt as levelname, rankname
	private List<string> rankNames;									//rank names (loaded from txt file)
	private TournamentButton targetButton;							//the 3D button that'll store tournament      

	public bool isCleared;								//cleared or not
	public tk2dSprite playerCharacterPicture;			//player character
	public CharacterNames playerCharacter;

	public string tournamentName;                       //tournament name
	public int rankRequirement;                   		//required rank to start the tournament
	public int reward;                            		//reward (xp) for finishing the tournament
	public int matchCount;								//total rounds to be completed in the tournament
	private int _matchCount;								//helper for checking if the matchCount is changed

	//matchCount* number of arrays
	public int[] roundCounts;                           //how many rounds will be played on each level
	public string[] levels;                             //the levels used
	public CharacterNames[] opponents;                  //opponents
	public int[] difficulties;                          //difficulties of each match
	public string[] loadingScreenTexts;
	private float sinTimer;								//used in notifying the player



	/// <summary>
	/// Loads the cleared tournament data from PlayerPrefs
	/// </summary>
	public static void LoadTournamnetData() {
		// PlayerStats on the persistent object gives the default count; a saved TournamentCount
		// overrides it so the array matches the buttons present.
		int tournamentCount = GameObject.Find("PermanentPrefab").GetComponent<PlayerStats>().tournamentCount;
		if (PlayerPrefs.HasKey("TournamentCount")) 
			tournamentCount = PlayerPrefs.GetInt("TournamentCount");

		
		// The array is rebuilt on every load, so every entry starts false before the saved IDs are
		// applied.
		TournamentData.clearedTournaments = new bool[tournamentCount];
			
		if (PlayerPrefs.HasKey("ClearedTournaments")){
			string data = PlayerPrefs.GetString("ClearedTournaments");
			// Saved data is a comma list of indices, e.g. "0,2,3" marks tournaments 0, 2 and 3
			// cleared.
			string[] tournamentIDs = data.Split(new char[]{','});
			for(int i = 0; i < tournamentIDs.Length; i++ ) {
				// Entries that fail to parse or index past the array, such as an empty string or a
				// trailing comma piece, are skipped silently.
				try{
					TournamentData.clearedTournaments[System.Convert.ToInt32(tournamentIDs[i])] = true;
				}
				catch{}
				
			}
		}


	}

	/// <summary>
	/// Gets the amount of tournaments (cleared or not).
	/// </summary>
	/// <returns>The tournaments.</returns>
	public static int GetTournamentCount() {
		
		return TournamentData.clearedTournaments.Length;
	}

	/// <summary>
	/// Gets the count of cleared tournaments.
	/// </summary>
	/// <returns>The cleared tournaments.</returns>
	public static int GetClearedTournaments() {
		int cleared = 0;
		for(int i = 0; i < TournamentData.GetTournamentCount(); i++){
			if(TournamentData.clearedTournaments[i]) {
				cleared++;
			}
		}
		return cleared;
	}

	/// <summary>
	/// Marks the tournament of the button on this object as cleared and rewrites the whole saved
	/// list from the static array.
	/// </summary>
	public void MarkPassed() {
		Logger.Log("Tournament " + this.targetButton.tournamentID + " passed");
		this.isCleared = true;
		TournamentData.clearedTournaments[this.targetButton.tournamentID] = true;

		//build the string and save the cleared tournament data
		string dataString = string.Empty;
		// Only cleared indices are written, so with five tournaments and 1 and 3 cleared the
		// string is "1,3,". The trailing comma is skipped when loading.
		for (int i = 0; i < TournamentData.GetTournamentCount (); i++) {
			if (TournamentData.clearedTournaments [i]) {
				dataString += i.ToString ();
				if (i != TournamentData.clearedTournaments.Length - 1)
					dataString += ",";
			}							
		}

		Logger.Log("saving tournament data: " + dataString);
		PlayerPrefs.SetString("ClearedTournaments", dataString);
	}

	// Use this for initialization
	void Start () {
		/* get the target button which stores this tournament - whould be attached to the same 
		 * GameObject for now, the scripts are separated for further changes */
		this.targetButton = this.GetComponent<TournamentButton> ();   

		/* mark this tournament as cleared or not by reading the static variable. */
		this.isCleared = TournamentData.clearedTournaments[this.targetButton.tournamentID];

		/* load the rank names for the enemy which is confronted with the 
		 * player and show the requirement on the 3D button. */
		this.rankNames = new List<string>();
		// Each line of levels.txt must have at least two comma-separated fields; the second,
		// trimmed, is the rank name for that line's index.
		TextAsset levelData = (TextAsset)Resources.Load("levels", typeof(TextAsset));
		
		StringReader reader = new StringReader(levelData.text);
		string line;
		while((line = reader.ReadLine()) != null) {
			string[] strings = line.Split(new char[]{','});
			this.rankNames.Add(strings[1].Trim());
		}
		reader.Close();
	}
	
	// Update is called once per frame
	void Update () {
		/* advance the timer used for blinking the rank requirement on locked tournaments */
		this.sinTimer += Time.deltaTime * 2;

		/* keep the rank requirement within the loaded rank names */
		this.rankRequirement = Mathf.Clamp(this.rankRequirement, 0,
		                                        this.rankNames.Count - 1);

		/* set the texts properly. also set the texts colorized depending on the
		 * need. */
		this.targetButton.captionText.text = this.tournamentName;
		this.targetButton.captionText.Commit();

		this.targetButton.rankText.text = "Rank required: " + this.rankNames[this.rankRequirement] + 
			" (Level " + (this.rankRequirement + 1) + ")";
		// Locked tournaments blink red: the clamped sine is 0 for half of each 0.5 second cycle
		// and rises to full red in the other half.
		if(PlayerData.Rank < rankRequirement) {
			targetButton.rankText.color = Color.Lerp(Color.white, Color.red, 
			    Mathf.Clamp(Mathf.Sin(sinTimer * Mathf.PI*2f), 0f, 1f));
		} else {
			targetButton.rankText.color = Color.white;
		}
		targetButton.rankText.Commit();

		this.targetButton.rewardText.text = "Reward: " + this.reward + "XP";
		this.targetButton.rewardText.Commit();

		this.targetButton.button.EnabledColor = PlayerData.Rank < rankRequirement 
                ? new Color(0.5f, 0f, 0f, 0.25f) 
               	: Color.Lerp(Color.green, Color.white, 0.5f);


		/* matchCount update */
		if (_matchCount != matchCount) {

			int[] roundCounts            	= new int[matchCount];
			string[] levels			        = new string[matchCount];
			CharacterNames[] opponents		= new CharacterNames[matchCount];
			int[] difficulties               = new int[matchCount];
			string[] loadingScreens          = new string[matchCount];
			
			for (int i = 0; i < matchCount; i++) {			
				try {
					roundCounts[i]              = this.roundCounts [i];
					levels[i]                   = this.levels [i];
					opponents[i]                = this.opponents [i];
					difficulties[i]             = this.difficulties [i];
					loadingScreens[i]           = this.loadingScreenTexts [i];
				} catch { }
			}

			this.roundCounts            = roundCounts;
			this.levels                 = levels;
			this.opponents              = opponents;
			this.difficulties           = difficulties;			
			this.loadingScreenTexts     = loadingScreens;
		}
		// Stored after the check so the resize runs once per change, which lets the inspector edit
		// it in edit mode.
		this._matchCount            = matchCount;

		// The sprite id is the enum's numeric value, so CharacterNames order must match the sprite
		// collection order.
		this.playerCharacterPicture.spriteId = (int)this.playerCharacter;

	}
}
