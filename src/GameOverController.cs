/*
 * Runs the results panel shown after a round or match. Show fills the captions once through
 * setCaption and chooses the continue button's caption and command. Update then counts the results
 * in four timed stages and afterwards pays out XP one point at a time, each point with a flying
 * star. The stage flags in countedStuff, totalXPGained and xpAddTimer are shared by the timed
 * Update path and addRestOfTheXP, which settles every remaining stage and all leftover XP at once
 * when the player leaves. Show goes through the static instance, so Start must have run before it
 * is called.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;

public class GameOverController : MonoBehaviour {

	/// <summary>
	/// Set in Start. The static Show and SetVictoryNames reach the panel only through this field,
	/// so they throw if they are called before Start.
	/// </summary>
	static GameOverController instance;

    UIGroup uiGroup;

    public ButtonController fbButton;
    public ButtonController twitterButton;

	public ButtonController continueButton;
	public ButtonController rematchButton;
	public ProgressBarController xpGainedBar;
	public ProgressBarController playerRankProgressBar;
	public tk2dTextMesh mainCaption;
	public tk2dTextMesh winPointsCaption;
	public tk2dTextMesh coinsCaption;
	public tk2dTextMesh xpGainedCaption;
	public Transform xpStarPrefab;
	public Transform xpStarTarget;
	public Transform tournamentPopupPrefab;

	/// <summary>
	/// Public, but setCaption overwrites it from GameController.Scores for the counted player.
	/// </summary>
	public int roundsWon;
	int roundsWonCounted;

	public int knockOuts;
	int knockoutsCounted;

	public int superFast;
	int superFastCounted;

	/// <summary>
	/// Set by setCaption so the results are built only once. It also gates all counting and payout
	/// in Update.
	/// </summary>
	bool xpAdded;

	float xpAddTimer;

	bool levelUpHappened;

	/// <summary>
	/// True only when an AI slot is present. Otherwise the panel shows a plain score line and no XP
	/// reaches PlayerData.
	/// </summary>
	bool allowXP;

	int totalXPGained;

	/// <summary>
	/// One flag per result stage, in order: rounds won, knockouts, superfast finishes, tournament
	/// bonus. The XP payout starts only when all four are set.
	/// </summary>
	bool[] countedStuff;

	/// <summary>
	/// Forces the panel hidden on the first Update after Start, and stays false from then on.
	/// </summary>
	bool hide;

    string winnerName=string.Empty;
    string loserName=string.Empty;

    /// <summary>
    /// Wall-clock time of the previous Update. The difference drives xpAddTimer, so the pacing does
    /// not depend on Time.timeScale.
    /// </summary>
    DateTime lastUpdateTime;
	/// <summary>
	/// The panel starts hidden, with the share buttons disabled and inactive, the rank bar's
	/// grandparent object inactive, and four unset stage flags.
	/// </summary>
	void Start ()
	{
        fbButton.State = ButtonController.ButtonState.Disabled;
        twitterButton.State = ButtonController.ButtonState.Disabled;
        fbButton.gameObject.SetActiveRecursively(false);
        twitterButton.gameObject.SetActiveRecursively(false);

		instance = this;
		uiGroup = GetComponent<UIGroup>();
		uiGroup.SetVisibility(false);
		hide = true;
		xpAdded = false;

		winPointsCaption.text = string.Empty;
		winPointsCaption.Commit();
		winPointsCaption.gameObject.active = false;

        playerRankProgressBar.transform.parent.parent.gameObject.SetActiveRecursively(false);
        coinsCaption.gameObject.active = false;

		superFastCounted = 0;
		knockoutsCounted = 0;

		countedStuff = new bool[4];

        fbButton.Caption = string.Empty;
        twitterButton.Caption = string.Empty;
	}

	// Update is called once per frame
	void Update ()
	{
        TimeSpan timeElapsed = DateTime.Now - lastUpdateTime;
        
		if(hide){uiGroup.SetVisibility(false);}

		hide = false;

		if(xpAdded)
		{
			// Each bar closes a quarter of its remaining gap per frame. xpGainedBar follows the
			// unpaid total, so it fills while stages are counted and drains as points are paid.
			xpGainedBar.currentValue = Mathf.Lerp(xpGainedBar.currentValue , totalXPGained , 0.25f);
            playerRankProgressBar.currentValue = Mathf.Lerp(playerRankProgressBar.currentValue , PlayerData.CurrentProgress , 0.25f);

			xpAddTimer += (float)timeElapsed.TotalSeconds;

			
			// Payout phase. The timer is not reset here, so once 0.6 s have passed after the last
			// stage, one point is paid on every frame until the total reaches 0.
			if(countedStuff[0] && countedStuff[1] && countedStuff[2] && countedStuff[3])
			{
				if(xpAddTimer>= 0.6f)
				{
					if(totalXPGained > 0)
					{
						if(allowXP)
						{
							// A level-up is only latched here. It is shown after the payout has
							// emptied the total and the same timer has reached 2 s.
							if(PlayerData.AddXP(1) && !levelUpHappened)
							{
								levelUpHappened = true;
							}
							Transform scoreStar = (Transform)Instantiate(instance.xpStarPrefab , instance.xpGainedBar.transform.position + new Vector3(UnityEngine.Random.Range(-96 , 96) , UnityEngine.Random.Range(-96 , 96) , 0) , Quaternion.identity);
							scoreStar.GetComponent<MoveTo>().target = instance.xpStarTarget;
						}

						// Decremented even when allowXP is false, so the hidden tally still drains
						// to 0 without paying anything.
						totalXPGained--;

					}
					else if( xpAddTimer >= 2)
					{
						if(levelUpHappened)
						{
							levelUpHappened = false;
							PlayerData.ShowLevelUp();
						}
					}
				}
			}
			else if(xpAddTimer>= 0.4f)
			{
				if(!countedStuff[0])
				{
					countedStuff[0] = true;

					roundsWonCounted = roundsWon;
					totalXPGained += roundsWon;

					if(allowXP){
						winPointsCaption.text = roundsWonCounted + " ROUNDS WON";
						winPointsCaption.Commit();
					}
					else
					{
						// Without XP, shows the score line with slot 1 first. For example, a slot
						// 1 character "A" with 2 and a slot 0 character "B" with 1 gives "A 2 - 1
						// B".
						winPointsCaption.text = GameController.RagDolls[1].CharacterName + " " + GameController.Scores[1] + " - " + GameController.Scores[0] + " " + GameController.RagDolls[0].CharacterName;
						winPointsCaption.Commit();
					}

					xpAddTimer = 0;
				}
				else if(!countedStuff[1])
				{
					countedStuff[1] = true;

					totalXPGained += this.knockOuts;
					knockoutsCounted = knockOuts;

					winPointsCaption.text += "\n+" + knockoutsCounted + "x KNOCKOUTS";
					winPointsCaption.Commit();

					xpAddTimer = 0;
				}
				else if(!countedStuff[2])
				{
					countedStuff[2] = true;

					this.superFastCounted = this.superFast;
					totalXPGained += superFast;

					winPointsCaption.text += "\n+" + superFastCounted + "x SUPERFAST FINISH";
					winPointsCaption.Commit();

					xpAddTimer = 0;
				}
				else if(!countedStuff[3])
				{
					Debug.Log("counting tournament bonus..");
					countedStuff[3] = true;

					// XP is added only when the tournament is both active and successful. A
					// failure adds a line but no XP, and in any other case this stage adds
					// nothing.
					if(TournamentButton.TournamentSuccesful && TournamentButton.TournamentActive)
					{
						totalXPGained += TournamentButton.XPReward;
						winPointsCaption.text += "\n+" + TournamentButton.XPReward + " FOR THE TOURNAMENT";
						winPointsCaption.Commit();
					}
					else if(TournamentButton.TournamentFailed)
					{
						winPointsCaption.text += "\nTOURNAMENT FAILED!";
						winPointsCaption.Commit();
					}

					xpAddTimer = 0;
				}

			}

			// With XP disabled the counter stays blank, because setCaption has deactivated it in
			// that case.
			if(allowXP){
				xpGainedCaption.text = totalXPGained.ToString();
			}
			else{
				xpGainedCaption.text = string.Empty;
			}
			xpGainedCaption.Commit();
		}



        // Space acts like the continue button: once the match is over it retries a failed
        // tournament or rematches, and otherwise goes to the next round.
        if(uiGroup.IsVisible && Input.GetKeyDown(KeyCode.Space))
        {
            if (GameController.MatchHasEnded)
            {
                if (TournamentButton.TournamentActive && TournamentButton.TournamentFailed) retryTournament(); else reMatch();
            }
            else
            {
                continueGame();
            }
        }

        // Recorded last, so the next frame's elapsed time covers exactly one frame.
        lastUpdateTime = DateTime.Now;
	}

	/// <summary>
	/// Safe to call more than once: setCaption does its work only the first time, while the button
	/// caption and command are recomputed on each call.
	/// </summary>
	public static void Show()
	{
		instance.setCaption();
		
		if(!instance.uiGroup.IsVisible)
		{
			instance.uiGroup.SetVisibility(true);
		}
		
		if(GameController.MatchHasEnded)
		{
			// In an active tournament that has not failed, the caption reads CONTINUE but the
			// command stays reMatch, which advances the tournament phase instead of reloading the
			// arena.
			instance.continueButton.Command = "reMatch";

			if(TournamentButton.TournamentActive)
			{
				if(TournamentButton.TournamentFailed)
				{
					instance.continueButton.Caption = "RETRY";
					instance.continueButton.Command = "retryTournament";
				}
				else{
					instance.continueButton.Caption = "CONTINUE";
				}
			}
			else{
				instance.continueButton.Caption = "REMATCH";
			}
		}
		else
		{
			instance.continueButton.Caption = "CONTINUE";
			instance.continueButton.Command = "continueGame";
		}
	}
	/// <summary>
	/// Builds the results once per panel and decides whose results are counted.
	/// </summary>
	void setCaption()
	{
		if(!xpAdded)
		{
			xpAdded = true;
			bool aiPresent = false;
			string aiName = string.Empty;
			int playerID = 0;
			// Finds the first AI-controlled slot and takes the other index as playerID, with
			// aiName read from that other slot. For example, AI in slot 0 gives playerID 1 and the
			// name of RagDolls[1].
			for(int i=0;i<2;i++)
			{
				if(GameController.EnableAI[i])
				{
					aiPresent = true;
					aiName = GameController.RagDolls[(i==0)?1:0].CharacterName;
					playerID = (i == 0)?1:0;
					break;
				}
			}

			if(aiPresent)
			{
				allowXP = true;
				// If the winner's slot is AI-controlled, the caption says aiName has been
				// defeated. Otherwise it says aiName is victorious and records a match win.
				if(GameController.EnableAI[GameController.Winner.playerID])
				{
					mainCaption.text = aiName + " has been defeated!";
				}
				else
				{
					mainCaption.text = aiName + " is victorious!";
					PlayerStats.AddMatchWin();
				}
			}
			else
			{
				mainCaption.text = GameController.Winner.CharacterName + " is victorious!";
				playerID = GameController.Winner.playerID;
			}

			mainCaption.Commit();
			winPointsCaption.gameObject.active = true;

			// The rounds, knockouts and fast finishes all come from the chosen playerID: the
			// non-AI slot when an AI is present, otherwise the winner.
			roundsWon = GameController.Scores[playerID];
			roundsWonCounted = 0;
			winPointsCaption.text = string.Empty;
			    winPointsCaption.Commit();
		
			xpGainedCaption.text = "0";
			xpGainedCaption.Commit();
			knockOuts = GameController.Knockouts[playerID];
			superFast = GameController.FastFinishes[playerID];


			if(aiPresent)
			{
                instance.playerRankProgressBar.transform.parent.parent.gameObject.SetActiveRecursively(true);
                // The bar maximum is three points per round, for example 15 for 5 rounds.
                xpGainedBar.maxValue = GameController.RoundCount * 3;
				xpGainedBar.currentValue = 0;
			}
			else
			{
				xpGainedCaption.gameObject.SetActiveRecursively(false);
				xpGainedBar.gameObject.SetActiveRecursively(false);
				    
			}

			// The tournament popup is parented to this panel and placed slightly in front of it.
			if(TournamentButton.TournamentSuccesful || TournamentButton.TournamentFailed)
			{
				Transform popup = (Transform)Instantiate(tournamentPopupPrefab);
				popup.parent = transform;
				popup.localPosition = new Vector3(0, 0, -3f);
				popup.GetComponent<TournamentEndScreen>().isTournamentSuccesful = TournamentButton.TournamentSuccesful;
			}

			// Starting above the 0.4 s threshold makes the first stage count immediately.
			xpAddTimer = 1;
		}
	}

	/// <summary>
	/// Completes any uncounted stages with the same captions and XP as Update. It then pays the
	/// whole remaining total in one AddXP call with one star per point, and zeroes the total so the
	/// timed payout has nothing left to pay.
	/// </summary>
	void addRestOfTheXP()
	{
		if(!countedStuff[0])
		{
			countedStuff[0] = true;

			roundsWonCounted = roundsWon;
			totalXPGained += roundsWon;
			
			if(allowXP){
				winPointsCaption.text = roundsWonCounted + " ROUNDS WON";
				winPointsCaption.Commit();
				
			}
			else
			{
				winPointsCaption.text = GameController.RagDolls[1].CharacterName + " " + GameController.Scores[1] + " - " + GameController.Scores[0] + " " + GameController.RagDolls[0].CharacterName;
				winPointsCaption.Commit();
			}
		}
		if(!countedStuff[1])
		{
			countedStuff[1] = true;
			
			totalXPGained += this.knockOuts;
			knockoutsCounted = knockOuts;
			winPointsCaption.text += "\n+" + knockoutsCounted + "x KNOCKOUTS";
			winPointsCaption.Commit();
		}
		if(!countedStuff[2])
		{
			countedStuff[2] = true;
			
			this.superFastCounted = this.superFast;
			totalXPGained += superFast;
			
			winPointsCaption.text += "\n+" + superFastCounted + "x SUPERFAST FINISH";
			winPointsCaption.Commit();
			
		}
		
		if(!countedStuff[3])
		{
			countedStuff[3] = true;
			
			if(TournamentButton.TournamentSuccesful && TournamentButton.TournamentActive)
			{
				totalXPGained += TournamentButton.XPReward;
				winPointsCaption.text += "\n+" + TournamentButton.XPReward + " FOR THE TOURNAMENT";
				winPointsCaption.Commit();
			}
			else if(TournamentButton.TournamentFailed)
			{
				winPointsCaption.text += "\nTOURNAMENT FAILED!";
				
				winPointsCaption.Commit();
			}
			
			
		}

		// Like the timed payout, XP and its stars go only where allowXP is set.
		bool levelUp = allowXP && PlayerData.AddXP(totalXPGained);
		if(levelUp){
			levelUpHappened = true;
		}
		for(int i=0;allowXP && i<totalXPGained;i++)
		{
			Transform scoreStar = (Transform)Instantiate(instance.xpStarPrefab , instance.xpGainedBar.transform.position + new Vector3(UnityEngine.Random.Range(-96 , 96) , UnityEngine.Random.Range(-96 , 96) , 0) , Quaternion.identity);
			scoreStar.GetComponent<MoveTo>().target = instance.xpStarTarget;
		}
		// Zeroed even when allowXP is false, so later exits skip this method.
		totalXPGained = 0;
	}

	/// <summary>
	/// Leftover XP is settled before the next round starts, and Time.timeScale is restored to 1
	/// afterwards.
	/// </summary>
	void continueGame()
	{
		if(totalXPGained> 0)
		{
			addRestOfTheXP();
		}
		GameController.ContinueGame();
		Time.timeScale = 1;
	}

	/// <summary>
	/// Outside a tournament, reloads the same arena through the loading screen and resets the match
	/// state. Inside one, it advances the phase, and if that returns false with the tournament
	/// over, it leaves for the tournament menu.
	/// </summary>
	void reMatch()
	{
		if(totalXPGained>0)
		{
			addRestOfTheXP();
		}
		
		RatingManager.DoEvent();

		if(TournamentButton.TournamentActive)
        {
	        if(!TournamentButton.UpdateTournamentPhase())
			{
				if(TournamentButton.TournamentHasEnded)
				{
					exitToTournamentMenu();
				}
			}
		}
		else
		{
            LoadingScreen.SceneToBeLoaded = GameController.Arena;
	        Application.LoadLevel("loadingScreen");
			GameController.ResetMatch();
			PlayerStats.AddPlayedMatch();
		}
	}

	void exitToMenu()
	{
		if(totalXPGained>0)
		{
			addRestOfTheXP();
		}
		RatingManager.DoEvent();
		Application.LoadLevel("mainMenu");
	}

	/// <summary>
	/// With XP still pending, this call only settles the XP and stays on the panel. The tournament
	/// is closed and its menu loaded only on a call with nothing pending.
	/// </summary>
	void exitToTournamentMenu()
	{
		if(totalXPGained>0)
		{
			addRestOfTheXP();
		}
		else{
			TournamentButton.TournamentActive = false;
			Application.LoadLevel("tournamentMenu");
		}
	}

    void retryTournament()
    {
        TournamentButton.RetryTournament();
    }

    /// <summary>
    /// Posts only after the match has ended. The second argument passed is always an empty string.
    /// </summary>
    void tweet()
    {
        if (GameController.MatchHasEnded)
        {
            string tournamentName = string.Empty;
            if (TournamentButton.TournamentSuccesful)
            {
                TwitterManager.Tweet("I just won the " + TournamentButton.TournamentName + " in #RivalRumble @GalreRia", tournamentName);
            }
            else
            {
                TwitterManager.Tweet(winnerName + " dictated " + loserName + " in #RivalRumble @GalreRia", tournamentName);
            }
        }
    }
    /// <summary>
    /// Stores the names that tweet and facebook use for a non-tournament result. Until this is
    /// called, both names are empty.
    /// </summary>
    public static void SetVictoryNames(string winner,string loser)
    {
        instance.winnerName = winner;
        instance.loserName = loser;
    }

    void facebook()
    {
        if (GameController.MatchHasEnded)
        {
            if (TournamentButton.TournamentSuccesful)
            {
                FacebookManager.Post("I just won the " + TournamentButton.TournamentName + " in Rival Rumble!");
            }
            else
            {
                FacebookManager.Post(winnerName + " dictated " + loserName + " in Rival Rumble!");
            }
        }
    }
}
