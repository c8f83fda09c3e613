using UnityEngine;

public class SinScaler : MonoBehaviour {
	
	public float baseSize;
	public float multiplier;
	public float frequency = 1f;
	
	// Use this for initialization
	void Start () {
		
	}
	
	float currentScale;
	
	float timer;
	
	// Update is called once per frame
	void Update () {
		timer += (Time.deltaTime * frequency);
		// Scale swings between baseSize - multiplier and baseSize + multiplier. At frequency 1 a
		// cycle takes about 6.28 s.
		currentScale = baseSize + (Mathf.Sin(timer) * multiplier);
		
		transform.localScale = Vector3.one * currentScale;
	}
}
