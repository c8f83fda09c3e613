/*
 * Mirrors the state of the ButtonController on the same GameObject onto a child tk2d sprite and
 * text mesh every frame, in the editor as well as in play. Pressed swaps the sprite by name and
 * nudges the caption down. With enableColoring on, the tint eases toward the colour for the
 * current state; with it off, the tint is forced to white.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ButtonSpriteController : MonoBehaviour {

	public string defaultTexture;
	public string pressedTexture;
	private tk2dSprite sprite;
	private tk2dTextMesh caption;
	private ButtonController button;
	private float attentionValue = 0;
	
	// Use this for initialization
	void Start () {
		button = this.GetComponent<ButtonController>();
		sprite = this.GetComponentInChildren<tk2dSprite>();
		caption = this.GetComponentInChildren<tk2dTextMesh>();
	}
	
	// Update is called once per frame
	void Update () {	
		// A pressed button moves its caption down one unit, so the text sinks with the pressed
		// sprite.
		this.caption.transform.localPosition = 
			new Vector3(0, (button.State==ButtonController.ButtonState.Pressed) ? -1 : 0, 0);
		sprite.spriteId = this.sprite.GetSpriteIdByName(
			this.button.State==ButtonController.ButtonState.Pressed ?
			this.pressedTexture : this.defaultTexture);
		
		if (this.button.enableColoring) {
			switch (this.button.State) {
				case ButtonController.ButtonState.Disabled:
					// Each frame covers 12.5% of the remaining colour difference, so state changes
					// fade in over several frames rather than snapping.
					sprite.color = Color.Lerp (sprite.color, this.button.DisabledColor, 0.125f);
					break;
				case ButtonController.ButtonState.Pressed:
					sprite.color = Color.Lerp (sprite.color, this.button.PressedColor, 0.125f);
					break;
				default:
					if (this.button.EnableAttention) {
						// The sine is clamped to 0..1, so for half of every cycle the target stays
						// at EnabledColor and the blink only rises toward AttentionColor.
						attentionValue = Mathf.Clamp(Mathf.Sin(Time.timeSinceLevelLoad * 
							this.button.attentionBlinkSpeed)
							,0,1);
						sprite.color = Color.Lerp (sprite.color,
							Color.Lerp(button.EnabledColor, button.AttentionColor, attentionValue),
							0.125f);
					} else {
						sprite.color = Color.Lerp (sprite.color, this.button.EnabledColor, 0.125f);
					}
					break;
			}
		} else {
			if(this.sprite.color!=Color.white)
				this.sprite.color = Color.white;
		}
		
		// Only a caption mesh that already holds text is updated. Its alpha follows the sprite, so
		// fades such as the disabled tint apply to both.
		if(!string.IsNullOrEmpty(caption.text)) {
			Color c = this.caption.color;
			c.a = sprite.color.a;
			caption.color = c;
			caption.Commit();
			
			if(caption.text!=this.button.Caption) {
				// Underscores in Caption become line breaks in the displayed text.
				caption.text = this.button.Caption.Replace('_','\n');
				caption.Commit();
			}
		}
		
	}
}
