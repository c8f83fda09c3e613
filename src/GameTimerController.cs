using UnityEngine;

public class GameTimerController : MonoBehaviour {

	private tk2dTextMesh text;

	int minutes,seconds;

	// Use this for initialization
	void Start ()
	{
		text = GetComponent<tk2dTextMesh>();
	}
	
	// Update is called once per frame
	void Update () {
		// Assumes TimeLeft is in seconds, e.g. 75.9 gives 1:15; a negative time gives minus signs
		// in the text.
		minutes = (int) (GameController.TimeLeft / 60.0f);
		seconds = (int) (GameController.TimeLeft % 60);
		text.text = minutes + ":" + ((seconds<10)?"0":string.Empty) + seconds;
		text.Commit();
	}
}
