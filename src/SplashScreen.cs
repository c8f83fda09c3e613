using UnityEngine;

/// <summary>
/// The first scene's script: a tap or Space sends a player who has not finished the tutorial to it
/// through the loading screen, and everyone else to the main menu.
/// </summary>
public class SplashScreen : MonoBehaviour {

	public string tutorialScene = "tutorial";

	void Update ()
	{
		if (TouchManager.TapCount > 0 || Input.GetKeyDown(KeyCode.Space))
		{
			if (PlayerPrefs.GetInt("tutorialFinished") == 0 && !PlayerData.SkipTutorial)
			{
				LoadingScreen.IsTutorial = true;
				LoadingScreen.SceneToBeLoaded = tutorialScene;
				Application.LoadLevel("loadingScreen");
			}
			else
			{
				Application.LoadLevel("mainMenu");
			}
		}
	}
}
