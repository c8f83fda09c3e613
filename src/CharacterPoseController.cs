/*
 * Chooses a posed character's material: a negative x scale marks player 0's pose. Player 1's pose
 * takes the second material when player 0 picked the same character.
 */
using UnityEngine;

public class CharacterPoseController : MonoBehaviour {
	
	public CharacterNames characterName;
	public Material[] materials;
	
	public Renderer bodyRenderer;
	
	// Use this for initialization
	void Start () {
		bodyRenderer = GetComponentInChildren<Renderer>();

		int playerIndex = (transform.localScale.x < 0f) ? 0 : 1;
		int[] players = GameController.Players;
		int otherPlayerIndex = (playerIndex==0) ? 1 : 0;
			
		bodyRenderer.material = materials[0];
		if (null != players && players[otherPlayerIndex] == (int)characterName && playerIndex == 1)
		{
				bodyRenderer.material = materials[1];
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
