/*
 * Turns mouse messages on this collider into hover, press, drag and click callbacks, gated by
 * clickManager.Allowed. A press records the mouse and local positions. Each drag frame measures
 * the mouse offset from that press, converts it to the parent's units and moves the object unless
 * freezed. A click is reported only if nothing was dragged since the press.
 */
using UnityEngine;
using System;
using CompilerGenerated;

[System.Serializable]
public class dragable : MonoBehaviour {
	public apr OnClick;
	public apr OnDown;
	public apr OnIn;
	public apr OnOut;
	public Action OnDragBegin;
	public Action<Vector2> OnDrag;
	public Action OnDragEnd;

	public bool dragDisable;	// no dragging, clicks only
	public bool freezed;		// the handlers move the object themselves

	private bool pressed;
	private bool dragging;
	/// <summary>
	/// dragging ends at release, but dragged stays set until the next press so OnMouseUpAsButton
	/// can drop the click.
	/// </summary>
	private bool dragged;
	private Vector2 startMouse;
	private Vector2 startPosition;

	public virtual void OnMouseEnter (){
		if(!clickManager.Allowed(gameObject)) return;
		if(OnIn != null) OnIn(gameObject);
	}

	public virtual void OnMouseExit (){
		if(OnOut != null) OnOut(gameObject);
	}

	public virtual void OnMouseDown (){
		if(!clickManager.Allowed(gameObject)) return;
		pressed = true;
		dragging = false;
		dragged = false;
		startMouse = Input.mousePosition;
		startPosition = transform.localPosition;
		if(OnDown != null) OnDown(gameObject);
	}

	public virtual void OnMouseDrag (){
		if(!pressed || dragDisable) return;
		Vector2 delta = (Vector2)Input.mousePosition - startMouse;
		if(!dragging){
			// A press without motion stays a possible click.
			if(delta == Vector2.zero) return;
			dragging = dragged = true;
			if(OnDragBegin != null) OnDragBegin();
		}
		// the mouse moved in the parent's units: where the object is dragged to
		Vector3 scale = transform.parent ? transform.parent.lossyScale : Vector3.one;
		// Example: with a parent lossyScale of 2, a mouse move of 40 pixels right gives 20 local
		// units from the start position.
		Vector2 v = new Vector2(startPosition.x + delta.x / scale.x, startPosition.y + delta.y / scale.y);
		if(!freezed)
			transform.localPosition = new Vector3(v.x, v.y, transform.localPosition.z);
		if(OnDrag != null) OnDrag(v);
	}

	public virtual void OnMouseUp (){
		pressed = false;
		if(!dragging) return;
		dragging = false;
		if(OnDragEnd != null) OnDragEnd();
	}

	public virtual void OnMouseUpAsButton (){
		if(dragged || !clickManager.Allowed(gameObject)) return;
		if(OnClick != null) OnClick(gameObject);
		clickManager.Clicked(gameObject);
	}
}
