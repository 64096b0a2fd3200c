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
		((clickable)transform.FindChild("window/content/button_resume").GetComponent(typeof(clickable))).OnClick = Resume;
		((clickable)transform.FindChild("window/content/button_map").GetComponent(typeof(clickable))).OnClick = Map;
		((clickable)transform.FindChild("window/content/button_options").GetComponent(typeof(clickable))).OnClick = Options;
		((clickable)transform.FindChild("window/content/button_records").GetComponent(typeof(clickable))).OnClick = Records;
		((clickable)transform.FindChild("window/content/button_exit").GetComponent(typeof(clickable))).OnClick = Exit;
		((clickable)transform.FindChild("window/content/button_replay").GetComponent(typeof(clickable))).OnClick = Replay;
		((clickable)transform.FindChild("window/content/button_gamemode").GetComponent(typeof(clickable))).OnClick = GameMode;
	}
	public override void Show() {
		if (LevelController.instance.LevelTime == 0) {
			return;
		}
		clickManager.instance.Lock(transform);
		base.Show();
	}
	public override void Hide() {
		clickManager.instance.Unlock();
		base.Hide();
	}
	public override void Resume() {
		Hide();
	}
	public override void Map() {
		StartCoroutine(fade.instance.In(new Callback(iUI.instance.MapOpen)));
		Hide();
	}
	public override void Options() {
		windowOptions.instance.Show();
	}
	public override void GameMode() {
		windowMode.instance.Show();
	}
	public override void Records() {
		windowTableOfRecords.instance.Show();
	}
	public override void Replay() {
		StartCoroutine(fade.instance.In(new Callback(this.LoadLevel)));
		Hide();
	}
	public override void Exit() {
		StartCoroutine(fade.instance.In(new Callback(iUI.instance.MenuOpen)));
		Hide();
	}
	public override void LoadLevel() {
		Loading.instance.Open();
	}
}
