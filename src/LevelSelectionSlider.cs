/*
 * Shows the child tk2d sprites as a carousel of level shots. currentID steps with horizontal
 * swipes near the slider or with changeID, and the matching entry of levelViewNames is written to
 * the text mesh. Only one step is taken per gesture, because allowSweep returns only once no touch
 * is down.
 */
using UnityEngine;

public class LevelSelectionSlider : MonoBehaviour {

	public string[] levelNames;

	public string[] levelViewNames;
	public tk2dTextMesh levelName;
	public int levelCount;
	public int currentID;
	public tk2dSprite[] levelShots;
	public float sweepThreshhold;
	private bool allowSweep = false;

	// Use this for initialization
	void Start () {			
		this.levelShots = this.GetComponentsInChildren<tk2dSprite>();		
		for(int i = 0; i < this.levelShots.Length; i++) {
			// Child order decides which sprite each shot shows: the i-th child gets sprite id i,
			// here and again every frame in Update.
			this.levelShots[i].spriteId = i;
		}

	}
	
	// Update is called once per frame
	void Update () {
		if(TouchManager.GetState().Count==0)
			this.allowSweep = true;
		
		if(allowSweep) {
			foreach(TouchLocation touch in TouchManager.GetState()) {
				float toucht = Mathf.Abs((touch.WPosition.x-this.transform.position.x) / Screen.width)*100f;
				float touchver = Mathf.Abs((touch.WPosition.y-this.transform.position.y) / Screen.height)*100f;
				// Only touches within 50% of screen width and 20% of screen height of the slider's
				// position are considered.
				if(toucht<50&&touchver < 20) {
					float t = (touch.Delta.x/Screen.width);

					if(Mathf.Abs(t)*100f>this.sweepThreshhold) {
						currentID+=(int)Mathf.Sign(touch.Delta.x);
						// Wraps around: stepping left from 0 selects the last shot.
						currentID = currentID<0? this.levelShots.Length-1:currentID>=this.levelShots.Length? 0 : currentID;
									
						this.allowSweep = false;
					}
				}
			}
		}
		float separation = Mathf.PI*2f/levelShots.Length;
		for(int i = 0; i < levelShots.Length; i++) {
			levelShots[i].transform.localPosition = 
				Vector3.Lerp(levelShots[i].transform.localPosition,
				             new Vector3(Mathf.Cos(separation*(i-currentID)+Mathf.PI*0.5f)*228,0,
				             Mathf.Sin(separation*(i-currentID)+Mathf.PI*0.5f)*-2),
			0.125f);

			this.levelShots[i].spriteId = i;
			this.levelShots[i].transform.localScale = 
				Vector3.Slerp(this.levelShots[i].transform.localScale,
				              Vector3.one * (i==currentID ? 2 : 1.2f),0.125f);

			this.levelShots[i].color = Color.Lerp(this.levelShots[i].color,
				i==currentID ? Color.white : Color.gray, 0.125f);
		}
		// levelViewNames needs an entry for every shot index that currentID can reach.
		levelName.text = "LEVEL\n" + this.levelViewNames[currentID];
		levelName.Commit();
		
	}
	
	/// <summary>
	/// The object parameter allows SendMessage with a string such as "1", which Convert.ToInt32
	/// turns into a step.
	/// </summary>
	public void changeID(object d) {
		int dir = System.Convert.ToInt32(d);	
		currentID+=dir;     
		currentID = currentID<0? this.levelShots.Length-1:currentID>=this.levelShots.Length? 0 : currentID;
	}
	
}
