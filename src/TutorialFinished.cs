/*
 * Waits freezeTime seconds and adds a tap prompt. Any tap after that records the tutorial as
 * finished, clears TutorialActive and loads mainMenu.
 */
using UnityEngine;

public class TutorialFinished : MonoBehaviour {

	public tk2dTextMesh text;
	public float freezeTime = 2f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (freezeTime > 0)
		{
			freezeTime -= Time.deltaTime;
			
			if (freezeTime <= 0)
			{
				freezeTime = 0f;
				text.text += "\n\nTAP TO CONTINUE!";
				text.Commit();
			}
		}
		else
		{
			if (TouchManager.TapCount > 0)
			{
				PlayerPrefs.SetInt("tutorialFinished", 1);
				Application.LoadLevel("mainMenu");
				TutorialController.TutorialActive = false;
			}
		}
	}
}
