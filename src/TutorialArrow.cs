/*
 * Drives the child SinScaler. When the arrow is visible and more than 10 units from its LookAt
 * target, it eases to base size 0.7 pulsing by 0.3. Otherwise it shrinks toward zero. With no
 * target, nothing changes.
 */
using UnityEngine;

public class TutorialArrow : MonoBehaviour
{
	public LookAt lookAt;
	private SinScaler scaler;
	public bool isVisible;

	void Start()
	{
		scaler = GetComponentInChildren<SinScaler>();
		lookAt = GetComponent<LookAt>();
	}

	void Update()
	{
		if (null != lookAt.target)
		{
			if (Vector3.Distance(transform.position, lookAt.target.position) < 10f || !isVisible)
			{
				scaler.baseSize = Mathf.Lerp(scaler.baseSize, 0f, 0.125f);
				scaler.multiplier = 0f;
			}
			else
			{
				scaler.baseSize = Mathf.Lerp(scaler.baseSize, 0.7f, 0.125f);
				scaler.multiplier = 0.3f;
			}	
		}
	}
}
