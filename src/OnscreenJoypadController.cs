/*
 * Reads the target ragdoll's per-player input axes each frame, normalizes them and passes the
 * result to ApplyControl. It also spawns a GuideArrow that reads Direction back.
 */
using UnityEngine;

public class OnscreenJoypadController : MonoBehaviour {
	public int TouchIndex;
	public RagdollController TargetRagdoll;

	public float Radius;
	
	public Vector2 Direction;
	public tk2dSprite stickSprite;

	public Transform guideArrowPrefab;
	public GuideArrow guideArrow;
	// Use this for initialization
	void Start ()
	{
		TouchIndex = -1;
		Direction = Vector2.zero;
		// Hides every child renderer, so the stick graphics are not drawn.
		foreach(Renderer r in GetComponentsInChildren<Renderer>())
		{
			r.enabled=false;
		}
		guideArrow = ((Transform)Instantiate(guideArrowPrefab)).GetComponent<GuideArrow>();
		guideArrow.joypadController = this;
	}
	
	// Update is called once per frame
	void Update ()
	{
		string fname = "Player " + (TargetRagdoll.playerID + 1).ToString();
		Direction.y = Input.GetAxis(fname + " vertical") * 0.66f;
		Direction.x = Input.GetAxis(fname + " horizontal") * 0.66f;

		// Normalizing cancels the 0.66 scaling for any nonzero input and gives unit length, while
		// zero input stays zero.
		Direction = Direction.normalized;

	    TargetRagdoll.ApplyControl(new Vector3(Direction.x , Direction.y , 0));
	}
}
