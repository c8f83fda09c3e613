/*
 * Shows an ad, the two fighters' poses and a tip while SceneToBeLoaded loads additively on top of
 * this screen. The first Update starts the load, and later Updates wait for it to finish and then
 * disable the loaded scene's GUI camera. The camera stays disabled until Hide, which Space
 * triggers, while the tutorial hides at once. Hide restores the camera, destroys this screen and
 * clears IsTutorial, so SceneToBeLoaded and IsTutorial must be set before this scene is loaded.
 */
using UnityEngine;


public class LoadingScreen : MonoBehaviour {
    static LoadingScreen instance;

	public static string SceneToBeLoaded{get;set;}
	public static bool IsTutorial{get;set;}

    bool sceneLoaded=false;

	public Transform[] characterPoses;
	public tk2dTextMesh loadingText;
	public string[] loadingScreenTips;
	public tk2dTextMesh screenTip;
	public Transform centerAnchor;
	public string[] characterNames;

	Camera levelGuiCamera;
	volatile Transform p0;
	volatile Transform p1;

	int skipper;
	bool slideDone = false;
	// Use this for initialization
	void Start ()
	{
        instance = this;
        sceneLoaded = false;
		AdManager.ShowAd();

		if(!IsTutorial)
		{
			// GameController.Players holds indices into both characterNames and characterPoses,
			// and slot 1 is named first.
			loadingText.text = "LOADING..\n" +  characterNames[GameController.Players[1]].ToUpper()  + " vs " + characterNames[GameController.Players[0]].ToUpper() ;
			loadingText.Commit();

			p0 = (Transform)Instantiate(characterPoses[GameController.Players[0]]);
			p1 = (Transform)Instantiate(characterPoses[GameController.Players[1]]);

			p0.parent = centerAnchor;
			p1.parent = centerAnchor;

			// Both poses start off-screen at ±700 and slideCharacters eases them inward. p0 is
			// mirrored so the two face each other.
			p0.localPosition = new Vector3(700 , -140 , -40);
			p1.localPosition = new Vector3(-700 , -140 , -40);

			p0.localScale = new Vector3(-1 , 1 , 1);
			p1.localScale = new Vector3(1 , 1 , 1);
			
			EventDataController.eventDataController.sendEvents();
			EventDataController.eventDataController.sendSavedEvents();
			if(!TournamentButton.TournamentActive)
			{
				screenTip.text = loadingScreenTips[Random.Range(0 , loadingScreenTips.Length)].Replace('^' , '\n');
			}
			else
			{
				screenTip.text = TournamentButton.LoadingQuote;
				// Falls back to a random tip when the tournament quote is empty. In every tip, '^'
				// marks a line break.
				if(screenTip.text.Length == 0)
				{
					screenTip.text = loadingScreenTips[Random.Range(0 , loadingScreenTips.Length)].Replace('^' , '\n');
				}
			}
			screenTip.Commit();
		}
		else{
			loadingText.text = "LOADING..";
			loadingText.Commit();
			// The tutorial always shows Mahatma's pose.
			Transform p2 = (Transform)Instantiate(characterPoses[(int)CharacterNames.Mahatma]);
			p2.parent = centerAnchor;
			p2.localPosition = new Vector3(-300 , -140 , -40);
			p2.localScale = new Vector3(1.4f , 1.4f , 1.4f);
		}

		skipper = 0;
	}
	
	// Update is called once per frame
	void Update () {

		if(!sceneLoaded)
		{

			// skipper can delay the load by that many frames, but Start sets it to 0.
			if(skipper>0)
			{
				skipper--;
				return;
			}
			// Set before the load is attempted, so a failing load is not retried on every frame.
			sceneLoaded = true;
			try
			{
				Application.LoadLevelAdditive(SceneToBeLoaded);
			    
			}
			catch{
				tk2dTextMesh text = GetComponentInChildren<tk2dTextMesh>();
				text.text = "LOADING..\nAn error has been occurred.";
				text.Commit();
			}
		}
		else if(!Application.isLoadingLevel)
		{
			// Looked up only once after loading finishes. The loaded scene must contain an object
			// tagged GUICamera that has a Camera, and Hide relies on this field.
			if(levelGuiCamera == null){
				levelGuiCamera = GameObject.FindGameObjectWithTag("GUICamera").GetComponent<Camera>();
				levelGuiCamera.enabled = false;
			}

			if(!IsTutorial)
			{
				loadingText.text = "HIT SPACEBAR TO CONTINUE\n" +  characterNames[GameController.Players[1]].ToUpper()  + " vs " + characterNames[GameController.Players[0]].ToUpper() ;
				if(Input.GetKeyDown(KeyCode.Space))
				{
					Hide();

				}
				loadingText.Commit();
			}
			else
			{
				Hide();
			}
		}

		slideCharacters();

	}

	public void Hide()
	{
		AdManager.HideAd();
		levelGuiCamera.enabled = true;

		Destroy(this.gameObject);
		ResolutionOverride.UpdateGUICameraResolutions();
		IsTutorial = false;
		
	}

	void slideCharacters()
	{
		if(p0!=null)
		{
			Vector3 pos = p0.localPosition;

			// Moves p0 an eighth of the way toward x = 300 each frame, and p1 mirrors it at the
			// negated x.
			pos.x = Mathf.Lerp(pos.x , 300 , 0.125f);

			p0.transform.localPosition = pos;

			pos.x *= -1;

			p1.transform.localPosition = pos;

			if(Mathf.Abs(pos.x - 300) < 2)
			{
				slideDone = true;
			}
		}
	}

}
