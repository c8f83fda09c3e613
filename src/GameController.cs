/*
 * Runs a two-player fight round by round. It waits for the loading screen to disappear, spawns
 * both ragdolls at tagged spawn points, runs the start freeze and the FIGHT screen, then times the
 * fight. When a ragdoll's health reaches zero, or time runs out, it picks the winner and updates
 * the static scores. The match is won once a player reaches RoundCount. Static fields carry
 * players, scores and settings across level loads, and ContinueGame reloads the arena or returns
 * to match setup.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
		/// <summary>
		/// Advances from WaitingPermission to Starting, Fight and RoundEnd within one level load;
		/// Start sets it back to WaitingPermission on every load.
		/// </summary>
		public enum GameState
		{
				WaitingPermission,
				Starting,
				Fight,
				RoundEnd,
		}
		public static GameState State;
		
		private static GameController instance;
		
		public Transform[] RagdollPrefabs;
		
		public Transform JoypadPrefab;
		
		/// <summary>
		/// Round wins a player needs to take the match.
		/// </summary>
		public static int RoundCount = 2;
		public static int CurrentRound = 0;
		
		public static string Arena;
		public static int ArenaID;
		public static int[] Players;
		/// <summary>
		/// Because these arrays are static they persist across level loads, which is how totals
		/// build up over rounds; ResetMatch replaces them.
		/// </summary>
		public static int[] Scores = new  int[2];
		public static int[] FastFinishes = new  int[2];
		public static int[] Knockouts = new  int[2];

		/// <summary>
		/// The AI flags
		/// </summary>
		public static bool[] EnableAI = new bool[2];
		
		/// <summary>
		/// The AI difficulty [0,100]
		/// </summary>
		public static int AIDifficulty = 0;
		
		private OnscreenJoypadController[] joyPads;
		public static RagdollController[] RagDolls;
		
		private bool overtime;
		private bool victory;
		
		private RagdollController winner;
		private HealthViewController[] healthViewControllers;
		private AnnouncerController announcerScreen;
		
		public float roundTime;
		
		/// <summary>
		/// Set to roundTime by StartGame, counted down only in the Fight state and floored at zero.
		/// </summary>
		public static float TimeLeft
		{
				get;
				private set;
		}
		
		public int SecsBeforeStart;
		public float FightScreenDuration;
		/// <summary>
		/// During Starting it counts down from SecsBeforeStart, through zero, to
		/// -FightScreenDuration. When a round ends it is set to 0 and then counts up.
		/// </summary>
		private float         startFreezeTime;
		/// <summary>
		/// The loop in StartGame leaves it at the health of the ragdoll behind the last health
		/// view, and that single value is passed to both health views.
		/// </summary>
		private float characterMaxHP;

		private Camera mainCamera;
		
		public static void ResetMatch()
		{
				CurrentRound =0;
				Scores = new int[2];
				FastFinishes = new int[2];
				Knockouts = new int[2];

		}
		
		/// <summary>
		/// Relies on Start having set the instance. During a tutorial no effect is spawned.
		/// </summary>
		public static void InstantiateComboEffect (Vector3 position, int combo)
		{
			if (!TutorialController.TutorialActive)
			{
				Transform effectGO = (Transform)Instantiate(instance.ComboEffectPrefab, position, Quaternion.identity);

				effectGO.GetComponent<ComboParticle>().text = combo + " HIT COMBO"; 
			}
		}
		
		public static bool MatchHasEnded
		{
				get
				{
						return instance.victory;
				}
		}
		
		public static bool RoundHasEnded
		{
				get
				{
					return State == GameState.RoundEnd;
				}
		}
		
		public static RagdollController Winner
		{
			get
			{
				return instance.winner;
			}
		}
		
		public string	CurrentLevelName;
		
 		bool vocalAnnouncerPlayed_start;
		
		
		
		public Transform ComboEffectPrefab;
	
	// Use this for initialization
	void Start ()
	{
			
			ResolutionOverride.UpdateGUICameraResolutions();
			
			instance = this;
			mainCamera = Camera.main;
			
			CurrentLevelName = Application.loadedLevelName;
			
			State = GameState.WaitingPermission;
	}


	
	public void StartGame ()
	{
			TimeLeft = roundTime;
			
			// With RoundCount 2, overtime begins when CurrentRound exceeds 4, that is, from the
			// sixth round onward.
			overtime = (CurrentRound>RoundCount*2);
		
			RagDolls = new RagdollController[2];
		
		GameObject[] spawnPointObjects = GameObject.FindGameObjectsWithTag("SpawnPoint");
		
		// Only the first two tagged objects are considered; the player field of the first decides
		// which transform each player receives.
		Transform p0_spawn = (spawnPointObjects[0].GetComponent<SpawnPoint>().player == SpawnPoint.PlayerIndex.One) ? spawnPointObjects[0].transform : spawnPointObjects[1].transform;
		Transform p1_spawn = (spawnPointObjects[0].GetComponent<SpawnPoint>().player == SpawnPoint.PlayerIndex.Two) ? spawnPointObjects[0].transform : spawnPointObjects[1].transform;
		
		//Player 0 always has a green box-model
		RagDolls[0] = ((Transform)Instantiate(RagdollPrefabs[Players[0]], p0_spawn.position + Vector3.up*2, Quaternion.Euler(0,180,0))).GetComponentInChildren<RagdollController>();
		
		//Player 1 always has a red box-model
		RagDolls[1] = ((Transform)Instantiate(RagdollPrefabs[Players[1]], p1_spawn.position + Vector3.up*2, Quaternion.Euler(0,180,0))).GetComponentInChildren<RagdollController>();
		
		// The camera starts midway between the spawns, one unit up and two units back; Update then
		// eases it toward its fixed overview pose.
		Vector3 mainCameraPos = (p0_spawn.position + p1_spawn.position)*.5f;
		mainCameraPos += Vector3.up;
		mainCameraPos -= 2f*Vector3.forward;
		
		mainCamera.transform.position = mainCameraPos;
		
		Destroy(spawnPointObjects[0].gameObject);
		Destroy(spawnPointObjects[1].gameObject);
		
		spawnPointObjects[0] = null;
		spawnPointObjects[1] = null;
		

		
		
		RagDolls[0].playerID = 0;
		RagDolls[0].BoxModelColor = Color.green;
		// At most one ragdoll gets AI: if both flags are set, player 0's wins.
		AIPlayer aiRagdoll = null;
		if (EnableAI[0])
		{
			aiRagdoll = RagDolls[0].GetComponent<AIPlayer>();
			aiRagdoll.AIEnabled = true;
		}
		else if (EnableAI[1])
		{
			aiRagdoll = RagDolls[1].GetComponent<AIPlayer>();
			aiRagdoll.AIEnabled = true;
		}

		RagDolls[1].playerID = 1;
		RagDolls[1].BoxModelColor = Color.red;

		
		
		if (null != aiRagdoll)
		{
				// AIDifficulty 0 gives speed 0.1 and length 0.15, 50 gives 0.05 and 0.2, and 100
				// gives 0 and 0.25.
				aiRagdoll.controllerSpeed = Mathf.Lerp(.1f, 0, AIDifficulty/100f);
				aiRagdoll.controllerLength = Mathf.Lerp(.15f, .25f, AIDifficulty/100f);
		}
		
		// A mirror match gives player 1 the second material.
		if (RagDolls[0].CharacterName == RagDolls[1].CharacterName)
		{
				RagDolls[1].MaterialIndex = 1;
		}
		
		announcerScreen = GetComponentInChildren<AnnouncerController>();
		winner = null;
		startFreezeTime = SecsBeforeStart;

		joyPads = new OnscreenJoypadController[2];
		
		// Each human-controlled ragdoll gets an onscreen joypad: player 0 under the right anchor,
		// player 1 under the left. Both ragdolls must carry an AIPlayer component for these
		// checks.
		if (!RagDolls[0].GetComponent<AIPlayer>().AIEnabled)
		{
				Transform tempTransform = (Transform)Instantiate(JoypadPrefab, Vector3.zero, Quaternion.identity);
				tempTransform.parent = GameObject.Find("JOYPAD_ANCHOR_RIGHT").transform;
				tempTransform.localPosition = Vector3.zero;
				tempTransform.GetComponent<OnscreenJoypadController>().TargetRagdoll = RagDolls[0];
				joyPads[0] = tempTransform.GetComponent<OnscreenJoypadController>();
		}
		if (!RagDolls[1].GetComponent<AIPlayer>().AIEnabled)
		{
				Transform tempTransform = (Transform)Instantiate(JoypadPrefab, Vector3.zero, Quaternion.identity);
				tempTransform.parent = GameObject.Find("JOYPAD_ANCHOR_LEFT").transform;
				tempTransform.localPosition = Vector3.zero;
				tempTransform.GetComponent<OnscreenJoypadController>().TargetRagdoll = RagDolls[1];
				joyPads[1] = tempTransform.GetComponent<OnscreenJoypadController>();
		}

		healthViewControllers = GetComponentsInChildren<HealthViewController>();
		foreach (HealthViewController hvc in healthViewControllers)
		{
				characterMaxHP = RagDolls[hvc.PlayerIndex].Health;
		}

		State = GameState.Starting;

				// Recording is allowed only after both ragdolls exist, so the recorder's one-time
				// rigidbody scan includes them.
				CamCorder.AllowStart = true;
		}	

		// Update is called once per frame
		void  Update ()
		{
				// The round is held until no object tagged LoadingScreen remains; StartGame then
				// runs on that frame.
				if (State == GameState.WaitingPermission)
				{
					if (null == GameObject.FindGameObjectWithTag("LoadingScreen"))
					{
						StartGame();
					}
					return;
				}
				else if (State == GameState.Starting) 
				{
						// With SecsBeforeStart 3 and FightScreenDuration 1, ROUND n shows for
						// three seconds and FIGHT! shows until the counter passes -1. The ragdolls
						// are then released. The voice line plays once per level load.
						if (startFreezeTime > 0) 
						{
							if (!vocalAnnouncerPlayed_start)
							{
								vocalAnnouncerPlayed_start = true;
								VocalAnnouncer.StartRound(CurrentRound, overtime);
							}
							startFreezeTime -= Time.deltaTime;
							if (!overtime) {
									announcerScreen.Show ("ROUND " + (CurrentRound + 1).ToString ());
							} else {
									announcerScreen.Show ("OVERTIME " + (CurrentRound + 1).ToString ());

							}
						} 
						else if (startFreezeTime > -FightScreenDuration) 
						{
								startFreezeTime -= Time.deltaTime;
								announcerScreen.Show ("FIGHT!");

						} 
						else if (null == winner) 
						{
								announcerScreen.Show (string.Empty);

								State = GameState.Fight;

								RagDolls [0].GameStarted = true;
								RagDolls [1].GameStarted = true;

						}
				} 
				else if (State == GameState.Fight) 
				{
						// Only the clock changes during the fight; round end is detected further
						// down, in the branch that runs while no winner exists.
						TimeLeft -= Time.deltaTime;
					
						if (TimeLeft <= 0)
						{
								TimeLeft = 0;
						}
				}

				Quaternion rotation;

				Vector3 targetPosition = new Vector3 (0f, 10.0f, -30);

		rotation = Quaternion.identity;

				// Every frame, in every state, the camera eases 2.9% toward a fixed overview pose.
				// Once a winner exists, a second, smaller pull toward the winner's head is applied
				// after it.
				mainCamera.transform.position = Vector3.Lerp (mainCamera.transform.position, targetPosition, .029f);
				mainCamera.transform.rotation = Quaternion.Slerp (mainCamera.transform.rotation, rotation, .029f);

				if (null != winner) 
				{
						Quaternion targetRotation = Quaternion.LookRotation (winner.head.transform.position - mainCamera.transform.position);
						mainCamera.transform.rotation = Quaternion.Slerp (mainCamera.transform.rotation, targetRotation, .0125f);
						mainCamera.transform.position = Vector3.Lerp (mainCamera.transform.position, winner.head.transform.position - Vector3.forward * 15, .0125f);

						startFreezeTime += Time.deltaTime;
						if (winner.Health > 0f) 
						{
								winner.CanGetHurt = false;
								if (!victory) 
								{
										// A win is a domination when the winner's rounded current
										// health still equals the bar's maximum; with a maximum of
										// 100, a current value of 99.6 counts because (int)(99.6 +
										// 0.5) is 100.
										bool dictated = ((int)healthViewControllers[winner.playerID].healthBar.maxValue == (int)(healthViewControllers[winner.playerID].healthBar.currentValue+.5f));

										announcerScreen.Show (winner.CharacterName.ToUpper () + (dictated ? " DICTATES!" : " WINS!"));
								} 
								else 
								{
										announcerScreen.Show (winner.CharacterName.ToUpper () + " IS VICTORIOUS!");
								}

								// The winner is switched to AI control while the result is shown.
								winner.GetComponent<AIPlayer>().AIEnabled = true;


						} 
						else 
						{
								// The winner was also at zero health, so nobody was credited.
								announcerScreen.Show ("TIE!");
						}

				} 
				else 
				{
						// When time runs out, the fighter with less health is set to zero health
						// and the other can no longer be hurt. Equal health zeroes both; the loop
						// below then picks the result.
						if (TimeLeft <= 0) 
						{
								if (RagDolls[0].Health == RagDolls[1].Health) 
								{
										RagDolls[0].Health = 0;  //Both die
										RagDolls[1].Health = 0;
								} 
								else 
								{
										if (RagDolls[0].Health < RagDolls[1].Health) 
										{
												RagDolls[0].Health = 0;
												RagDolls[1].CanGetHurt = false;
										} 
										else if (RagDolls[1].Health < RagDolls[0].Health) 
										{
												RagDolls[1].Health = 0;
												RagDolls[0].CanGetHurt = false;
										}
								}
						}
			
						// Both ragdolls are checked in the same frame. If both are down, the
						// second check overwrites the winner with ragdoll 0, whose zero health
						// skips scoring here and shows TIE above.
						for (int i=0; i<RagDolls.Length; ++i) 
						{
								if (RagDolls[i].Health <= 0) 
								{
										RagDolls[i].CanGetHurt = false;
									

										for (int j=0; j<2; ++j)  
										{
												if (null != joyPads[j]) 
												{
														Destroy(joyPads[j].gameObject);

														joyPads[j] = null;
												}
										}

										winner = (i == 0) ? RagDolls[1] : RagDolls[0];
										State = GameState.RoundEnd;
										startFreezeTime = 0;
				
										if (winner.Health > 0f)
										{
											winner.CanGetHurt = false;
											Scores[winner.playerID]++;
											
											bool dictated = ((int)healthViewControllers[winner.playerID].healthBar.maxValue == (int)(healthViewControllers[winner.playerID].healthBar.currentValue+.5f));
											if (dictated)
											{
												Knockouts[winner.playerID]++;
											}
											
											if (roundTime > 70f)
											{
												FastFinishes[winner.playerID]++;	
											}
											// Reaching RoundCount wins the match: the result is
											// tracked once, the names are passed as winner then
											// loser, and victory makes ContinueGame load match
											// setup.
											if (Scores[winner.playerID] >= RoundCount) 
											{	
												victory = true;
												
												MatchResult.TrackMatchResult(Players, EnableAI, Scores, AIDifficulty, ArenaID);
													
													
												GameOverController.SetVictoryNames ((i == 0) ? RagDolls[1].CharacterName : RagDolls[0].CharacterName,
																					(i == 0) ? RagDolls[0].CharacterName : RagDolls[1].CharacterName);
											}
									
											
											
										}
								}
					
						}

			
				}


			
				// Each health view is updated through the ragdoll's playerID.
				for (int i=0; i<healthViewControllers.Length; ++i) 
				{
						// The loop runs once per health view while RagDolls holds two entries.
						// Each view is chosen by the ragdoll's playerID rather than by the loop
						// index.
						healthViewControllers[RagDolls[i].playerID].SetText(RagDolls[i].CharacterName, RagDolls[i].Health, characterMaxHP);
				}
		}
		
		
		/// <summary>
		/// After a round it increments CurrentRound and reloads the arena, keeping the static
		/// scores. After a match win it loads matchSetup; clearing the totals is left to
		/// ResetMatch.
		/// </summary>
		public static void ContinueGame()
		{
				if (!instance.victory)
				{
						CurrentRound++;
						Application.LoadLevel(Arena);
				}
				else
				{
						Application.LoadLevel("matchSetup");
				}
		}
}
