/*
 * Base for UI elements that are shown or hidden by switching every renderer found under them at
 * Start. Before Start has run, Show and Hide do nothing, and Enable and Disable are empty hooks
 * for subclasses.
 */
using UnityEngine;

public class UIComponent : MonoBehaviour {
	
	private Renderer[] renderers;
	
	// Use this for initialization
	protected virtual void Start () {
		renderers = GetComponentsInChildren<Renderer>();
	}
	
	// Update is called once per frame
	protected virtual void Update () {
	
	}
	
	public virtual void Show(){
		if (renderers != null){
			foreach(var r in renderers){
				r.enabled = true;
			}
		}
	}
	
	public virtual void Hide(){
		if (renderers != null){
			foreach(var r in renderers){
				r.enabled = false;
			}
		}
	}
	
	public virtual void Disable(){
		
	}
	
	public virtual void Enable(){
		
	}
}
