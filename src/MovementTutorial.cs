/*
 * A tutorial target that starts at zero scale and eases toward targetPosition offset one unit
 * toward negative z. It grows to unit scale, or shrinks and destroys itself while isHidden is set.
 */
using UnityEngine;

public class MovementTutorial : MonoBehaviour
{
    public float disableHit;
    public Vector3 targetPosition;
    public bool isHidden;

    // Use this for initialization
    void Start () 
    {
        transform.localScale = Vector3.zero;
	}
	
	// Update is called once per frame
	void Update () 
    {
        transform.position = Vector3.Lerp(transform.position, targetPosition, 0.125f);
        
        // TutorialController sets this to 2 and accepts a hit only after it reaches 0, so a target
        // that has just moved can't be collected straight away.
        disableHit = Mathf.Clamp(disableHit - Time.deltaTime, 0f, 10f);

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


        transform.position = Vector3.Lerp(transform.position, targetPosition + new Vector3(0, 0, -1), 0.125f);
	}
}
