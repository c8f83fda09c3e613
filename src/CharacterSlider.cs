/*
 * Lays the child CharacterSliderNode objects out on a ring and turns it one step per vertical
 * swipe or changeIndex call. Each frame, every node eases toward a ring position measured from
 * currentID. The selected node is shown at full size, and its two wrap-around neighbours are
 * flagged as next. For playerIndex 1 the X scale is negated, which mirrors the sprites.
 */
using UnityEngine;

public class CharacterSlider : MonoBehaviour {

	public int playerIndex;
	public string[] characterNames = new string[6]{
		"Adolf","Kim","Abraham","Mahatma","Winston","Josif"
	};
	
	private CharacterSliderNode[] nodes;
	public int currentID;
	public float touchThreshhold;
	public float sweepThreshhold;
	private bool allowSweep = false;
	
	// Use this for initialization
	void Start () {
		
		this.nodes = this.GetComponentsInChildren<CharacterSliderNode>();
		// This is the angle between neighbouring nodes; with 6 nodes it is π/3.
		float separation = Mathf.PI*2f/this.nodes.Length;
		
		for(int i = 0; i < nodes.Length; i++) {
			nodes[i].characterID = i;
			nodes[i].transform.localPosition = new Vector3(0,
			                                              Mathf.Cos(separation*i) * 200f,
			                                              Mathf.Sin(separation*i) * 200f);
			float sc = i == this.currentID ?  1.4f : 1f;
			nodes[i].sprite.scale = new Vector3(sc*(this.playerIndex==1 ? -1 : 1), sc,1);
			
		}
		// Replaces the currentID used for the initial layout above with the player's stored choice
		// from GameController.
		currentID = GameController.Players[this.playerIndex];
	}
	
	// Update is called once per frame
	void Update () {				

		if(this.allowSweep) {
			foreach(TouchLocation touch in TouchManager.GetState()) {
				// Horizontal distance from the slider as a percentage of screen width. Only
				// touches inside touchThreshhold count, and their vertical delta, as a percentage
				// of screen height, must exceed sweepThreshhold.
				float toucht = Mathf.Abs((touch.WPosition.x-this.transform.position.x) / Screen.width)*100f;			
				if(toucht<this.touchThreshhold) {
					float t = Mathf.Abs(touch.Delta.y/Screen.height)*100f;
					if(t>this.sweepThreshhold) {
						int dir = (int)Mathf.Sign(touch.Delta.y);
						this.changeIndex(dir);
						// Further steps are blocked until every touch is lifted, which re-enables
						// sweeping below.
						this.allowSweep = false;
					}
				}
			}
		} else if(TouchManager.GetState().Count==0)
			this.allowSweep=true;
			
		float separation = Mathf.PI*2f/this.nodes.Length;
		for(int i = 0; i < this.nodes.Length; i++) {
			nodes[i].isSelected = (i==this.currentID);
			nodes[i].isNext = false;
			nodes[i].characterID = i;
			nodes[i].transform.localPosition = 
                Vector3.Lerp(nodes[i].transform.localPosition, 
			             new Vector3(0, 
			 			Mathf.Cos(separation * (i - currentID) + Mathf.PI *0.5f) * 400, 
			 			Mathf.Sin(separation * (i - currentID) + Mathf.PI * 0.5f) * -8),
                0.125f);
			
			float sc = i == this.currentID ?  1 : 0.7f;
			nodes[i].sprite.scale = 
			Vector3.Lerp(nodes[i].sprite.scale, new Vector3(sc*(this.playerIndex==1 ? -1 : 1), sc,1),
			             0.125f);
		}	
		for(int i = 0; i < this.nodes.Length; i++) {
			if(i==this.currentID) {
				int right = solveIndex(i+1);
				int left = solveIndex(i-1);
				nodes[right].isNext = true;
				nodes[left].isNext = true;
			}
		}
		
	}
	
	/// <summary>
	/// Takes object so it can be the target of a SendMessage with a string parameter; for example,
	/// "-1" steps back one node.
	/// </summary>
	public void changeIndex(object dir) {
		int d = System.Convert.ToInt32(dir);
		currentID += d;	
		currentID = solveIndex(currentID);		
	}
	
	private int solveIndex(int i) {
		// Wraps only one step past either end: -1 becomes Length-1 and Length becomes 0, which is
		// enough for steps of ±1.
		return i < 0 ? this.nodes.Length - 1 : i>= this.nodes.Length? 0 : i;
	}
	
}
