/*
 * Each frame moves the object the fraction interpolateSpeed of the remaining distance to target.
 * If destroyOnTarget is set, it destroys the object once it is within destroyOnTargetRadius.
 */
using UnityEngine;

public class MoveTo : MonoBehaviour
{
    public Transform target;
    public float interpolateSpeed = 0.125f;
    public bool destroyOnTarget = true;
    public float destroyOnTargetRadius = 1f;

    // Use this for initialization
    void Start ()
    {
	
    }

    // Update is called once per frame
    void Update()
    {
        // At 0.125, an 8-unit gap becomes 7 after one frame.
        transform.position = Vector3.Lerp(transform.position, target.position, interpolateSpeed);
        if (destroyOnTarget)
        {
            if (Vector3.Distance(transform.position, target.position) <= destroyOnTargetRadius)
            {
                Destroy(gameObject);
            }
        }
    }
}
