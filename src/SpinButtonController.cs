using UnityEngine;

/// <summary>
/// Runs in the editor as well, so Start also queries the value target at edit time.
/// </summary>
[ExecuteInEditMode]
public class SpinButtonController : MonoBehaviour 
{
	/// <summary>
	/// The minimum value.
	/// </summary>
    public int minValue;
	/// <summary>
	/// The max value.
	/// </summary>
    public int maxValue;
	
	/// <summary>
	/// The target's current value.
	/// </summary>
    public int currentValue; 
	/// <summary>
	/// The text mesh.
	/// </summary>
    public tk2dTextMesh text;
	
	public string CaptionText;
    public GameObject ValueTarget;	
    public string ValueMessage;
	
    public GameObject GetValueTarget;
    public string GetValueMessage;

    // Use this for initialization
    void Start() {
        GameData.MessageArguments args = new GameData.MessageArguments();
        args.args = new object[1];
        try {
            GetValueTarget.SendMessage(GetValueMessage, args);
            // A missing target or a non-int result is swallowed and the serialized currentValue is
            // kept.
            currentValue = (int)args.args[0];
        } catch {
			
        }
        updateTextfield();
    }

    // Update is called once per frame
    void Update() {        
    }

    public void Increase() {        
		// Values step by one and are clamped, so pressing past a limit sends the same value again.
		currentValue = Mathf.Clamp(currentValue + 1, minValue, maxValue);
		sendValueMessage();        
		updateTextfield();
    }

    public void Decrease() {
        currentValue = Mathf.Clamp(currentValue - 1, minValue, maxValue);
        sendValueMessage();
        updateTextfield();
    }
    private void sendValueMessage(){
        if (null != ValueTarget) {
            ValueTarget.SendMessage(ValueMessage, currentValue);
        }
    }
    private void updateTextfield() {
        text.text = CaptionText + "\n" + currentValue.ToString();
        text.Commit();
    }
}
