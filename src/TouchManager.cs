/*
 * Tracks pointer contacts as TouchLocation records, fed only by the left mouse button under ID 1.
 * Each frame Update ages every record and refreshes or adds the held pointer. It then turns
 * records not refreshed this frame into Tap or Released and drops them a frame later. GetState and
 * TapCount expose the result through the single instance set in Start, and Flush clears it and
 * blocks input until all pointers are up.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using RenmeDex.Core;

public struct TouchLocation {
	public Vector2 Position;
	public Vector2 Delta;
	public int ID;
	
	/// <summary>
	/// Frames since the record was last refreshed; 0 means the pointer was seen this frame.
	/// </summary>
	internal int age;
	
	/// <summary>
	/// Seconds since the contact began, compared with tapHoldTime when the pointer is let go.
	/// </summary>
	internal float holdTime;

	public TouchManager.TouchLocationState State;
	
	/// <summary>
	/// Tap equals Pressed and Released combined bitwise, so the mask test is true only in the Tap
	/// state.
	/// </summary>
	public bool Tap {
		get {
			return ((State & TouchManager.TouchLocationState.Tap) == TouchManager.TouchLocationState.Tap);
		}
	}
	
	/// <summary>
	/// World position through the first orthographic camera found, or the main camera if there is
	/// none. The Vector2 converts with z = 0.
	/// </summary>
	public Vector2 WPosition {
		get {
			Camera cam = Camera.mainCamera;
			
			for (int i = 0; i < Camera.allCameras.Length; i++) {
				if (Camera.allCameras[i].orthographic) {
					cam = Camera.allCameras[i];
					break;
				}
			}
			
			Vector2 wpos = Position;
			
			Vector3 wppos = cam.ScreenToWorldPoint(wpos);
			wpos = new Vector2(wppos.x, wppos.y);
			
			return wpos;
		}
	}
	
}

public class TouchManager : MonoBehaviour {
	
	#region Preferences
	
	/// <summary>
	/// A contact held this long or shorter counts as a tap.
	/// </summary>
	public float tapHoldTime = .66f;
	
	#endregion Preferences
	
	#region Singleton
	
	private static TouchManager instance;
	
	#region Structs, Enums
	
	[System.FlagsAttribute]
	public enum TouchLocationState : short {
		Started = 0,
		Pressed = 1,
		Released = 2,
		Tap = 3
	};
	
	#endregion Structs, Enums
	
	private List<TouchLocation> activeTouches;
	
	private int tapCount = 0;
	
	/// <summary>
	/// Scale for pointer positions. Start and Update set it to 1, so positions stay in screen
	/// pixels.
	/// </summary>
	public float resolutionFix;
	
	private static bool blocked = false;
	
	#endregion Singleton
	
	void Start () {
		instance = this;
		
		activeTouches = new List<TouchLocation>();
		
		resolutionFix = 1.0f;
	}
	
	/// <summary>
	/// Aging comes first so addTouch can reset the held pointer's age to 0. removeUnusedTouches
	/// then acts only on records not seen this frame.
	/// </summary>
	void Update () {
		
		resolutionFix = 1.0f;
		
		if (!blocked) {
			updateTouches();
			if (Input.GetMouseButton(0)) {
				addTouch(new Vector2(Input.mousePosition.x, Input.mousePosition.y), 1);
			}
			removeUnusedTouches();
		} else {
			// After Flush, input stays ignored until no fingers touch the screen and the mouse
			// button is up.
			if (Input.touchCount == 0 && !Input.GetMouseButton(0)) {
				blocked = false;
			}
		}
		
	}
	
	/// <summary>
	/// While blocked, callers get a fresh empty list instead of the live one.
	/// </summary>
	public static List<TouchLocation> GetState() {
		
		if (!blocked) 
			return instance.activeTouches;
		else
			return new List<TouchLocation>();
		
	}
	
	public static int TapCount {
		get { 
			return instance.tapCount;
		}
	}
	
	public static void Flush() {
		blocked = true;
		
		if (instance != null &&
			!ReferenceEquals(instance.activeTouches, null)) {
			instance.activeTouches.Clear();
		}
		
		if (instance != null) {
			instance.tapCount = 0;
		}
	}
	
	/// <summary>
	/// An existing ID takes its delta from its last position and moves to Pressed. A new ID starts
	/// as Started with zero delta and zero hold time.
	/// </summary>
	void addTouch(Vector2 position, int ID) {
		
		position *= resolutionFix;
		
		for (int i = 0; i < activeTouches.Count ; i++) {
			TouchLocation temp = activeTouches[i];
			if (temp.ID == ID) {
				temp.Delta = position - temp.Position;
				temp.Position = position;
				temp.age = 0;
				temp.State = TouchLocationState.Pressed;
				activeTouches[i] = temp;
				return;
			}
		}
		
		TouchLocation newTouch;
		
		newTouch.Position = position;
		newTouch.Delta = Vector2.zero;
		newTouch.ID = ID;
		newTouch.age = 0;
		newTouch.State = TouchLocationState.Started;
		newTouch.holdTime = 0.0f;
		
		activeTouches.Add(newTouch);
	}
	
	void updateTouches() {
		for (int i = 0; i < activeTouches.Count; i++) {
			TouchLocation temp = activeTouches[i];
			temp.age++;
			temp.holdTime += Time.deltaTime;
			activeTouches[i] = temp;
		}
	}
	
	/// <summary>
	/// Walks backward so RemoveAt keeps the unvisited indices valid, and tapCount counts only taps
	/// made this frame. A click held 0.3 s becomes Tap on the next frame, setting tapCount to 1,
	/// and is removed the frame after.
	/// </summary>
	void removeUnusedTouches() {
		tapCount = 0;
		for (int i = activeTouches.Count - 1; i > -1; i--) {
			if (activeTouches[i].age > 0) {
				if (activeTouches[i].State != TouchLocationState.Released &&
					activeTouches[i].State != TouchLocationState.Tap) {
					
					TouchLocation temp = activeTouches[i];
					if (temp.holdTime <= tapHoldTime) {
						temp.State = TouchLocationState.Tap;
						tapCount++;
					} else {
						temp.State = TouchLocationState.Released;
					}
					
					activeTouches[i] = temp;
					
				} else {
					activeTouches.RemoveAt(i);
				}
			}
		}
	}
}
