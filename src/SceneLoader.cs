using UnityEngine;

public class SceneLoader : MonoBehaviour {
	
	public string backButtonScene;
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
		// Escape is Android's back key; an empty backButtonScene disables it for this scene.
		if(Input.GetKeyDown(KeyCode.Escape)&&
			!string.IsNullOrEmpty(backButtonScene)) {
			this.ChangeScene(this.backButtonScene);		
		}			
	}
	
	/// <summary>
	/// Takes object so buttons can pass their Parameters string through SendMessage.
	/// </summary>
	public void ChangeScene(object p) {
		Application.LoadLevel(System.Convert.ToString(p));
	}
}
