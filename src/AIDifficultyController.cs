using UnityEngine;

public class AIDifficultyController : MonoBehaviour {
		
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
		
		/// <summary>
		/// Receives a value in the 0..1 range and stores it as an integer percentage; 0.456 becomes
		/// 45 because the cast truncates.
		/// </summary>
		public void SetAIDifficulty(object parameter)
		{
				GameController.AIDifficulty = (int)(System.Convert.ToSingle(parameter)*100f);
		}
		
		/// <summary>
		/// Writes the stored percentage back into the first argument slot as 0..1, so 45 is
		/// returned as 0.45.
		/// </summary>
		public void GetAIDifficulty(object parameter)
		{
				GameData.MessageArguments args = (GameData.MessageArguments)parameter;
			args.args[0] = GameController.AIDifficulty/100f;
	
		}
}
