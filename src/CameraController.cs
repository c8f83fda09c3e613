/*
 * Keeps the camera aimed at and moving toward the average position of a list of transforms, and
 * widens the field of view as they spread apart. Each Update eases rotation, position and field of
 * view by their own smoothness factor, so smaller values follow more slowly. The camera's z
 * position is never changed.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraController : MonoBehaviour
{
	public Vector3 TargetPosition;
	private Vector3 movementTarget;
	public float yOffset;
	
	public float MovementSmoothness;
	public float RotationSmoothness;
	public float ZoomSmoothness;

		public List<Transform> Transforms 
		{ 
				get; 
				set; 
		}

		private Quaternion targetRotation;
	public float DefaultZoomLevel = 20;
	
		private float maxDistance;
		// Use this for initialization
		void Start () 
		{
				Transforms = new List<Transform>();
				// Clamped to at least 0.001 so every lerp makes some progress each frame.
				MovementSmoothness = Mathf.Clamp(MovementSmoothness, .001f, 1.0f);
				RotationSmoothness = Mathf.Clamp(RotationSmoothness, .001f, 1.0f);
				ZoomSmoothness = Mathf.Clamp(ZoomSmoothness, .001f, 1.0f);
		}
		
		// Update is called once per frame
		void Update ()
		{
				// With an empty list the previous TargetPosition, or the inspector value, is kept.
				if ( Transforms.Count > 0 )
				{
						TargetPosition = Vector3.zero;
					
						foreach ( Transform target in Transforms )
						{
								TargetPosition += target.position;
						}
						
						TargetPosition = TargetPosition/Transforms.Count;
				}	
		
				targetRotation = Quaternion.LookRotation(TargetPosition - transform.position, Vector3.up);
				transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, RotationSmoothness);		
		
				movementTarget.x = TargetPosition.x;
				movementTarget.y = TargetPosition.y+yOffset;
				movementTarget.z = transform.position.z;
		
				transform.position = Vector3.Lerp(transform.position, movementTarget, MovementSmoothness);		

				maxDistance = 0;
				// Only neighbours in list order are measured, so with three targets the
				// first-to-third gap is ignored. If the neighbour gaps are 4 and 6, maxDistance is
				// 6 and the view eases toward DefaultZoomLevel + 6 degrees.
				for (int i = Transforms.Count - 1; i > 0;  i--)
				{
						float dist = Vector3.Distance(Transforms[i].position, Transforms[i - 1].position);

						if (dist > maxDistance)
						{
								maxDistance = dist;
						}
				}
		
				camera.fov = Mathf.Lerp(camera.fov, DefaultZoomLevel + maxDistance, ZoomSmoothness);
		
		}
}
