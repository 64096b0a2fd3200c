/*
 * A modal info window whose Show and Hide lock and unlock clicks to it. Its OK button closes it
 * through iUI.instance.HideInfoTable.
 */
using System;
using UnityEngine;

[System.Serializable]
public class windowInfo : ui_window {
	[NonSerialized]
	public new static windowInfo instance;
	public override void Awake() {
		instance = this;
	}
	public override void Start() {
		if (!Application.isPlaying) {
			return;
		}
		((clickable)transform.FindChild("window/footer/button_ok").GetComponent(typeof(clickable))).OnClick = _ => Ok();
	}
	public override void Show() {
		clickManager.instance.Lock(transform);
		base.Show();
	}
	public override void Hide() {
		clickManager.instance.Unlock();
		base.Hide();
	}
	/// <summary>
	/// Closing is routed through iUI.instance.HideInfoTable.
	/// </summary>
	public override void Ok() {
		iUI.instance.HideInfoTable();
	}
}
