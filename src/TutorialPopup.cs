/*
 * Show sets the text and grows the popup in while time scale eases toward zero. After the
 * countdown a tap prompt is added, and a tap clears the text, shrinks the popup and lets time
 * scale return to 1.
 */
using UnityEngine;

public class TutorialPopup : MonoBehaviour {

	private float timer;
	
	// Use this for initialization
	
	public tk2dTextMesh textMesh;
	
	public void Show(string text)
	{
		timer = 1.5f;
		textMesh.text = text;
		textMesh.Commit();
		
		visible = true;
	}
	
	void Start () {
		transform.localScale = Vector3.zero;
	}
	
	// Update is called once per frame
	
	private bool visible;
	
	void Update () {
		if (visible)
		{
			Time.timeScale = Mathf.Lerp(Time.timeScale, 0f, 0.5f);
			transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, 0.125f);
		}
		else
		{
			Time.timeScale = Mathf.Lerp(Time.timeScale, 1f, 0.5f);
			transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, 0.125f);
		}
		
		if (timer > 0f)
		{
			// Counts a fixed 0.016 per frame rather than deltaTime, which shrinks with the
			// near-zero time scale. 1.5 therefore lasts about 94 frames.
			timer -= 0.016f;
			
			if (timer <= 0f)
			{
				timer = 0f;
				textMesh.text += "\n\nTap to continue";
				textMesh.Commit();
			}
		}
		else
		{
			if (TouchManager.TapCount > 0)
			{
				textMesh.text = string.Empty;
				textMesh.Commit();
				visible = false;
			}
		}
	}
}
