/*
 * Steers the camera by tutorial phase. In the welcome and movement phases it creeps toward z -40,
 * enables the CameraController and eases its default zoom toward 40. In the combat phases it eases
 * the zoom toward 20 at twice that rate. In Finished it changes nothing.
 */
using UnityEngine;

public class TutorialCamera : MonoBehaviour
{
	public TutorialController tutorialController;
	private CameraController cameraController;

	// Use this for initialization
	void Start () 
	{
		cameraController = GetComponent<CameraController>();
	}
	
	// Update is called once per frame
	void Update () 
    {
       switch(tutorialController.tutorialPhase)
	   {
	   	case TutorialController.TutorialPhase.Welcome:
		case TutorialController.TutorialPhase.Movement:
		case TutorialController.TutorialPhase.MovementFree:
			transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, transform.position.y, -40f), 0.00125f);
			cameraController.enabled = true;
			cameraController.DefaultZoomLevel = Mathf.Lerp(cameraController.DefaultZoomLevel, 40f, 0.0125f);
			break;
		case TutorialController.TutorialPhase.CombatFirst:
		case TutorialController.TutorialPhase.CombatFree:
			cameraController.DefaultZoomLevel = Mathf.Lerp(cameraController.DefaultZoomLevel, 20f, 0.025f);
			break;

	   }
	}
}
