/*
 * Pauses the game by setting Time.timeScale to zero and showing its UIGroup, but only while
 * GameController is in Fight or Starting. Show acts as a toggle: calling it again while paused
 * resumes the game.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour {

	public ButtonController togglePauseButton;		
	
	private bool paused;
	private UIGroup uiGroup;
	private bool hide;

	// Use this for initialization
	void Start () {
		this.uiGroup = this.GetComponent<UIGroup>();       		
		// The first Update hides the menu, which runs after every Start has completed.
		hide=true;
	}
	
	// Update is called once per frame
	void Update () {

		if(hide)this.Hide();        
		hide=false;
		if(GameController.State==GameController.GameState.Fight||
		   GameController.State==GameController.GameState.Starting) {				
			// The pause button is usable only during Fight or Starting.
			if(togglePauseButton.State==ButtonController.ButtonState.Disabled)
				togglePauseButton.State = ButtonController.ButtonState.Enabled;
		} else {				
			if(togglePauseButton.State!=ButtonController.ButtonState.Disabled)
				togglePauseButton.State = ButtonController.ButtonState.Disabled;
		}
		// Space and Escape both toggle the menu through Show.
		if(Input.GetKeyDown(KeyCode.Space)) {
			this.Show();
		}
		if(Input.GetKeyDown(KeyCode.Escape)) {
			this.Show();
		}

	}
	
	public void Show() {
		if(GameController.State==GameController.GameState.Fight||
		   GameController.State==GameController.GameState.Starting) {				
			if(!this.paused) {
				Time.timeScale = 0f;
				this.uiGroup.SetVisibility(true);				
				this.paused=true;
			} else {
				this.Hide();
			}
		}
	}
	
	public void Hide() {		
		// Restores normal time and re-enables the pause button.
		Time.timeScale = 1;
		this.togglePauseButton.State = ButtonController.ButtonState.Enabled;
		this.uiGroup.SetVisibility(false);
		this.paused = false;
	}

	public void Exit() {
		Application.LoadLevel("mainMenu");
	}
	
}
