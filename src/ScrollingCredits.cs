/*
 * Scrolls its object upward with speed easing toward scrollSpeed, wraps from endHeight back to
 * startHeight, and lets vertical touch drags add to the speed.
 */
using UnityEngine;

public class ScrollingCredits : MonoBehaviour {
	
	
	private float velocity = 0.0f;
	
	public float startHeight = -100.0f;
	public float endHeight = 800.0f;
	
	public float scrollSpeed = 1.0f;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
		transform.localPosition += Vector3.up * Time.deltaTime * velocity;
		
		// Each frame the speed closes an eighth of the gap to scrollSpeed, so the push from a drag
		// fades out.
		velocity = Mathf.Lerp(velocity, scrollSpeed, 0.125f);
		
		if (transform.localPosition.y > endHeight) {
			Vector3 restart = transform.localPosition;
			
			restart.y = startHeight;
			
			transform.localPosition = restart;
		}
		
		
		foreach (TouchLocation touch in TouchManager.GetState()) {
			velocity += touch.Delta.y * Time.deltaTime;
		}
	}
}
