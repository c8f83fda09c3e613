/*
 * Keeps the player's progress (XP, rank, unlocked characters and timed demo characters) in static
 * state backed by PlayerPrefs, and ties character bundles to store purchases. Start applies the
 * build preset and hides the banner ad. It then subscribes to store events, reads the XP and rank
 * table from a text asset, loads the save and picks the two default players. Static methods reach
 * inspector data such as bundles, default characters and the popup through the single instance set
 * in Start. The unlock and XP methods persist through SaveStats, and LoadStats rebuilds the lists
 * from the saved strings, writing defaults first when no save exists.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using RenmeDex.Core;

public class PlayerData : MonoBehaviour {
	

	public Transform LevelupPopup;
	/// <summary>
	/// Text asset with one "xp,name" line per rank, parsed in Start into xpLevels and rankNames.
	/// </summary>
	public TextAsset levelsAndRanks;

	/// <summary>
	/// Entry i is the XP threshold for rank i. Together with rankNames it forms parallel lists
	/// built in the order of the asset's lines.
	/// </summary>
	private static List<int> xpLevels;
	private static List<string> rankNames;
	
	/// <summary>
	/// Searched by the unlock, name and price lookups. The store product-list callback writes each
	/// matching bundle's price string here.
	/// </summary>
	public CharacterBundle[] characterBundles;
	
	#region Singleton

	/// <summary>
	/// Set in Start. Every static member that reads inspector data goes through it, so those
	/// members need Start to have run first.
	/// </summary>
	private static PlayerData instance;

	#endregion Singleton
	
	#region Preferences
	
	public enum PlayerDataPreset {
		None,
		Debug,
		WebRelease,
		DeviceRelease,
		PromoRelease
	}

	public PlayerDataPreset dataPreset;
	
	#endregion Preferences
	
	#region Debug stuff
	
	public bool ResetSaveOnStartup; 
	public bool enableAllCharacters; 
	public bool skipTutorial;
	/// <summary>
	/// Characters unlocked when no save exists, applied by setDefaultValues.
	/// </summary>
	public CharacterNames[] defaultCharacters;

	#endregion Debug stuff
	
	#region Save file parameters

	
	private static string statsFileName = "/player.dat";
	
	#endregion Save file parameters
	
	#region Static variables

	public static string UniqueID { get; set; }

	public static List<int> UnlockedCharacters { get; set; }
	public static Dictionary<int, float> DemoCharacterTimers { get; set; }

	public static int Rank { get; set; }

	public static int ExperiencePoints { get; set; }
	public static int NextLevelXP { get; set; }
	/// <summary>
	/// XP given by the last AddXP call only, not a running total.
	/// </summary>
	public static int GainedXP { get; private set; }

	/// <summary>
	/// Fraction of the current rank completed, e.g. 30 XP toward a 120 threshold gives 0.25.
	/// </summary>
	public static float CurrentProgress {
		get {
			return (float)PlayerData.ExperiencePoints / NextLevelXP;
		}
	}

	/// <summary>
	/// Truncated percentage, so a progress of 0.256 becomes 25.
	/// </summary>
	public static int CurrentProgressPercent {
		get {
			return (int)(100f * CurrentProgress);
		}
	}

	/// <summary>
	/// A rank past the end of the table makes the index throw, and the catch then shows the last
	/// rank's name.
	/// </summary>
	public static string RankName {
		get {
			try {
				return rankNames[PlayerData.Rank];
			} catch {
				return rankNames[rankNames.Count - 1];
			}
			
		}
	}
	
	/// <summary>
	/// Unlike RankName, an out-of-range rank yields a fixed placeholder text instead of the last
	/// name.
	/// </summary>
	public static string GetRankName(int rank) {
		try {
			return rankNames[rank];
		} catch {
			return "no such rank";
		}
	}
	
	#endregion Static variables

	/// <summary>
	/// Reads the inspector flag through the instance, so it reflects the preset applied in Start.
	/// </summary>
	public static bool SkipTutorial {
		get { return instance.skipTutorial; }
	}

	void Start () {
		#region Player data settings
		
		// The preset overwrites the three inspector flags. None keeps whatever the inspector
		// holds.
		switch (dataPreset) {
			case PlayerDataPreset.None:
				break;
			
			case PlayerDataPreset.Debug:
				ResetSaveOnStartup = true;
				enableAllCharacters = true;
				skipTutorial = true;
				break;
			
			case PlayerDataPreset.DeviceRelease:
				ResetSaveOnStartup = false;
				enableAllCharacters = false;
				skipTutorial = false;
				break;
			
			case PlayerDataPreset.WebRelease:
				ResetSaveOnStartup = false;
				enableAllCharacters = false;
				skipTutorial = true;
				break;
			
			case PlayerDataPreset.PromoRelease:
				ResetSaveOnStartup = false;
				enableAllCharacters = true;
				skipTutorial = false;
				break;
		}
		
		#endregion Player data settings

		
		#region Ad hiding
		
		// Creates the banner and hides it at once, so the ad exists but is not shown on startup.
		AdManager.CreateAd(AdManager.AdSize.Banner, AdManager.AdPosition.BottomCenter, AdManager.AdPosition.TopCenter, false);
		AdManager.HideAd();
		
		#endregion Ad hiding

		// Both handlers are static but read instance.characterBundles.
		StoreManager.PurchaseSuccess += characterBundlePurchased;
		StoreManager.ProductListReceived += characterBundleListReceived;

		
		
			#region LoadStats
		
		// Debug builds always start from an empty save, whatever the preset says.
		if (ResetSaveOnStartup || Debug.isDebugBuild)
			PlayerPrefs.DeleteAll();

		// Must come before LoadStats, because with no save setDefaultValues reads
		// instance.defaultCharacters.
		instance = this;
		
		requestCharacterBundleList();
		
		xpLevels = new List<int>();
		rankNames = new List<string>();
		
		// Each line is split on commas and only the first two fields are used. For example, "150,
		// Name" adds 150 to xpLevels and "Name" to rankNames. A line without a comma throws at
		// data[1], and a non-number first field throws in Convert.ToInt32.
		StringReader reader = new StringReader(levelsAndRanks.text);
			
		string line;
		while ((line = reader.ReadLine()) != null) {
			Logger.Log(line);
			string[] data = line.Split(',');
			xpLevels.Add(Convert.ToInt32(data[0].Trim()));
			rankNames.Add(data[1].Trim());
		}
		
		reader.Close();
		
		// Baseline values before loading. LoadStats then replaces XP and rank from the save, and
		// Update keeps NextLevelXP in step with Rank.
		NextLevelXP = xpLevels[0];
		ExperiencePoints = 0;
		Rank = 0;
		
		LoadStats();
		
		// Adds IDs 0 to 99, skipping ones already unlocked.
		if (instance.enableAllCharacters) {
			for (int i = 0; i < 100; i++) {
				if (!UnlockedCharacters.Contains(i)) {
					UnlockedCharacters.Add(i);
				}
			}
		}
		// The first unlocked character goes to slot 1 and the second to slot 0, so unlocked [3, 7]
		// gives Players {7, 3}. With only one unlocked character, slot 0 keeps 0.
		GameController.Players = new int[2];
		
		for (int i = 0; i < UnlockedCharacters.Count; i++) {
			if (i < 2)
				GameController.Players[i == 0 ? 1 : 0] = UnlockedCharacters[i];
		}
		
		#endregion LoadStats
	}
	
	/// <summary>
	/// Re-derives the threshold from Rank every frame, so a Rank set directly from outside still
	/// gets the matching NextLevelXP. Ranks beyond the table reuse the last threshold.
	/// </summary>
	void Update () {
		try {
			NextLevelXP = xpLevels[Rank];
		} catch {
			NextLevelXP = xpLevels[xpLevels.Count - 1];
		}
	}
	
	/// <summary>
	/// Raises the rank by at most one per call. On a level-up the XP restarts at zero and any
	/// surplus is dropped. For example, 90 of 100 plus 25 gives 115, so XP becomes 0, Rank rises by
	/// one and true is returned. Saves on every call.
	/// </summary>
	public static bool AddXP(int xp) {
		bool hasLeveled = false;
		
		Logger.Log("adding " + xp + " xp");
		
		GainedXP = xp;
		
		ExperiencePoints += xp;
		
		if (ExperiencePoints >= NextLevelXP) {
			ExperiencePoints = 0;
			Rank++;
			// Past the last table row the final threshold keeps applying, as in Update.
			NextLevelXP = xpLevels[Mathf.Min(Rank, xpLevels.Count - 1)];
			hasLeveled = true;
		}
		
		SaveStats();
		
		return hasLeveled;
	}
	
	/// <summary>
	/// Saves first, then spawns the popup prefab held by the instance.
	/// </summary>
	public static void ShowLevelUp() {
		SaveStats();
		
		Instantiate(instance.LevelupPopup);
	}
	
	/// <summary>
	/// Saves only when the ID was not yet unlocked, so repeat calls write nothing.
	/// </summary>
	public static void UnlockCharacter(int cID) {
		if (!IsCharacterUnlocked(cID)) {
			UnlockedCharacters.Add(cID);
			SaveStats();
		}
	}
	
	/// <summary>
	/// Finds the first bundle listing cID and unlocks all of its characters. The break leaves the
	/// inner loop and the null check leaves the outer one. An ID found in no bundle changes
	/// nothing, and each newly added character triggers its own save.
	/// </summary>
	public static void UnlockCharacterBundle(int cID) {
		List<CharacterNames> bundleCharacters = null;
		
		for (int i = 0; i < instance.characterBundles.Length; i++) {
			for (int j = 0; j < instance.characterBundles[i].characters.Length; j++) {
				if ((int)instance.characterBundles[i].characters[j] == cID) {
					bundleCharacters = new List<CharacterNames>(instance.characterBundles[i].characters);
					break;
				}
			}
			
			if (bundleCharacters != null)
				break;
		}
		
		if (bundleCharacters != null)
			foreach (CharacterNames character in bundleCharacters) {
				if (!UnlockedCharacters.Contains((int)character)) {
					UnlockedCharacters.Add((int)character);
					SaveStats();
				}
			}
	}
	
	/// <summary>
	/// Matches by formatted name, the form carried by store product IDs, so "Basic Bundle" in the
	/// inspector matches "basicbundle".
	/// </summary>
	public static void UnlockCharacterBundle(string formattedBundleName) {
		List<CharacterNames> bundleCharacters = null;
		
		for (int i = 0; i < instance.characterBundles.Length; i++) {
			if (formatBundleName(instance.characterBundles[i].bundleName) == formattedBundleName) {
				bundleCharacters = new List<CharacterNames>(instance.characterBundles[i].characters);
				break;
			}
		}
		
		if (bundleCharacters != null) {
			foreach (CharacterNames character in bundleCharacters) {
				if (!UnlockedCharacters.Contains((int)character)) {
					UnlockedCharacters.Add((int)character);
					SaveStats();
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the literal text "null", not a null reference, when no bundle holds cID.
	/// </summary>
	public static string getCharacterBundleName(int cID) {
		for (int i = 0; i < instance.characterBundles.Length; i++) {
			for (int j = 0; j < instance.characterBundles[i].characters.Length; j++) {
				if ((int)instance.characterBundles[i].characters[j] == cID) {
					return instance.characterBundles[i].bundleName;
				}
			}
		}
	
		return "null";
	}
	
	/// <summary>
	/// The price is the inspector value until the store list callback overwrites it. Returns the
	/// text "null" when no bundle holds cID.
	/// </summary>
	public static string getCharacterBundlePrice(int cID) {
		for (int i = 0; i < instance.characterBundles.Length; i++) {
			for (int j = 0; j < instance.characterBundles[i].characters.Length; j++) {
				if ((int)instance.characterBundles[i].characters[j] == cID) {
					return instance.characterBundles[i].bundlePrice;
				}
			}
		}
	
		return "null";
	}
	
	/// <summary>
	/// Drops spaces and lowercases, so "Basic Bundle" becomes "basicbundle". This is the key used
	/// to match store product IDs with bundles.
	/// </summary>
	public static string formatBundleName(string bundleName) {
		return bundleName.Replace(" ", string.Empty).ToLower();
	}

	public static bool IsCharacterUnlocked(int cID) {
		return UnlockedCharacters.Contains(cID);
	}
	
	/// <summary>
	/// Only purchases under the character-bundle prefix count, and the last dot-separated segment
	/// of the ID names the bundle.
	/// </summary>
	private static void characterBundlePurchased(StoreKitTransaction transaction) {
		if (transaction.productIdentifier.StartsWith("com.cyrorex.dictator.characterbundle.")) {
			string[] parts = transaction.productIdentifier.Split('.');
			UnlockCharacterBundle(parts[parts.Length - 1]);
		}	
	}
	
	private static void requestCharacterBundleList() {
		StoreManager.RequestProductList(new string[] { "com.cyrorex.dictator.characterbundle.basicbundle" });	
	}
	
	/// <summary>
	/// Builds a display price as currency code, a space, then the price (e.g. "USD 0.99"). It
	/// stores the result on the bundle whose formatted name equals the ID's last segment, and
	/// products with no matching bundle are ignored.
	/// </summary>
	private static void characterBundleListReceived(List<StoreKitProduct> products) {
		for (int i = 0; i < products.Count; i++) {
			string price = products[i].currencyCode + " " + products[i].price;
			string[] parts = products[i].productIdentifier.Split('.');
			string bundleName = parts[parts.Length - 1];
			
			for (int j = 0; j < instance.characterBundles.Length; j++) {
				if (formatBundleName(instance.characterBundles[j].bundleName) == bundleName) {
					instance.characterBundles[j].bundlePrice = price;
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Reports the rank to any signed-in score service before writing to PlayerPrefs.
	/// </summary>
	public static void SaveStats() {
		if (GameCenterManager.IsAuthenticated)
			GameCenterManager.ReportScore("rank", Rank);

		if (KongregateManager.IsAuthenticated)
			KongregateManager.Submit("rank", Rank);

		// Stored as local-time text, which LoadStats parses back to measure time away.
		PlayerPrefs.SetString("timestamp", DateTime.Now.ToString());
		
		PlayerPrefs.SetString("uid", UniqueID);
		PlayerPrefs.SetInt("xp", ExperiencePoints);
		PlayerPrefs.SetInt("rank", Rank);
		
		// Each ID is followed by a comma, so [0, 3] saves "0,3,". LoadStats skips the empty piece
		// after the last comma.
		string characters = string.Empty;
		if (UnlockedCharacters != null)
			for (int i = 0; i < UnlockedCharacters.Count; i++) {
				characters += UnlockedCharacters[i].ToString() + ",";
			}
		
		Logger.Log("Saving characters: " + characters);
		
		PlayerPrefs.SetString("characters", characters);
		
		string limitedChars = string.Empty;
		string timestamps = string.Empty;
		// Keys go into a comma list and remaining seconds into a "|" list. A Dictionary enumerates
		// Keys and Values in the same order, so position i in both lists refers to the same
		// character.
		if (DemoCharacterTimers != null) {
			List<int> limitedCharactersKeys = new List<int>(DemoCharacterTimers.Keys);
			List<float> limitedCharacterTimestamps = new List<float>(DemoCharacterTimers.Values);
			
			for (int i = 0; i < limitedCharactersKeys.Count; i++) {
				limitedChars += limitedCharactersKeys[i].ToString() + ",";
				timestamps += limitedCharacterTimestamps[i].ToString() + "|";
			}
		}
		
		PlayerPrefs.SetString("charactersUlock", limitedChars);
		PlayerPrefs.SetString("timestampsUlock", timestamps);
	}
	
	/// <summary>
	/// Rebuilds the unlocked list and demo timers from PlayerPrefs. With no save it first writes
	/// defaults, which runs LoadStats once more, and the outer call then reads the same saved
	/// values again. Always returns true.
	/// </summary>
	public static bool LoadStats() {
		Logger.Log("Starting to load player data..");
		
		if (!PlayerPrefs.HasKey("timestamp"))
			setDefaultValues();
		
		UnlockedCharacters = new List<int>();
		DemoCharacterTimers = new Dictionary<int, float>();
		
		Logger.Log("Calculating timestamp delta..");
		
		DateTime now 		= DateTime.UtcNow;
		DateTime saveDate 	= DateTime.Parse(PlayerPrefs.GetString("timestamp"));
		
		TimeSpan ts			= now - saveDate;
		
		// Elapsed seconds from the hours, minutes and seconds parts of the span, so 1 h 2 min 5 s
		// gives 3725.
		float tsInSeconds	= (ts.Hours * 3600f) + (ts.Minutes * 60f) + ts.Seconds;
		
		
		Logger.Log("Reading player stats from file");
		
		UniqueID 			= PlayerPrefs.GetString("uid");
		ExperiencePoints 	= PlayerPrefs.GetInt("xp");
		Rank 				= PlayerPrefs.GetInt("rank");
		
		Logger.Log("starting with the arrays..");
		
		string[] unlockedChars = PlayerPrefs.GetString("characters").Split(',');
		Logger.Log("unlockedchars read");
		
		// Pieces that are not integers, such as the empty one after the trailing comma, are
		// skipped by the empty catch.
		for (int i = 0; i < unlockedChars.Length; i++) {
			try {
				UnlockedCharacters.Add(Convert.ToInt32(unlockedChars[i]));
			} catch {
			}
		}
		
		string[] limitedUnlockedChars = new string[0];
		
		string limUnlockedCharsString = PlayerPrefs.GetString("charactersUlock");
		if (!String.IsNullOrEmpty(limUnlockedCharsString)) {
			limitedUnlockedChars = limUnlockedCharsString.Split(',');
		}
		Logger.Log("limitedunlockedchars read");
		
		
		string[] limitedUnlockedCharTimestamps = new string[0];
		
		limUnlockedCharsString = PlayerPrefs.GetString("timestampsUlock");
		if (!String.IsNullOrEmpty(limUnlockedCharsString)) {
			limitedUnlockedCharTimestamps = limUnlockedCharsString.Split('|');
		}
		
		Logger.Log("arrays read, starting to calculate time differences per entry..");
		
		float[] remainingDemoTimes = new float[0];
		
		// Remaining demo time is the saved seconds minus time away, floored at zero, so 300 saved
		// with 120 elapsed leaves 180.
		if (limitedUnlockedCharTimestamps.Length > 0) {
			remainingDemoTimes = new float[limitedUnlockedCharTimestamps.Length];
			for (int i = 0; i <  remainingDemoTimes.Length; i++) {
				remainingDemoTimes[i] = Mathf.Clamp(float.Parse(limitedUnlockedCharTimestamps[i]) - tsInSeconds, 0, float.MaxValue);
			}
			Debug.Log("Time limiters calculated ok!");
		}
		
		Logger.Log("starting to populate limited characters array");
		
		Logger.Log(limitedUnlockedChars.Length + " limited unlocked characters found");
		if (limitedUnlockedChars.Length > 0) {
			for (int i = 0; i < unlockedChars.Length; i++) {
				UnlockedCharacters.Add(int.Parse(unlockedChars[i]));
			}
			
			// Pairs IDs and remaining times by position, so both saved lists must keep the same
			// order. A repeated ID throws in Dictionary.Add.
			for (int i = 0; i < limitedUnlockedChars.Length; i++) {
				DemoCharacterTimers.Add(int.Parse(limitedUnlockedChars[i]), remainingDemoTimes[i]);
			}
		}
		return true;
	}
	
	/// <summary>
	/// Runs only when no timestamp key exists. Saving writes that key, so the following LoadStats
	/// reads these defaults back like a normal save.
	/// </summary>
	private static void setDefaultValues() {
		Logger.Log("Save not found. Using default values");
		
		ExperiencePoints = 0;
		Rank = 0;
		
		UnlockedCharacters = new List<int>();
		for (int i = 0; i < instance.defaultCharacters.Length; i++) {
			UnlockedCharacters.Add((int)instance.defaultCharacters[i]);
		}
		
		DemoCharacterTimers = new Dictionary<int, float>();
		
		SaveStats();
		LoadStats();
	}
	 
}
