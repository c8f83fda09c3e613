/*
 * Shows an arrow beside the joypad's target ragdoll's head that turns to face the stick direction.
 * It grows in while the stick is held during a round and shrinks away otherwise.
 */
using UnityEngine;

public class GuideArrow : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
	
	}
	public OnscreenJoypadController joypadController;
	bool isSet = false;
	Vector2 _position;

	public float distanceFromHead = 1;
	// Update is called once per frame
	void Update ()
	{
		if(!isSet)
		{
            // Tints the arrow only on the first Update, because isSet is set unconditionally
            // below. joypadController must be assigned by then.
            GetComponent<Quad>().cornerColors = 
                new Color[]
                {joypadController.TargetRagdoll.BoxModelColor , joypadController.TargetRagdoll.BoxModelColor , joypadController.TargetRagdoll.BoxModelColor , joypadController.TargetRagdoll.BoxModelColor};
        }

		isSet = true;

		if(joypadController.Direction != Vector2.zero && !GameController.RoundHasEnded)
		{
            

			Vector2 _direction = joypadController.Direction.normalized;

			float angle = Mathf.Atan2(_direction.y , _direction.x);

			transform.rotation = Quaternion.Euler(0 , 0 , angle * Mathf.Rad2Deg);
			_position = _direction;
			transform.localScale = Vector3.Lerp(transform.localScale , Vector3.one , 0.125f);
		}
		else
		{
			transform.localScale = Vector3.Lerp(transform.localScale , Vector3.zero , 0.125f);
		}
		// Keeps the last direction after the stick is released, so the shrinking arrow stays in
		// place. The arrow sits distanceFromHead along that direction from a point one unit
		// against the head's right axis.
		transform.position = joypadController.TargetRagdoll.head.transform.position- joypadController.TargetRagdoll.head.transform.right + new Vector3(_position.x * distanceFromHead , _position.y * distanceFromHead,0);
	}
}
