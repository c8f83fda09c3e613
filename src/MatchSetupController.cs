/*
 * Drives the match setup screen. Each frame it copies the two AI toggles into
 * GameController.EnableAI and enables Start only when a toggle is on and both chosen characters
 * are unlocked. StartGame then writes the inverted toggle values to EnableAI and, if any toggle
 * was on, resets the match and loads the arena through the loading screen.
 */
using UnityEngine;

public class MatchSetupController : MonoBehaviour {

	public ButtonController StartButton;
	public ToggleSwitchController [] aiToggles;

	float joinButtonBlink;

	// Use this for initialization
	void Start () 
	{	
        // Start marks both slots as AI, so playerCount is 0 and the button begins disabled. Update
        // recomputes the button state from the toggles on the next frame.
        for(int i=0;i<2;i++)
        {
            GameController.EnableAI[i] = true;
        }
        int playerCount=0;
        for(int i=0;i<2;i++)
        {
            if(GameController.EnableAI[i]==false)
            {
                playerCount++;
            }
        }
        
        

        if(playerCount==0)
        {
            StartButton.Disable();
        }
        else if(PlayerData.IsCharacterUnlocked(GameController.Players[0])
           && PlayerData.IsCharacterUnlocked(GameController.Players[1]))
        {
            StartButton.Enable();
        }
        else
        {
		    StartButton.Disable();
        }


	}
	
	// Update is called once per frame
	void Update ()
	{
        joinButtonBlink = Mathf.Sin(Time.timeSinceLevelLoad*4);

		bool startable = false;
		for(int i = 0;i<2;i++)
		{
			GameController.EnableAI[i] = aiToggles[i].ToggleValue;
			if(GameController.EnableAI[i]){startable = true;}
        }
		// The lock check overrides the toggles, so a locked character on either side keeps Start
		// disabled.
		if((!PlayerData.IsCharacterUnlocked(GameController.Players[0])
		    || !PlayerData.IsCharacterUnlocked(GameController.Players[1])))
		{
			startable=false;
		}

		if(!startable)
		{
			StartButton.Disable();
		}
		else
		{
			StartButton.Enable();
		}
        if(Input.GetKey(KeyCode.Escape))
        {
            Application.LoadLevel("splashScreen");
        }
	}
	
	public void StartGame()
	{
        bool startAllowed = false;
        for(int i=0;i<2;i++)
        {
            if(aiToggles[i].ToggleValue == true)
            {
                startAllowed = true;
            }
            // Stores the opposite of what Update writes, so the value in EnableAI when the match
            // starts is the inverse of each toggle.
            GameController.EnableAI[i] = !aiToggles[i].ToggleValue;
        }
        if(startAllowed)
        {
            LoadingScreen.SceneToBeLoaded = GameController.Arena;
            Application.LoadLevel("loadingScreen");
            GameController.ResetMatch();
        }
	}
	
	public void SetReady(object param)
	{
        int index=System.Convert.ToInt32(param);
	    GameController.EnableAI[index] = !GameController.EnableAI[index];
	}

	public void ReturnToMain()
	{
        Application.LoadLevel("mainMenu");
	}

	public void openURL(object url)
	{
		Application.OpenURL(System.Convert.ToString(url));
	}
}
