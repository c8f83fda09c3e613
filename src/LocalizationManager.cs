/*
 * Builds a static English-to-translation table once per run from two line-aligned text files, and
 * Translate looks strings up, falling back to the English text. The table and its flag are static,
 * so the first instance's Start decides the language for every lookup.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

[ExecuteInEditMode]
public class LocalizationManager : MonoBehaviour {
	static Dictionary<string, string> entries;
	static bool isLoaded = false;

	public enum Language {English = 0, Finnish = 1}
	public Language language = Language.English;
	public TextAsset[] Translations;

    public static Language CurrentLanguage { get; set; }

    /// <summary>
    /// Any failure, including a missing key or a table not yet loaded, returns the input unchanged.
    /// </summary>
    public static string Translate (string english) {
        try {
            return entries[english];
        } catch {
            return english;
        }
	}
   
    void Start () {
		CurrentLanguage = language;
        
        if (!isLoaded)
        {
            isLoaded = true;
            // Translations must be in Language order, and each file must hold its language at the
            // same line index.
            TextAsset asset1 = Translations[(int)Language.English];
            TextAsset asset2 = Translations[(int)CurrentLanguage];

	        List<string> textLines1 = new List<string>();
	        List<string> textLines2 = new List<string>();
	        string line;
	        StringReader stringReader = new StringReader(asset1.text);
	        while (null != (line = stringReader.ReadLine()))
	            textLines1.Add(line);
	        stringReader.Close();
	        stringReader = new StringReader(asset2.text);
	        while (null != (line = stringReader.ReadLine()))
	            textLines2.Add(line);
	        stringReader.Close();

	        entries = new Dictionary<string, string>();
			for (int i = 0; i < textLines1.Count; i++) {
				try {
                    // A shorter translation file throws here too, so the extra keys are skipped;
                    // duplicates keep their first translation.
                    entries.Add(textLines1[i], textLines2[i]);
				} catch { 
                } //Just to catch duplicate entries
			}
        }
    }
	
    void Update () {
	}

}
