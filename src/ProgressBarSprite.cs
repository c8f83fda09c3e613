/*
 * Builds a quad mesh at Start. SetValue then moves one edge of the quad and its UVs to show the
 * parent ProgressBarController's fraction, and tints all four vertices with that controller's
 * fillColor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ProgressBarSprite : MonoBehaviour {
	
	private Vector3[] vertices;
	private Vector2[] uv;
	private Color[] vertexColors;
	private MeshFilter meshFilter;
	private ProgressBarController progressBar;
	public Direction direction;
	// Use this for initialization
	void Start () {
		
		// After halving, the corners run from x=0 to 150 and y=-10 to 10. Their order (top-left,
		// top-right, bottom-right, bottom-left) matches the uv array and the two triangles.
		vertices = new Vector3[4]{
			new Vector3(0 , 20, 0) * .5f,
			new Vector3(300, 20, 0) * .5f,
			new Vector3(300, -20, 0) * .5f,
			new Vector3(0 , -20, 0) * .5f};
		
		uv = new Vector2[4]{
			new Vector2 (0, 0),
			new Vector2 (1, 0),
			new Vector2 (1, 1),
			new Vector2 (0, 1)};

		// The mesh components are added at run time; GetComponent below then fetches the filter.
		gameObject.AddComponent<MeshFilter>();
		gameObject.AddComponent<MeshRenderer>();

		vertexColors = new Color[4]{Color.white, Color.white, Color.white, Color.white};
		
		Mesh mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.uv = uv;
		mesh.triangles = new int[6]{0,1,2,0,2,3};
		mesh.colors = vertexColors;
		meshFilter = (MeshFilter)GetComponent("MeshFilter");
		meshFilter.mesh = mesh;
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void SetValue() {
		

		// The controller is looked up lazily on the parent object.
		if(null == progressBar)
			progressBar = this.transform.parent.gameObject.GetComponent<ProgressBarController>();
		
		
		float value;
		
		float range = progressBar.maxValue - progressBar.minValue;
		float devidedValue = progressBar.currentValue - progressBar.minValue;
		
		// Fraction of the range; for example, min 0, max 200 and current 50 give 0.25.
		value = devidedValue/range;
		
		
		
		switch(this.direction) {
		case Direction.LeftToRight:
			// LeftToRight moves the right edge: 0.25 puts it at x=37.5 and cuts the texture at
			// u=0.25.
			this.vertices[1] = new Vector3(300*value, 20, 0) * .5f;
			this.vertices[2] = new Vector3(300*value, -20, 0) * .5f;
			this.uv[1] = new Vector2 (value, 0);
			this.uv[2] = new Vector2 (value, 1);
			break;
		case Direction.RightToLeft:
			// RightToLeft moves the left edge instead: 0.25 puts it at x=112.5 with u starting at
			// 0.75, so the filled part stays anchored on the right.
			this.vertices[0] = new Vector3(300 - (300*value) , 20, 0) * .5f;
			this.vertices[3] = new Vector3(300 - (300*value), -20, 0) * .5f;
			this.uv[0] = new Vector2 (1-value, 0);
			this.uv[3] = new Vector2 (1-value, 1);
			break;
		}
		
		
		Mesh mesh = meshFilter.mesh;
		
		mesh.vertices = vertices;
		mesh.uv = uv;
		
		vertexColors = new Color[4]{ this.progressBar.fillColor, this.progressBar.fillColor
			, this.progressBar.fillColor, this.progressBar.fillColor};
		mesh.colors = vertexColors;
		// Bounds are recomputed because the quad's width has changed.
		mesh.RecalculateBounds();
		
		meshFilter.mesh = mesh;
	}
	
	public enum Direction : int {
		LeftToRight = 1, RightToLeft = -1
	}
}
