/*
 * Lets the player step through the arenas, writing the chosen scene name and index to
 * GameController and refreshing the preview sprite and name.
 */
using UnityEngine;

public class LevelSelector : MonoBehaviour {

	public tk2dSprite LevelShot;
	public tk2dTextMesh LevelNameView;

	public int CurrentLevel;
	public int AllowedLevels;

	public string[] LevelNames;
	public string[] sceneNames;

	// Use this for initialization
	void Start ()
	{
        GameController.Arena = sceneNames[CurrentLevel];
        GameController.ArenaID = CurrentLevel;
        updateViewAssets();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void changeLevel(object val)
	{
		int count = System.Convert.ToInt32(val);
		CurrentLevel += count;
		// Wraps around within AllowedLevels. With 3 allowed levels, +1 from 2 gives 0 and -1 from
		// 0 gives 2.
		CurrentLevel = CurrentLevel>(AllowedLevels-1)?0:(CurrentLevel<0)?(AllowedLevels-1):CurrentLevel;
        
        GameController.Arena = sceneNames[CurrentLevel];
        GameController.ArenaID = CurrentLevel;
        updateViewAssets();
	}

	void updateViewAssets()
	{
		// Assumes the sprite ids line up with the level indices.
		LevelShot.spriteId = CurrentLevel;
		LevelNameView.text = LevelNames[CurrentLevel];
		LevelNameView.Commit();
	}
}
