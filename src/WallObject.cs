using UnityEngine;

public class WallObject : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnCollisionEnter (Collision collision) {
		// The wall gets a rigidbody once, on an impact harder than 5, so it can start falling.
		if (collision.impactForceSum.magnitude > 5f && null == rigidbody) {
			gameObject.AddComponent<Rigidbody> ();
		}
	}
}
