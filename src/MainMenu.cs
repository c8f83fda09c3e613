using UnityEngine;

public class MainMenu : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        Time.timeScale = 1;
	}
	
	// Update is called once per frame
	void Update () {

        // Escape goes back to the splash screen, not out of the app.
        if (Input.GetKeyDown(KeyCode.Escape)){
	        Application.LoadLevel("splashScreen");
	    }
	}

	void openURL(object addr)
	{
		Application.OpenURL((string)addr);
	}

}
