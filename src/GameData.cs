/*
 * Holds the gore and effects-volume settings in static properties and reads or writes the match
 * round count stored on GameController. The getters return nothing and instead write their value
 * into slot 0 of a MessageArguments array supplied by the caller. Start sets the defaults and the
 * save path, and SaveSettings writes the volume and then the gore flag as two text lines before
 * loading the main menu.
 */
using UnityEngine;
using System.IO;
using System;
public class GameData : MonoBehaviour {
    public class MessageArguments
    {
        public object[] args;
    }
    public static bool GoreEnabled { get; set; }
	public static float EffectsVolume { get; set; }
    private static string saveDataPath;

    public void SetMatchRoundCount(object count)
    {
        GameController.RoundCount=Convert.ToInt32(count);
    }
    public void GetMatchRoundCount(GameData.MessageArguments mArgs)
    {
        mArgs.args[0] = GameController.RoundCount;
    }

	void Start () 
    {
        saveDataPath = Application.persistentDataPath + "/settings.txt";
        GameData.GoreEnabled = true;
		EffectsVolume = 0.5f;
		Logger.Log("GameData Start");
	}

	void Update () 
    {
	}
	/// <summary>
	/// Toggles rather than sets, so each call flips the current gore value.
	/// </summary>
	void SetGore()
	{
		GameData.GoreEnabled = !GameData.GoreEnabled;
	}
    void GetGore(object args)
    {
		((MessageArguments)args).args[0] = GameData.GoreEnabled;
    }
	void SetVolume(object val)
	{
		EffectsVolume = Convert.ToSingle(val);
	}



    void SaveSettings()
    {
        StreamWriter sw = new StreamWriter(saveDataPath);
		
		sw.WriteLine(EffectsVolume.ToString());
        sw.WriteLine(GameData.GoreEnabled.ToString());
        sw.Flush();
        sw.Close();

        Debug.Log("Settings saved as " + saveDataPath);

        Application.LoadLevel("mainMenu");
    }
	void GetVolume(object args)
	{
		((MessageArguments)args).args[0] =  EffectsVolume;
	}
}
