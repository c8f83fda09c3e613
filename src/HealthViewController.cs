/*
 * Shows one player's name, an eased health bar and a row of round-win gems. SetText turns raw HP
 * into a 0 to 100 target. Update steps the displayed value toward that target, eases the bar
 * toward the displayed value, and colours one gem per round won.
 */
using UnityEngine;

public class HealthViewController : MonoBehaviour {


	public int PlayerIndex;

    public tk2dTextMesh nameText;
    public Transform scoreCountergemPrefab;
    tk2dSprite[] gemSprites;

	int hpValue;
	int targetHpValue;

    public ProgressBarController healthBar;


	// Use this for initialization
	void Start ()
	{
		targetHpValue = 100;
		hpValue = 100;
		healthBar.maxValue = 100;

		// One gem is created per round, so GameController.RoundCount must be set before this Start
		// runs.
		gemSprites = new tk2dSprite[GameController.RoundCount];
		Debug.Log("Round count is " + gemSprites.Length);

		for(int i=0;i<GameController.RoundCount;i++)
		{
            Transform gem = (Transform)Instantiate(scoreCountergemPrefab);
            gem.parent = transform;
            // Gems run rightwards for player 0 and leftwards for the other, 24 units apart, with
            // each sprite mirrored to match.
            gem.localPosition = new Vector3(i * 24 * (PlayerIndex == 0 ? 1 : -1), -39, 0);
            gem.GetComponent<tk2dSprite>().scale = new Vector3(0.65f * (PlayerIndex == 0?1:-1),0.65f , 0.65f);
            gemSprites[i] = gem.GetComponent<tk2dSprite>();
            Debug.Log("Gem created");
        }
	}
	
	// Update is called once per frame
	void Update ()
	{
		healthBar.currentValue = Mathf.Lerp(healthBar.currentValue , hpValue , 0.25f); 
		// Rounds toward the target, so the shown value reaches it from either side.
		float nextHpValue = Mathf.Lerp(hpValue , targetHpValue , 0.1f);
		hpValue = hpValue < targetHpValue ? Mathf.CeilToInt(nextHpValue) : (int)nextHpValue;

		for(int i=0;i<gemSprites.Length;i++)
		{
			if(GameController.Scores[PlayerIndex] > i)
			{
                gemSprites[i].color = GameController.RagDolls[PlayerIndex].BoxModelColor;
            }
            else
			{
                gemSprites[i].color = Color.white;
			}

		}


	}

	public void SetText(string charname , float HP , float maxHP)
	{
        
		HP = Mathf.Clamp(HP , 0 , maxHP);
		
		float hpPercent = (HP / maxHP)*100;
		targetHpValue = (int)hpPercent;
		// Any nonzero health below 1% shows as 1, so a living player never reads 0. For example,
		// 0.5 HP out of 100 gives 0.5%, which shows as 1.
		if(hpPercent>0f && hpPercent < 1){targetHpValue = 1;}
		nameText.text = charname;
		nameText.Commit();

	}
}
