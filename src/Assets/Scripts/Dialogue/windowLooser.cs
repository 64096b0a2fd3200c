/*
 * Start wires its two buttons: OK hides the window and opens the map, and replay starts
 * fade.instance.In, whose callback opens Loading. While the window is shown it locks clicks to
 * itself, and Show sets the time scale to the editor's TimeScale; Hide unlocks the clicks.
 */
using UnityEngine;
using System;

// the level is lost (time is up): play it again or go to the map
[Serializable]
public class windowLooser : ui_window {

	[NonSerialized]
	public static windowLooser instance;

	public override void Awake() {
		instance = this;
		base.Awake();
	}

	public override void Start() {
		((clickable)transform.FindChild("window/footer/button_ok").GetComponent(typeof(clickable))).OnClick = _ => Ok();
		((clickable)transform.FindChild("window/footer/button_replay").GetComponent(typeof(clickable))).OnClick = _ => Restart();
	}

	public override void Show() {
		clickManager.instance.Lock(transform);
		Time.timeScale = 1 * EditorController.instance.TimeScale;
		base.Show();
	}

	public override void Hide() {
		clickManager.instance.Unlock();
		base.Hide();
	}

	public override void Ok() {
		Hide();
		iUI.instance.MapOpen();
	}

	public virtual void Restart() {
		// Hide runs at once while the fade goes on, and LoadLevel waits for the fade's callback.
		StartCoroutine( fade.instance.In( () => LoadLevel() ));
		Hide();
	}

	public virtual void LoadLevel () {
		Loading.instance.Open();
	}
}
