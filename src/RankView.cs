/*
 * Shows the player's rank name, 1-based rank number, percentage and progress bar, refreshed every
 * frame from PlayerData.
 */
using UnityEngine;

public class RankView : MonoBehaviour {

	public ProgressBarController progressBar;
	public tk2dTextMesh rankNameText;
	public tk2dTextMesh rankNumberText;
	public tk2dTextMesh percentageText;

	public bool isSmooth = true;
	
	void Start () {
	}
	
	void Update () {
		// Each frame closes an eighth of the gap, so a bar at 0.2 heading for 0.6 moves to 0.25.
		if (isSmooth)
			progressBar.currentValue = Mathf.Lerp(progressBar.currentValue, 
												  PlayerData.CurrentProgress, 
												  .125f);
		else
			progressBar.currentValue = PlayerData.CurrentProgress;
	
		rankNameText.text = PlayerData.RankName;
		percentageText.text = PlayerData.CurrentProgressPercent + "%";
		rankNumberText.text = (PlayerData.Rank + 1).ToString();

		rankNameText.Commit();
		percentageText.Commit();
		rankNumberText.Commit();
	}
}
