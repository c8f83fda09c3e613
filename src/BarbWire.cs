using UnityEngine;

[ExecuteInEditMode]
public class BarbWire : MonoBehaviour {
	public float height;
	public float width;

	private Quad[] meshes;

	// Use this for initialization
	void Start ()
	{
		meshes = GetComponentsInChildren<Quad>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		foreach (Quad quad in meshes)
		{
			quad.Width = width;
			quad.Height = height;
			// Setting the right-hand U coordinates to the width/height ratio tiles the texture
			// along the width instead of stretching it.
			quad.textureCoordinates[1].x = width / height;
			quad.textureCoordinates[2].x = width / height;
		}
	}
}
