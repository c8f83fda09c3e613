/*
 * Pulses the header text from white to highlightColor once per second, and the thumbstick sprite
 * follows. Once the stick has been held off-centre for hideTimer seconds in a row, the object
 * destroys itself. Letting go resets the countdown to one second.
 */
using UnityEngine;

public class HighlightThumbStick : MonoBehaviour {

	public tk2dTextMesh headText;
	public tk2dSprite thumbstickSprite;
	public OnscreenJoypadController thumbStick;
	public Color highlightColor;
	private Color currentColor;
	
	private float highlightTimer;
	
	public float hideTimer;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		highlightTimer = Mathf.Repeat(highlightTimer+Time.deltaTime, 1f);
		currentColor = Color.Lerp(Color.white, highlightColor, highlightTimer);
		headText.color = Color.Lerp(headText.color, currentColor, 0.125f);
		headText.Commit();
		thumbstickSprite.color = Color.Lerp(headText.color, currentColor, 0.125f);
		if (thumbStick.Direction.magnitude > 0f)
		{
			hideTimer -= Time.deltaTime;
			if (hideTimer <= 0f)
			{
				thumbstickSprite.color = new Color(0f, 1f, 0f, 0.25f);
				Destroy(gameObject);
			}
		}
		else
		{
			hideTimer = 1f;
		}
	}
}
