/*
 * A state machine on tutorialPhase, stepped each frame. WelcomeScreen sets Movement, and removal
 * of the thumbstick hint leads to MovementFree, which walks one target through movementTargets.
 * Running off the end of that array starts CombatFirst, hitting the enemy starts CombatFree, and
 * Finished comes when its health reaches zero.
 */
using UnityEngine;

public class TutorialController : MonoBehaviour
{
	public TutorialPhase tutorialPhase;
	public TutorialPopup tutorialPopup;

	public RagdollController playerRagdoll;
	public Transform enemyRagdollPrefab;
	public RagdollController enemyRagdoll;
	private bool enemyCreated;

	public HighlightThumbStick thumbstickTutorial;
	public OnscreenJoypadController dPad;

	public Transform movementTargetPrefab;
	private Transform currentMovementTarget;

	private TutorialArrow tutorialArrow;
	public Vector3[] movementTargets;
	/// <summary>
	/// -1 means no target has been spawned yet; after that it is the index of the current entry in
	/// movementTargets.
	/// </summary>
	public int movementTargetsHit = -1;

	public Transform enemyTutorialPrefab;
	
	private EnemyTutorial enemyTutorial;
	
	public Transform tutorialFinishedScreen;

	public static bool TutorialActive { get; set; }

	void Start()
	{
		playerRagdoll.MaterialIndex = 1;
		playerRagdoll.Health = 10f;
		TutorialController.TutorialActive = true;
		tutorialArrow = GameObject.FindGameObjectWithTag("TutorialArrow").GetComponent<TutorialArrow>();
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			skipTutorial();
		}

		switch(tutorialPhase)
		{
		case TutorialPhase.Welcome:
			break;

		case TutorialPhase.Movement:
			tutorialArrow.isVisible = true;
			playerRagdoll.GameStarted = true;
			
			playerRagdoll.playerID = 0;
			
			playerRagdoll.CanGetHurt = false;
			
			// The hint destroys itself after the stick is held, and Unity's null check then treats
			// the destroyed object as null.
			if (null == thumbstickTutorial)
			{
				tutorialPhase = TutorialPhase.MovementFree;
				tutorialPopup.Show("See how the rest of your BODY follows your HEAD?\n\nNow try to reach all the highlighted positions!");
			}
		break;
		
		case TutorialPhase.MovementFree:
			if (movementTargetsHit == -1)
			{
				movementTargetsHit = 0;
				currentMovementTarget = Instantiate(movementTargetPrefab, Vector3.zero, Quaternion.identity) as Transform;
				currentMovementTarget.GetComponent<MovementTutorial>().disableHit = 2f;
				currentMovementTarget.GetComponent<MovementTutorial>().targetPosition = movementTargets[movementTargetsHit];
				tutorialArrow.lookAt.target = currentMovementTarget;
			}
			else
			{
				// The target's 2-second hold must have run out and the player's head must be
				// within 6 units.
				if (currentMovementTarget.GetComponent<MovementTutorial>().disableHit <= 0f && (Vector3.Distance(playerRagdoll.head.position, currentMovementTarget.position) <= 6f))
				{
					movementTargetsHit++;
					// An index past the end of movementTargets throws, and the catch ends the
					// movement phase. For example, with 3 targets the third hit makes the index 3,
					// so the catch hides the target and starts combat.
					try
					{
						currentMovementTarget.GetComponent<MovementTutorial>().disableHit = 2f;
						currentMovementTarget.GetComponent<MovementTutorial>().targetPosition = movementTargets[movementTargetsHit];
						tutorialArrow.lookAt.target = currentMovementTarget;
					}
					catch
					{
						currentMovementTarget.GetComponent<MovementTutorial>().isHidden = true;
						tutorialPhase = TutorialPhase.CombatFirst;
						tutorialPopup.Show("Look, it's the Enemy!\n\nTry to hit his HEAD\nwith your HANDS or FEET");
					}
				}
			}
		break;
		
		case TutorialPhase.CombatFirst:
			if (!enemyCreated)
			{
				enemyCreated = true;
				enemyRagdoll = (Instantiate(enemyRagdollPrefab, new Vector3(0f, 0.3f, 0f), Quaternion.Euler(0,180,0)) as Transform).GetComponentInChildren<RagdollController>();
				enemyRagdoll.GetComponent<AIPlayer>().AIEnabled = true;
				enemyRagdoll.GetComponent<AIPlayer>().enemy = playerRagdoll;
				enemyRagdoll.CanGetHurt = true;
				enemyRagdoll.playerID = 1;
				// Starting at 0.7 with the phase change below 0.6, one hit of more than 0.1 ends
				// this step. The enemy gets GameStarted only in CombatFree.
				enemyRagdoll.Health = 0.7f;
				enemyTutorial = (Instantiate(enemyTutorialPrefab) as Transform).GetComponent<EnemyTutorial>();
			}
			
			if (enemyRagdoll.Health < 0.6)
			{
				tutorialPhase = TutorialPhase.CombatFree;
				enemyRagdoll.GameStarted = true;
				tutorialPopup.Show("That was easy, wasn't it?\n\nNow, FINISH HIM while he tries to fight back!");
			}
			
			if (null != enemyRagdoll.head)
			{
				enemyTutorial.targetPosition = enemyRagdoll.head.transform;
				tutorialArrow.lookAt.target = enemyRagdoll.head.transform;
			}
			
		break;
		
		case TutorialPhase.CombatFree:
			tutorialArrow.lookAt.target = enemyRagdoll.head.transform;
			tutorialArrow.isVisible = false;
			if (enemyRagdoll.Health <= 0f)
			{
				tutorialPhase = TutorialPhase.Finished;
				Transform newText = Instantiate(tutorialFinishedScreen) as Transform;
				// Needs a scene object named MiddleCenter.
				newText.parent = GameObject.Find("MiddleCenter").transform;
				newText.localPosition = new Vector3(0f, 0f, 130f);

				enemyTutorial.isHidden = true;
			}
		break;
		}
	}

	public enum TutorialPhase
	{
		Welcome,
		Movement,
		MovementFree,
		CombatFirst,
		CombatFree,
		Finished
	}

    private void skipTutorial()
    {
		// Stores the same finished flag as the finished screen.
		PlayerPrefs.SetInt("tutorialFinished", 1);
		TutorialController.TutorialActive = false;
        Application.LoadLevel("mainMenu");
    }
}
