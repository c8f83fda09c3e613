/*
 * Shows a two-state switch. The knob sits at x = 30 in the positive colour when ToggleValue is
 * true, and at x = -30 in the negative colour otherwise, with the matching caption. Start places
 * the knob directly, and each Update moves it a quarter of the remaining way, so after toggle
 * flips the value the knob slides and recolours over several frames.
 */
using UnityEngine;

/// <summary>
/// Toggle switch controller
/// </summary>
public class ToggleSwitchController : MonoBehaviour 
{	
	public bool ToggleValue;	
	public tk2dSprite TogglerSprite;
	public tk2dTextMesh caption;
	
	public string enabledCaption;
	public string disabledCaption;
	
	public Color positiveColor;
	public Color negativeColor;

	// Use this for initialization
	void Start () {		
		
		caption.text = ToggleValue?enabledCaption: disabledCaption;
		caption.Commit();
		
		if (ToggleValue)
		{			
			TogglerSprite.transform.localPosition = new Vector3(30f, 0f, 0f);
			TogglerSprite.color = positiveColor;
		}
		else
		{			
			TogglerSprite.transform.localPosition = new Vector3(-30f, 0f, 0f);
			TogglerSprite.color = negativeColor;
		}
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (ToggleValue)
		{			
			// The target depth is -2 while Start places the knob at 0, so the first frames also
			// move it forward.
			TogglerSprite.transform.localPosition = Vector3.Lerp(TogglerSprite.transform.localPosition, new Vector3(30f, 0f, -2f), 0.25f);
			TogglerSprite.color = Color.Lerp(TogglerSprite.color, positiveColor, 0.25f);
		}
		else
		{			
			TogglerSprite.transform.localPosition = Vector3.Lerp(TogglerSprite.transform.localPosition, new Vector3(-30f, 0f, -2f), 0.25f);
			TogglerSprite.color = Color.Lerp(TogglerSprite.color, negativeColor,0.25f);
		}
		
		caption.text = ToggleValue?enabledCaption: disabledCaption;
		caption.Commit();
	}
	
	void toggle()
	{
		ToggleValue = !ToggleValue;
	}
}
