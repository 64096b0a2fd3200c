/*
 * An in-game pause menu with seven buttons bound in Start. Show does nothing while
 * LevelController.instance.LevelTime is 0. Otherwise it locks clicks to this window and sets
 * iUI.instance.lockedwindow; Hide clears both. Map, Replay and Exit start a fade coroutine with a
 * callback (MapOpen, LoadLevel or MenuOpen) and then hide the menu at once. Options, GameMode and
 * Records open another window while this one stays shown.
 */
using System;
using UnityEngine;

[System.Serializable]
public class windowInGameMenu : ui_window {
	[NonSerialized]
	public new static windowInGameMenu instance;
	public override void Awake() {
		instance = this;
	}
	public override void Start() {
		((clickable)transform.FindChild("window/content/button_resume").GetComponent(typeof(clickable))).OnClick = _ => Resume();
		((clickable)transform.FindChild("window/content/button_map").GetComponent(typeof(clickable))).OnClick = _ => Map();
		((clickable)transform.FindChild("window/content/button_options").GetComponent(typeof(clickable))).OnClick = _ => Options();
		((clickable)transform.FindChild("window/content/button_records").GetComponent(typeof(clickable))).OnClick = _ => Records();
		((clickable)transform.FindChild("window/content/button_exit").GetComponent(typeof(clickable))).OnClick = _ => Exit();
		((clickable)transform.FindChild("window/content/button_replay").GetComponent(typeof(clickable))).OnClick = _ => Replay();
		((clickable)transform.FindChild("window/content/button_gamemode").GetComponent(typeof(clickable))).OnClick = _ => GameMode();
	}
	public override void Show() {
		// This return comes before any lock or flag is set, so a refused Show leaves no state
		// behind.
		if (LevelController.instance.LevelTime == 0) {
			return;
		}
		clickManager.instance.Lock(transform);
		iUI.instance.lockedwindow = true;
		base.Show();
	}
	public override void Hide() {
		clickManager.instance.Unlock();
		iUI.instance.lockedwindow = false;
		base.Hide();
	}
	public virtual void Resume() {
		Hide();
	}
	public virtual void Map() {
		// The map opens only through the callback passed to fade.instance.In. The coroutine is
		// started before Hide, so the fade is already under way when the menu closes.
		StartCoroutine(fade.instance.In(new Callback(iUI.instance.MapOpen)));
		Hide();
	}
	public virtual void Options() {
		// The menu is not hidden here, so its click lock and lockedwindow flag stay in place under
		// the options window.
		windowOptions.instance.Show();
	}
	public virtual void GameMode() {
		windowMode.instance.Show();
	}
	public virtual void Records() {
		windowTableOfRecords.instance.Show();
	}
	public virtual void Replay() {
		StartCoroutine(fade.instance.In(new Callback(this.LoadLevel)));
		Hide();
	}
	public virtual void Exit() {
		StartCoroutine(fade.instance.In(new Callback(iUI.instance.MenuOpen)));
		Hide();
	}
	/// <summary>
	/// Replay passes this method as its fade callback, so Loading opens only when the fade-in
	/// finishes.
	/// </summary>
	public virtual void LoadLevel() {
		Loading.instance.Open();
	}
}
