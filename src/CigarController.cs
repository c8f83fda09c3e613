using UnityEngine;

public class CigarController : MonoBehaviour
{
    public RagdollController ragdoll;
	public HingeJoint joint;

    private bool ragdollIsDead = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // The flag makes the joint get destroyed only once, on the first frame health reaches
        // zero.
        if (!ragdollIsDead)
        {
            if (ragdoll.Health <= 0)
            {
                ragdollIsDead = true;
					
				Destroy(joint);
            }
        }
	}
}
