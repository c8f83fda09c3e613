using UnityEngine;

public class BlobShadowController : MonoBehaviour {
	
	public Transform parentTransform;

	// Use this for initialization
	void Start () {
		transform.rotation = Quaternion.Euler(90f, 0f, 0f);
	}
	
	// Update is called once per frame
	void Update () {
		// This follows position only, so the shadow keeps the fixed downward rotation set in
		// Start.
		transform.position = parentTransform.position + Vector3.up*6f;
	}
}
