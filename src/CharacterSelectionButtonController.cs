using UnityEngine;

/// <summary>
/// Holds only a character index for its button; it has no behaviour of its own.
/// </summary>
public class CharacterSelectionButtonController : MonoBehaviour {

	public int CharacterIndex;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
