/*
 * Sets up the level-up popup: it shows the player's rank name, attaches itself to the match-over
 * screen, readies its continue button and emits a burst of glitter.
 */
using UnityEngine;

public class LevelupScreen : MonoBehaviour {
	
	public tk2dTextMesh rankName;				
	public ButtonController continueButton;
	public ParticleSystem rankNameGlitter;
	
	public float showRankTimer;
	
	// Use this for initialization
	void Start () {
		
		
		this.rankName.text = string.Empty;
		this.rankName.Commit();
		
		this.transform.position = new Vector3(Screen.width*0.5f,Screen.height*0.5f,-6f);
		
		//stabilize the texts and the button
		Transform camera = GameObject.FindGameObjectWithTag("GUICamera").transform;
		// Needs an object named MatchOverScreen and one tagged GUICamera in the scene. The
		// screen-centre position set above is replaced by the local offset below.
		Transform parent = GameObject.Find("MatchOverScreen").transform;
		
		this.transform.parent= parent;
		this.transform.localPosition = new Vector3(0,0,-3f);
		
		// The continue button raycasts through the GUI camera.
		continueButton.viewCamera = camera.camera;
		this.rankName.text = PlayerData.RankName;
		this.rankName.Commit();
		
		this.continueButton.State = ButtonController.ButtonState.Enabled;
		this.rankNameGlitter.Emit(900);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Private, but still reachable through SendMessage.
	/// </summary>
	private void close() {
		DestroyObject(this.gameObject);
	}
}
