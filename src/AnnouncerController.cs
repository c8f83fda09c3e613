/*
 * Shows the round banner text and handles the wait after a round. Once a round or the match has
 * ended, a timer runs. After about three seconds it starts the replay and shows the continue
 * prompt, then waits for space to load the next round or, after a match win, opens the game-over
 * screen.
 */
using UnityEngine;

public class AnnouncerController : MonoBehaviour
{
		private tk2dTextMesh textMesh;
		
		public tk2dTextMesh tapToContinue;
		private float tapTimer;
		
		// Use this for initialization
		void Start ()
		{
				textMesh = GetComponentInChildren<tk2dTextMesh>();
				textMesh.text = string.Empty;
				textMesh.Commit();
				
				tapTimer = 0f;
				tapToContinue.text = "hit spacebar to continue";
				tapToContinue.Commit();
				tapToContinue.renderer.enabled = false;
		}
		
		// Update is called once per frame
		void Update ()
		{
		
				if (GameController.RoundHasEnded || GameController.MatchHasEnded)
				{
						// The timer grows by a fixed step per frame rather than by elapsed time,
						// so the three-second mark is reached after about 91 frames (3 / 0.033)
						// whatever the frame rate.
						tapTimer += 0.033f;	
						if (tapTimer >= 3f) 
						{
							CamCorder.StartPlayback();
						}
				}
				
				
				if (GameController.RoundHasEnded && tapTimer >= 3f)
				{
						tapToContinue.renderer.enabled = true;
				}
		
				if (GameController.RoundHasEnded && tapTimer >= 3f)
				{
						if (!GameController.MatchHasEnded) 
						{
								if (Input.GetKeyDown(KeyCode.Space))
								{
										GameController.ContinueGame();
								}
					
						}
						else
						{
							
								GameOverController.Show();
						}
				}
		
				
		}


		public void Show (string winnertext)
		{
				textMesh.text = winnertext;
				textMesh.Commit();
		}

}
