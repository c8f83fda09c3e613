/*
 * Runs the tournament carousel. Child TournamentButtons, sorted by tournamentID, sit 700 units
 * apart and slide as the player drags or as scroll is called. dragValue is the continuous scroll
 * position, and currentButtonID is the selected index derived from it. When no touch is down,
 * dragValue eases back to that index so the row snaps into place. Only the selected tournament
 * button stays enabled, and the arrow buttons disable at either end.
 */
using UnityEngine;
using System.Linq;

public class TournamentList : MonoBehaviour {
	
	public float dragSensitivity=0.125f;					//drag speed multiplier

	private TournamentButton[] tournamentButtons;           //all the tournament buttons
	public int currentButtonID;                             //current button
	public float sweepThreshhold;
	
	private bool allowSweep=false;
	public ButtonController rightButton;
	public ButtonController leftButton;
	
	public float dragValue=0f;

	// Use this for initialization
	void Start () {	
		//find & sort the tournament buttons by their button IDs (LINQ!)
		tournamentButtons = GetComponentsInChildren<TournamentButton> ();
		// The range variable shares the type's name. Ordering by tournamentID makes the array
		// index match tournament order.
		tournamentButtons = (from TournamentButton in tournamentButtons orderby TournamentButton.tournamentID select TournamentButton).ToArray<TournamentButton> ();

		//move the tournament buttons
		for (int i = 0; i < tournamentButtons.Length; i++) {
			tournamentButtons [i].transform.localPosition = new Vector3((i - currentButtonID) * 700, 0, 0);
			tournamentButtons [i].transform.localScale = Vector3.one * (i == currentButtonID ? 1 : 0.6f);		
		}

		// set the amount of tournaments; used for loading the correct tournament cache data. 
		PlayerPrefs.SetInt("TournamentCount", tournamentButtons.Length);
		// Must follow the SetInt above, because the count it reads sizes the cleared-tournament
		// table.
		TournamentData.LoadTournamnetData();
		
		//enable sweeping 
		this.allowSweep = true;

		// Restores normal time on entering this screen.
		Time.timeScale = 1f;
	}
	
	// Update is called once per frame
	void Update () {
		
		//disable the left arrow for the beginning tournament
		if(currentButtonID == 0) {
			if(leftButton.State != ButtonController.ButtonState.Disabled)
				leftButton.State = ButtonController.ButtonState.Disabled;
		} else if(leftButton.State == ButtonController.ButtonState.Disabled){
			leftButton.State = ButtonController.ButtonState.Enabled;
		}		
		
		//disable the RIGHT arrow for the ending tournament
		if(currentButtonID == tournamentButtons.Length-1) {
			if(rightButton.State != ButtonController.ButtonState.Disabled)
				rightButton.State = ButtonController.ButtonState.Disabled;
		} else if(rightButton.State == ButtonController.ButtonState.Disabled){
			rightButton.State = ButtonController.ButtonState.Enabled;
		}	
		
		//touch control 
		if(TouchManager.GetState().Count==0)
			allowSweep = true;
		
		bool hasTouched=false;
		if(allowSweep) {
			foreach(TouchLocation touch in TouchManager.GetState()) {
				
				hasTouched=true;
				// Only the first touch is read. Dragging left (negative delta) moves toward higher
				// IDs, scaled by frame time and dragSensitivity.
				this.dragValue-=touch.Delta.x*Time.deltaTime*dragSensitivity;
				this.dragValue=Mathf.Clamp(this.dragValue,0,tournamentButtons.Length-1);
				// Rounds up once the fractional part reaches 0.7: 1.75 gives 2, while 1.6 gives 1.
				this.currentButtonID=(int)(dragValue+0.3f);
				break;
			}
		}

		if(!hasTouched) {
			// Eases 12.5% per frame toward the selected index, snapping the row after release.
			this.dragValue = Mathf.Lerp(this.dragValue, this.currentButtonID, 0.125f);
		}
				
		//scroll the button
		for (int i = 0; i < tournamentButtons.Length; i++) {
			this.tournamentButtons[i].transform.localPosition = Vector3.Lerp(
                     	this.tournamentButtons[i].transform.localPosition
                     	, new Vector3((i-this.dragValue) * 700, 0, 0), 0.25f);
			this.tournamentButtons[i].transform.localScale = Vector3.Lerp(
                        	this.tournamentButtons[i].transform.localScale
                        	, Vector3.one * (i == currentButtonID ? 1 : 0.6f), 0.125f);		
			
			Color c = tournamentButtons[i].button.DisabledColor;
			// Immediate neighbours of the selection get a half-transparent disabled tint; buttons
			// farther away become invisible.
			if(Mathf.Abs(i+-currentButtonID)==1)
				c.a = 0.5f;
			else
				c.a=0f;
			tournamentButtons[i].button.DisabledColor = c;
			// Only the Enabled and Disabled states are switched; buttons that are Pressed or
			// Clicked are left alone.
			if(i==this.currentButtonID&&tournamentButtons[i].button.State==ButtonController.ButtonState.Disabled)
				this.tournamentButtons[i].button.State = ButtonController.ButtonState.Enabled;
			else if(tournamentButtons[i].button.State == ButtonController.ButtonState.Enabled&&
					i!=this.currentButtonID)
					this.tournamentButtons[i].button.State = ButtonController.ButtonState.Disabled;
		}
		
	}	
	
	/// <summary>
	/// Takes object so a SendMessage string such as "1" works. The index is clamped rather than
	/// wrapped, and dragging is blocked until all touches lift, so the tap that triggered scroll
	/// does not also drag. dragValue then eases toward the new index.
	/// </summary>
	void scroll(object dir) {
		this.allowSweep=false;
		this.currentButtonID=Mathf.Clamp(this.currentButtonID+System.Convert.ToInt32(dir),0,this.tournamentButtons.Length-1);
	}
}
