/*
 * Clamps currentValue to the range minValue..maxValue and redraws the child ProgressBarSprite only
 * on frames where the value changed, in edit mode as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ProgressBarController : MonoBehaviour {

	public float minValue				= 0;
	public float maxValue;
	public float currentValue;
	public Color fillColor;
	private float previousValue;
	private ProgressBarSprite sprite;
	// Use this for initialization
	void Start () {
		this.sprite = this.GetComponentInChildren<ProgressBarSprite>();
	}
	
	// Update is called once per frame
	void Update () {
		if(previousValue!=currentValue) {
			// The value is clamped before SetValue reads it.
			currentValue = Mathf.Clamp(currentValue, minValue, maxValue);
			this.sprite.SetValue();
		}			
		previousValue = currentValue;
	}
}
