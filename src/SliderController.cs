/*
 * Turns a dragged handle into a value. The handle's x position, clamped between minValue and
 * maxValue and divided by maxValue, gives CurrentValue, which is shown as a percentage and sent to
 * Target whenever it changes. Start reads the first value from Target through a query message, and
 * a drag keeps following the same touch after the button stops reporting it as pressed.
 */
using UnityEngine;

/// <summary>
/// Slider controller
/// </summary>
public class SliderController : MonoBehaviour {
	
	private ButtonController sliderButton;
	public tk2dTextMesh caption;
	
	public string CaptionText;
	public string Unit;
	
	public GameObject Target;
	public string message;
	
	public string valueQueryName;
	
	public float maxValue = 400f;
	public float minValue = 0f;
	
	public float CurrentValue = 0f;
	bool changed = false;
	public float Step = 0f;
	
	// Touch
	
	bool hasTouch = false;
	TouchLocation currentTouch;
	
	void Start () {
		sliderButton = GetComponent<ButtonController>();
		GameData.MessageArguments arg = new GameData.MessageArguments();
		arg.args = new object[1];
		
		if (valueQueryName != null && valueQueryName != string.Empty){
			Target.SendMessage(valueQueryName, arg);
			// The query target must have put a float into the first argument slot; it is read as a
			// fraction of maxValue.
			CurrentValue = (float)arg.args[0];
			
			transform.localPosition = new Vector3(CurrentValue * maxValue, -32f, -1f);
			transform.localPosition = new Vector3(Mathf.Clamp(transform.localPosition.x, minValue, maxValue), -32f, -1f);
		}
		changed = true;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (sliderButton.State == ButtonController.ButtonState.Pressed){
			currentTouch = sliderButton.LastTouch;
			hasTouch = true;
		}else if(hasTouch){
			bool foundCurrentTouch = false;			
			foreach(TouchLocation touch in TouchManager.GetState())
			{
				if (touch.ID == currentTouch.ID){
					foundCurrentTouch = true;
					currentTouch = touch;
					break;
				}
			}
			// The drag stops once that touch ID no longer appears among the current touches.
			hasTouch = foundCurrentTouch;
		}
		
		if (hasTouch){
			
			// The handle moves by half the touch's horizontal delta, to the right for a positive
			// delta.
			transform.localPosition += Vector3.left * -currentTouch.Delta.x * 0.5f;
			changed = true;
		}
		
		if (changed){
			transform.localPosition = new Vector3(Mathf.Clamp(transform.localPosition.x, minValue, maxValue), -32f, -1f);
			CurrentValue = transform.localPosition.x / maxValue;
			
			if(Step > 0f){
				// Only the value snaps, not the handle: x 130 with maxValue 400 gives 0.325, and
				// with Step 0.1 that rounds to 0.3, shown as 30.
				CurrentValue = Mathf.Round(CurrentValue / Step) * Step;
			}
			
			int currentData = (int)((100f) * CurrentValue);
			caption.text = CaptionText + " " + currentData.ToString() + " " + Unit;
			caption.Commit();
			
			changed = false;
			if (null != Target){
				Target.SendMessage(message, CurrentValue);
			}
		}
	}
}
