/*
 * Each frame turns the transform toward a target's position or toward a fixed direction. It blends
 * from the current rotation by smoothness, where 1 snaps in one frame and smaller values ease in.
 * The local flag picks whether localRotation or world rotation is written.
 */
using UnityEngine;

public class LookAt : MonoBehaviour
{
    public enum LookType
    {
        Target,
        Direction
    }

    public LookType lookType;
    public Transform target;
    public Vector3 direction;
    public float smoothness = 1f;
    public bool local;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        switch (lookType)
        {
            case LookType.Target:
            {
                // With no target set, the main camera's transform is adopted and kept from then
                // on.
                if (null == target)
                {
                    target = Camera.main.transform;
                }

                var lookRotation = Quaternion.LookRotation(target.position - transform.position);
                if (local)
                {
                    // With smoothness 0.25, each frame covers a quarter of the remaining angle, so
                    // the speed of the turn depends on frame rate.
                    transform.localRotation = Quaternion.Slerp(transform.localRotation, lookRotation, smoothness);
                }
                else
                {
                    transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, smoothness);
                }

                break;
            }
            case LookType.Direction:
            {
                var lookRotation = Quaternion.LookRotation(direction);
                if (local)
                {
                    transform.localRotation = Quaternion.Slerp(transform.localRotation, lookRotation, smoothness);
                }
                else
                {
                    transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, smoothness);
                }

                break;
            }
        }
    }
}
