/*
 * Draws the mouse pointer and converts mouse positions for the UI and main tk2d cameras. Setting
 * ActiveCursor picks a texture and hotspot offset for the state, forcing the arrow while the game
 * is not playing. With CustomCursor off, it hands that texture to the system cursor. With it on,
 * it resets the system cursor, and OnGUI draws the texture itself while the pointer is inside the
 * window. AnimHammer swings the hammer's angle for as long as the hammer is active. Awake locates
 * both cameras, so the static position helpers depend on it having run.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class cursor : MonoBehaviour {
	
	[Serializable]
	public enum AlignmentScreenpoint {
		TopLeft,
		TopMiddle,
		TopRight,
		LeftMiddle,
		RightMiddle,
		BottomLeft,
		BottomMiddle,
		BottomRight,
	};
	
	[NonSerialized]
	public static cursor instance;
	
	public Texture2D
		texture_arrow_software,
		texture_hammer_software,
		texture_hand_software,
		
		texture_aerin_software,
		texture_mirtessa_software,
		texture_gryphon_software,
		
		texture_arrow,
		texture_hammer,
		texture_hand,
		
		texture_aerin,
		texture_mirtessa,
		texture_gryphon,
		
		texture;
	
	public float angle = 0;
	Transform hammer;
	
	[NonSerialized]
	public static tk2dCamera cam;
	[NonSerialized]
	public static tk2dCamera cam_main;
	
	public Vector2 size;
	public Vector2 relativePosition;
	public AlignmentScreenpoint ScreenpointToAlign = AlignmentScreenpoint.TopLeft;
	public Vector2 _pos = new Vector2(0,0);
	public Rect rect;
	public Vector2 pivot;
	public Vector2 offset;
	
	/// <summary>
	/// Subtracts the gap between screen size and UI camera resolution; for example, a 1920x1080
	/// screen with a 1366x768 resolution and the mouse at (1000,500) gives (446,188).
	/// </summary>
	public static Vector2 pos () {
		float offsetX = Screen.width - cam.resolution.x;
		float offsetY = Screen.height - cam.resolution.y;
		return new Vector2(Input.mousePosition.x-offsetX, Input.mousePosition.y-offsetY);
	}
	
	/// <summary>
	/// Returns the mouse position converted to world space by the main camera, with z dropped in
	/// the Vector2 conversion.
	/// </summary>
	public static Vector2 pos_main () {
		float offsetX = Screen.width - cam_main.resolution.x;
		float offsetY = Screen.height - cam_main.resolution.y;
		return cam_main.camera.ScreenToWorldPoint(Input.mousePosition);
	}
	
	public static Vector2 screen(){
		return new Vector2(cam.resolution.x, cam.resolution.y);
	}
	
	public static Vector2 screenOffset(){
		return cam.ScreenOffset;
	}
	
	CursorState _activeCursor = CursorState.arrow;
	[Serializable]
	public enum CursorState {
		arrow,
		hammer,
		hand,
		
		aerin,
		mirtessa,
		gryphon,
	}
	
	public virtual void Awake () {
		instance = this;
		hammer = transform.FindChild("cursors/hammer");
		// Both cameras are found by their scene paths, so renaming those objects breaks the
		// lookups.
		cam = (tk2dCamera) GameObject.Find("2D/cam_ui").GetComponent(typeof(tk2dCamera));
		cam_main = (tk2dCamera) GameObject.Find("2D/cam_main").GetComponent(typeof(tk2dCamera));
	}
	
	public virtual void Start () {
		_cursors = transform.GetChild(0);
		UpdateSettings();
	}
	
	public virtual CursorState ActiveCursor{
		get{ return _activeCursor; }
		set {
			// Every change resets the swing angle, so a new cursor starts unrotated.
			angle = 0;
			if(!GameController.instance.isPlaying)
				_activeCursor = CursorState.arrow;
			else _activeCursor = value;
			if(_activeCursor == CursorState.arrow){
				texture = (!config.CustomCursor)?texture_arrow_software:texture_arrow;
				offset = new Vector2(-2,-2);
			}else if(_activeCursor == CursorState.hammer){
				texture = (!config.CustomCursor)?texture_hammer_software:texture_hammer;
				offset = new Vector2(-17,-12);
				// Each switch to the hammer starts AnimHammer, and the guard inside it keeps only
				// one swing loop running.
				StartCoroutine(AnimHammer());
			}else if (_activeCursor == CursorState.hand){
				texture = (!config.CustomCursor)?texture_hand_software:texture_hand;
				offset = new Vector2(-15,-11);
			}else if (_activeCursor == CursorState.aerin){
				texture = (!config.CustomCursor)?texture_aerin_software:texture_aerin;
				offset = new Vector2(-32,-2);
			}else if (_activeCursor == CursorState.mirtessa){
				texture = (!config.CustomCursor)?texture_mirtessa_software:texture_mirtessa;
				offset = new Vector2(-32,-2);
			}else if (_activeCursor == CursorState.gryphon){
				texture = (!config.CustomCursor)?texture_gryphon_software:texture_gryphon;
				offset = new Vector2(-32,-2);
			}
			
			// With CustomCursor on, the system cursor is reset to the default because OnGUI draws
			// the texture; otherwise the texture becomes the system cursor with its hotspot at the
			// corner.
			if(config.CustomCursor)
				Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
			else
				Cursor.SetCursor(texture, Vector2.zero, CursorMode.Auto);
		}
	}
	
	/// <summary>
	/// Reapplies the current state, for example to pick up a change to CustomCursor.
	/// </summary>
	public virtual void UpdateCursor(){
		ActiveCursor = _activeCursor;
	}
	
	public virtual IEnumerator AnimHammer(){
		if(hammer_anim) yield break;
		hammer_anim = true;
		
		while(ActiveCursor == CursorState.hammer){
			// (t*2)%1 is a phase from 0 to 1 that repeats twice a second, and sin of phase*PI goes
			// 0 to 1 to 0, so the angle swings between 0 and -30; at t=0.25 s the phase is 0.5,
			// giving -30. Real time keeps the swing going even when timeScale is 0.
			angle = -Mathf.Sin(Time.realtimeSinceStartup*2%1*Mathf.PI)*30;
			yield return null;
		}
		hammer_anim = false;
	}
	
	Boolean hammer_anim = false;
	
	Transform _cursors;
	public virtual void UpdateSettings(){
		size = new Vector2 (texture.width, texture.height);
		Vector2 align = new Vector2 (0, 0);
		// Moves the texture's anchor to the chosen corner or edge midpoint; for example,
		// BottomMiddle with a 32x32 texture gives (16,32).
		switch (ScreenpointToAlign) {
		case AlignmentScreenpoint.TopLeft:
			align = new Vector2(0, 0);
			break;
		case AlignmentScreenpoint.TopMiddle:
			align = new Vector2(size.x/2, 0);
			break;
		case AlignmentScreenpoint.TopRight:
			align = new Vector2(size.x, 0);
			break;
		case AlignmentScreenpoint.LeftMiddle:
			align = new Vector2(0, size.y/2);
			break;
		case AlignmentScreenpoint.RightMiddle:
			align = new Vector2(size.x, size.y/2);
			break;
		case AlignmentScreenpoint.BottomLeft:
			align = new Vector2(0, size.y);
			break;
		case AlignmentScreenpoint.BottomMiddle:
			align = new Vector2(size.x/2, size.y);
			break;
		case AlignmentScreenpoint.BottomRight:
			align = new Vector2(size.x, size.y);
			break;
		}
		
		// For example, the arrow with offset (-2,-2), TopLeft alignment and the mouse at (100,50)
		// gives a rect at (98,48).
		_pos = align + relativePosition + offset;
		rect = new Rect (_pos.x, _pos.y, size.x, size.y);
		// The pivot is the rect's centre, around which the hammer is rotated.
		pivot = new Vector2 (rect.xMin + rect.width * 0.5f, rect.yMin + rect.height * 0.5f);
	}
	
	public virtual void OnGUI () {
		cam.forceResolutionInEditor = false;
		cam_main.forceResolutionInEditor = false;
		if(!GameController.instance.isPlaying)
			ActiveCursor = CursorState.arrow;
		
		// With CustomCursor on, the system cursor shows only while the mouse is outside the
		// window; otherwise it always shows and nothing is drawn here.
		Screen.showCursor = config.CustomCursor?(Input.mousePosition.y < 0 || Input.mousePosition.y > Screen.height || Input.mousePosition.x < 0 || Input.mousePosition.x > Screen.width):true;
		
		if(!Screen.showCursor){
			// Event.current.mousePosition is in GUI coordinates with y pointing down, which
			// matches the rect passed to DrawTexture.
			relativePosition = new Vector2(Event.current.mousePosition.x, Event.current.mousePosition.y);
			UpdateSettings();
			if(ActiveCursor == CursorState.hammer){
				// The saved matrix is restored after drawing so the rotation does not affect other
				// GUI drawing.
				var matrixBackup = GUI.matrix;
				GUIUtility.RotateAroundPivot(-angle, pivot);
				GUI.DrawTexture(rect, texture);
				GUI.matrix = matrixBackup;
			}else
				GUI.DrawTexture(rect, texture);
		}
	}
	
}
