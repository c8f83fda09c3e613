/*
 * Eases the object toward unit scale. While isHidden is set, it eases toward zero instead and
 * destroys the object once x scale falls below 0.1. Each frame it also moves halfway to a point
 * 1.5 units along the target's negative right axis and one unit toward negative z.
 */
using UnityEngine;

public class EnemyTutorial : MonoBehaviour
{
    public Transform targetPosition;
    public bool isHidden;
    
    void Start()
    {
        transform.localPosition = Vector3.zero;
    }

    void Update()
    {
        if (isHidden)
        {
            transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, 0.125f);

            if (transform.localScale.x < 0.1f)
            {
                Destroy(gameObject);
            }
        }
        else
        {
            transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, 0.125f);
        }

        if (null != targetPosition)
        {
            transform.position = Vector3.Lerp(transform.position, targetPosition.position + (targetPosition.right * -1.5f) + new Vector3(0f, 0f, -1), 0.5f);
        }
    }
}
