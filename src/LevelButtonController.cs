using UnityEngine;

/// <summary>
/// No behaviour of its own; it only exists as a component on level buttons.
/// </summary>
public class LevelButtonController : MonoBehaviour {


	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
