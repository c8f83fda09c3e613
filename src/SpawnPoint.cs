/*
 * Tints its child mesh green for player one and red for player two, also in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpawnPoint : MonoBehaviour {

	public enum PlayerIndex {
		One,
		Two
	};

	public PlayerIndex player;
	
	void Start () {	}
	
	void Update () {
		GetComponentInChildren<MeshRenderer>().material.color = (player == PlayerIndex.One) ? Color.green : Color.red;
	}
}
