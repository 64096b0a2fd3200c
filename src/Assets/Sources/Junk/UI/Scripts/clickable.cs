/*
 * Forwards Unity's mouse messages on this object's collider to optional Action callbacks, each
 * passed this GameObject. Enter, down and click first ask clickManager.Allowed; exit and up do
 * not, so leaving always reports. The pressed flag makes OnUp follow only a press that was
 * allowed.
 */
using UnityEngine;
using System;

[System.Serializable]
public class clickable : MonoBehaviour {
	public Action<GameObject> OnClick;
	public Action<GameObject> OnIn;
	public Action<GameObject> OnOut;
	public Action<GameObject> OnDown;
	public Action<GameObject> OnUp;

	public bool MouseOver;
	public string command = string.Empty;

	private bool pressed;

	public virtual void OnMouseEnter (){
		if(!clickManager.Allowed(gameObject)) return;
		MouseOver = true;
		if(OnIn != null) OnIn(gameObject);
	}

	public virtual void OnMouseExit (){
		MouseOver = false;
		if(OnOut != null) OnOut(gameObject);
	}

	public virtual void OnMouseDown (){
		if(!clickManager.Allowed(gameObject)) return;
		pressed = true;
		if(OnDown != null) OnDown(gameObject);
	}

	public virtual void OnMouseUp (){
		// Without this check, a release after a refused press would still reach OnUp.
		if(!pressed) return;
		pressed = false;
		if(OnUp != null) OnUp(gameObject);
	}

	public virtual void OnMouseUpAsButton (){
		if(!clickManager.Allowed(gameObject)) return;
		// Only a ui_button on this same object is clicked, inactive ones included.
		foreach(ui_button btn in GetComponentsInChildren(typeof(ui_button), true))
			if(btn.gameObject == gameObject) btn.Click();
		if(OnClick != null) OnClick(gameObject);
		clickManager.Clicked(gameObject);
	}
}
