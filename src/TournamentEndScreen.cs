/*
 * Rewrites the end-of-tournament captions every frame from isTournamentSuccesful. The success text
 * shows the tournament's XP reward, which reads 0 once no tournament is active.
 */
using UnityEngine;

public class TournamentEndScreen : MonoBehaviour {
	
	public bool isTournamentSuccesful;
	
	public tk2dTextMesh captionText;
	public tk2dTextMesh messageText;
	public ButtonController exitButton;
	public ButtonController retryButton;
		
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (!isTournamentSuccesful){
			captionText.text = "TOURNAMENT FAILED!";
			messageText.text = "Better luck next time!";
		}else{
			captionText.text = "TOURNAMENT COMPLETED!";
			messageText.text = "Gained " + TournamentButton.XPReward + " experience";
		}
		
		captionText.Commit();
		messageText.Commit();
	}
}
