/*
 * Shows or hides a whole block of UI. SetVisibility calls Show or Hide on each UIComponent beneath
 * it, then sets every renderer beneath it directly, so those renderers end up matching the group's
 * setting. It also runs in edit mode, and in CenterToScreen mode it pins itself to the screen
 * centre each frame.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIGroup : MonoBehaviour 
{

	private UIComponent[] childrenComponents;
	Renderer[] renderers;

	public PlacementMode placementMode;
	
	public enum PlacementMode{
		Free = 0,
		CenterToScreen = 1
	}
	
	public bool IsVisible {get;private set;}
	
	// Use this for initialization
	void Start () 
	{
		childrenComponents = GetComponentsInChildren<UIComponent>();
		renderers = GetComponentsInChildren<Renderer>();
		retryFindChildrenDone = false;
	}
	
	bool retryFindChildrenDone = false;
	
	// Update is called once per frame
	void Update () 
	{
		// If the lookups in Start came back null, they are retried once on the first Update.
		if (!retryFindChildrenDone){
			if (childrenComponents == null){
				childrenComponents = GetComponentsInChildren<UIComponent>();
			}
			
			if (renderers == null){
				renderers = GetComponentsInChildren<Renderer>();
			}
			
			retryFindChildrenDone = true;
		}
		
		switch(placementMode){
		case PlacementMode.CenterToScreen:
			transform.localPosition = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 10f);
			break;
		}
	}
	
	public void SetVisibility(bool visible){
		IsVisible = visible;
		
		if (childrenComponents != null){
			foreach(var c in childrenComponents){
				if (!visible){
					c.Hide();
				}else{
					c.Show();
				}
			}
		}
		
		if (renderers != null){
			foreach(var r in renderers){
				r.enabled = visible;
			}
		}
	}
}
