/*
 * Each frame adds rotationSpeed to the Euler angles of the local or world rotation. The speed is
 * in degrees per second, or per frame when ignoreDeltaTime is set.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    public bool ignoreDeltaTime;
    public Vector3 rotationSpeed;
    public bool local = true;

    // Use this for initialization
    void Start ()
    {
    }

    // Update is called once per frame
    void Update ()
    {
        var targetrotation = (local ? transform.localRotation : transform.rotation).eulerAngles;
        // At 90 on y with 0.02 s frames, y advances 1.8 degrees per frame.
        targetrotation += rotationSpeed * (ignoreDeltaTime ? 1f : Time.deltaTime);

        if (local)
        {
            transform.localRotation = Quaternion.Euler(targetrotation);
        }
        else
        {
            transform.rotation = Quaternion.Euler(targetrotation);
        }
    }
}
