/*
 * Builds a four-vertex, two-triangle mesh of Width by Height centred on the object, adding a
 * MeshFilter and MeshRenderer if they are missing. Start creates the mesh and takes the main
 * camera's tk2dCamera if none is set. Update rebuilds when the size changes, or while a forced
 * screen size is still zero. It also reapplies UVs and corner colours every frame, so edits to
 * those arrays show at once.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Quad : MonoBehaviour {
	public bool forceScreenSize;
	
	public float Width;
	public float Height;
	
	/// <summary>
	/// Size at the last build, compared each frame to detect a change to Width or Height.
	/// </summary>
	private float dW;
	private float dH;

	public tk2dCamera guiCamera;
	
	public Vector2 screenSizeMultiplier = new Vector2(1f,1f);
	
	/// <summary>
	/// Colours and UVs map to the vertices in order top-left, top-right, bottom-right, bottom-left,
	/// so each array needs four entries.
	/// </summary>
	public Color[] cornerColors = new Color[] {Color.white, Color.white, Color.white, Color.white};
	
	public Vector2[] textureCoordinates = new Vector2[]  {
		new Vector2(0, 1), 
		new Vector2(1, 1), 
		new Vector2(1, 0), 
		new Vector2(0, 0)
	};
	
	// Use this for initialization
	void Start () {
		if (null == gameObject.GetComponent<MeshFilter>())
		{
			gameObject.AddComponent<MeshFilter>();
		}
		
		if (null == gameObject.GetComponent<MeshRenderer>())
		{
			gameObject.AddComponent<MeshRenderer>();
		}
		
		
		Mesh mesh = new Mesh();
		mesh.vertices = new Vector3[] { 
			new Vector3(-0.5f * Width, 0.5f * Height, 0), 
			new Vector3(0.5f * Width, 0.5f  * Height, 0), 
			new Vector3(0.5f * Width, -0.5f * Height, 0), 
			new Vector3(-0.5f * Width, -0.5f * Height, 0) 
		};
		
		mesh.uv = textureCoordinates;
		mesh.colors = cornerColors;
		
		mesh.triangles = new int[] { 
			0, 1, 2,
			0, 2, 3 
		};
		mesh.RecalculateBounds();
		mesh.RecalculateNormals();
		
		GetComponent<MeshFilter>().mesh = mesh;
		if (null == guiCamera)
		{
			guiCamera = Camera.main.GetComponent<tk2dCamera>();
		}
		
		rebuild();
		
		dW = Width;
		dH = Height;
	}
	
	// Update is called once per frame
	void Update () {
		if ((dW != Width) || (dH != Height) || (forceScreenSize && (Width == 0f || Height == 0f)))
		{
			rebuild();
		}
		
		GetComponent<MeshFilter>().mesh.uv = textureCoordinates;
		GetComponent<MeshFilter>().mesh.colors = cornerColors;
	}
	
	private void rebuild()
	{
		if ((forceScreenSize)&&(null != guiCamera))
		{
			// At 1280 by 720 with multiplier 1 and scale 2, the quad becomes 640 by 360. A scale
			// of 0 gives infinity, which is reset to 0, so Update keeps retrying.
			Width = (Screen.width * screenSizeMultiplier.x * (1f/ResolutionOverride.CurrentResolutionScale));
			Height = (Screen.height * screenSizeMultiplier.y * (1f/ResolutionOverride.CurrentResolutionScale));
			
			if (float.IsInfinity(Width))
			{
				Width = 0f;
			}
			
			if (float.IsInfinity(Height))
			{
				Height = 0f;
			}
		}
		
		dW = Width;
		dH = Height;
		
		
		Mesh mesh = GetComponent<MeshFilter>().sharedMesh;
		
		mesh.vertices = new Vector3[] { 
			new Vector3(-0.5f * Width, 0.5f * Height, 0), 
			new Vector3(0.5f * Width, 0.5f  * Height, 0), 
			new Vector3(0.5f * Width, -0.5f * Height, 0), 
			new Vector3(-0.5f * Width, -0.5f * Height, 0) 
		};
		
		mesh.uv = textureCoordinates;
		mesh.colors = cornerColors;
		
		mesh.triangles = new int[] { 
			0, 1, 2,
			0, 2, 3 
		};
		mesh.RecalculateBounds();
		mesh.RecalculateNormals();


		GetComponent<MeshFilter>().mesh = mesh;
	}
}
