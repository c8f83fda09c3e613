using UnityEngine;

/// <summary>
/// Tickbox controller
/// </summary>
public class TickboxController : MonoBehaviour 
{	
	/// <summary>
	/// The target.
	/// </summary>
	public GameObject Target;
	
	/// <summary>
	/// The name of the query data.
	/// </summary>
	public string queryDataName;
	
	/// <summary>
	/// The parent button.
	/// </summary>
	private ButtonController parentButton;
	
	// Use this for initialization
	void Start () 
	{
		parentButton = GetComponent<ButtonController>();
		queryData();
	}
	
	// Update is called once per frame
	void Update () 
	{		
		// Queries again on a click, so the tick shows whatever state the target holds after
		// handling it.
		if (parentButton.State == ButtonController.ButtonState.Clicked){
			queryData();
		}
	}
	
	
	/// <summary>
	/// The target fills args[0] with a bool, and the caption becomes "X" or a blank.
	/// </summary>
	private void queryData(){
		GameData.MessageArguments args = new GameData.MessageArguments();
		args.args = new object[1];
		Target.SendMessage(queryDataName, args);
		bool checkData = (bool)args.args[0];
		if (checkData){
			parentButton.Caption = "X";
		}else{
			parentButton.Caption = " ";
		}
		
	}
}
