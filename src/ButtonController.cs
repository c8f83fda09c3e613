using UnityEngine;

/// <summary>
/// Touch button with a small state machine. Clicked lasts one frame and sends Command to
/// TargetObject.
/// </summary>
public class ButtonController : UIComponent {

	public enum ButtonState : int
	{
		/// <summary>
		/// Clicked is a one-frame state: Update turns it back to Enabled on the next frame.
		/// </summary>
		Enabled = 0, Pressed = 1, Clicked = 2, Disabled = 3
	}
	
	/* Set the sound */
	public AudioSource clickSound;
	
	/* Set this to true if the button will be clicked upon an exit from the
	 * button trigger.
	 * NOTE: Call sounds are unrecommended when this is enabled, since it'll cause the sound to be
	 * played when e.g. dragging from the button. It is mostly used for back buttons. */
	public bool ClickWhenTouchLeaving;
	
	/* Defines the target GameObject, which  will hold the on-click m essage */
	public GameObject TargetObject;
	
	/* Defines the command, which will be called on that click message */
	public string Command;
	
	/* and the parameters as string */
	public string Parameters;
	
	/* the current state */
	public ButtonState State;
	
	/* the caption on the button (optional) */
	public string Caption;
	
	/* Enable or disable coloring ONLY when using ButtonSpriteController */
	public bool enableColoring = false;
	public Color EnabledColor;
	public Color DisabledColor;
	public Color PressedColor;
	public Color AttentionColor;
	public bool EnableAttention = false;
	public float attentionBlinkSpeed = 1;
	
	/* ONLY ONE BUTTON IS CLICKABLE AT A TIME */
	public bool isExclusive = false;
	public ButtonController[] exclusiveIgnore;
	private ButtonController[] otherButtons;
	private ButtonController.ButtonState[] otherButtonStates;
	
	public Camera viewCamera;
	public TouchLocation LastTouch;
	private int touchID;
	
	// Use this for initialization
	void Start () {
		/* force the clicline sound's playonawake to false */
		if(null != this.clickSound)
			this.clickSound.playOnAwake = false;
		
		base.Start();	
		
		if(null == this.viewCamera) {
			this.viewCamera = Camera.main;
		}
		
		if(this.isExclusive) {
			// An exclusive button disables every button in the scene, including itself, then
			// restores itself and its exclusiveIgnore list.
			ButtonController.ButtonState[] saveStates = new ButtonController.ButtonState[exclusiveIgnore.Length];
			ButtonController.ButtonState currentState = this.State;
			for(int i =0; i < exclusiveIgnore.Length; i++){
				saveStates[i] = this.exclusiveIgnore[i].State;
			}
			// Prior states are saved so they can be restored after this button is clicked.
			this.otherButtons = (ButtonController[])GameObject.FindSceneObjectsOfType(typeof(ButtonController));
			this.otherButtonStates = new ButtonController.ButtonState[this.otherButtons.Length];
			for(int i = 0; i < this.otherButtonStates.Length; i++) {
				this.otherButtonStates[i] = otherButtons[i].State;
				this.otherButtons[i].State = ButtonController.ButtonState.Disabled;
			}
			
			for(int i = 0; i< exclusiveIgnore.Length; i++){
				this.exclusiveIgnore[i].State = saveStates[i];
			}
			this.State = currentState;
			
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		// Clicked is turned back to Enabled before touches are read, so a click fires once.
		if(this.State==ButtonController.ButtonState.Clicked) {
			this.State = ButtonController.ButtonState.Enabled;
		} else if(this.State!=ButtonController.ButtonState.Disabled) {	
			foreach(TouchLocation touch in TouchManager.GetState()) {
				Ray ray = viewCamera.ScreenPointToRay(new Vector3(touch.Position.x,
                                touch.Position.y, 0));
				RaycastHit hit = new RaycastHit();
				bool hasHit=false;
				RaycastHit[] allHits;
				
				/* Not sure what happens if you have multiple
				 * objects with the same coords. This would likely throw
				 * an exception since we want the hit of OUR OWN collider */
				allHits = Physics.RaycastAll(ray, 2000);
				
				/* thus we iterate through the hits to take only our hit */
				foreach(RaycastHit _hit in allHits) {
					// Only a hit on this object's own collider counts; hits on objects in front
					// are ignored.
					if(_hit.collider.gameObject==
						this.gameObject) {
						hit = _hit;
						hasHit = true;
						break;
					}
				}
				
				
				if(hasHit){    
					if(hit.collider == collider) {
						if(touch.State == TouchManager.TouchLocationState.Started) {
							if(this.State==ButtonState.Enabled) {
								this.State = ButtonController.ButtonState.Pressed;
								this.touchID = touch.ID;
								this.LastTouch = touch;
                                
							}
						} else if((touch.State & TouchManager.TouchLocationState.Released)
                                == TouchManager.TouchLocationState.Released) {
							// Only the finger that pressed can click, so a touch that starts
							// elsewhere and lifts here does nothing.
							if(touch.ID == this.touchID) {
								this.State = ButtonController.ButtonState.Clicked;
							}
						} else {
							this.LastTouch = touch;
						}
					}						
				} else {
					// The pressing finger has slid off the button: the press is cancelled, or
					// turned into a click with ClickWhenTouchLeaving.
					if(touch.ID == this.touchID) {
						this.touchID = -1;
						if(this.State!=ButtonController.ButtonState.Disabled) {
							if(ClickWhenTouchLeaving){
								if(this.State==ButtonController.ButtonState.Pressed) {
									this.State = ButtonController.ButtonState.Clicked;
								} else {
									this.State = ButtonController.ButtonState.Enabled;
								}
							}else{
								this.State = ButtonController.ButtonState.Enabled;
							}
						}
					
					}
				}	
			}			
		}
		if(this.State==ButtonController.ButtonState.Clicked&&null!=
		   TargetObject) {         
			// Parameters always goes as a string, so receivers convert it themselves, as the menu
			// methods above do.
			TargetObject.SendMessage(Command,Parameters);	
			
			if(this.isExclusive) {
				// Other buttons get their states back only after this button is clicked.
				for(int i = 0; i< this.otherButtonStates.Length; i++) {					
					this.otherButtons[i].State = this.otherButtonStates[i];
				}
			}
		}		
		base.Update();
	}
	

	public override void Hide ()
	{
		this.Disable();
		base.Hide ();
	}

	public override void Show ()
	{
		this.Enable();
		base.Show ();
	}

	public override void Disable ()
	{
		this.State = ButtonController.ButtonState.Disabled;
		base.Disable ();
	}

	public override void Enable ()
	{
		this.State = ButtonController.ButtonState.Enabled;
		base.Enable ();
	}
	
}
