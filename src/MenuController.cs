/*
 * Menu navigation: each handler loads its scene by name, and Escape or ExitGame quits.
 */
using UnityEngine;

public class MenuController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	    // Uses GetKey, so it fires on every frame while the key is held.
	    if(Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }
	}

    void Settings()
    {
        Application.LoadLevel("settingsMenu");
    }
    
    void MainMenu()
    {
        Application.LoadLevel("mainMenu");
    }

    void MatchSetup()
    {
        Application.LoadLevel("matchSetup");
    }
    void ExitGame()
    {
        Application.Quit();
    }
    
}
