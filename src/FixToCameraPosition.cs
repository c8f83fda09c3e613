using UnityEngine;

public class FixToCameraPosition : MonoBehaviour {
	
	private Camera mainCamera;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Camera.main is looked up lazily. The first frame that finds a camera only caches it.
		if (null == mainCamera)
		{
			mainCamera = Camera.main;
		}
		else
		{
			transform.position = mainCamera.transform.position;
		}
	}
}
