/*
 * A modal info window whose content is either a morph picture or a book panel, never both.
 * Show(index) enables the morph panel and turns on at most one of six images, picked by integer
 * division of index minus one by four. ShowBook swaps the panels. Both lock clicks to this window
 * before showing. OK goes through iUI.instance.HideInfoMorph rather than calling Hide directly.
 */
using System;
using UnityEngine;

[System.Serializable]
public class windowInfoMorph : ui_window {
	[NonSerialized]
	public new static windowInfoMorph instance;
	public override void Awake() {
		instance = this;
	}
	public override void Start() {
		if (!Application.isPlaying) {
			return;
		}
		((clickable)transform.FindChild("window/footer/button_ok").GetComponent(typeof(clickable))).OnClick = _ => Ok();
	}
	public virtual void Show(int index) {
		clickManager.instance.Lock(transform);
		transform.FindChild("window/content/morph").active = true;
		transform.FindChild("window/content/book").active = false;
		// Indexes 1–4 choose img1, 5–8 choose img2, up to 21–24 for img6. For example, index 7
		// gives 6/4 = 1, so img2. C# division truncates toward zero, so index 0 gives -1/4 = 0 and
		// also shows img1. Index 25 or more leaves every image off.
		transform.FindChild("window/content/morph/img1").active = (int)((index - 1) / 4) == 0;
		transform.FindChild("window/content/morph/img2").active = (int)((index - 1) / 4) == 1;
		transform.FindChild("window/content/morph/img3").active = (int)((index - 1) / 4) == 2;
		transform.FindChild("window/content/morph/img4").active = (int)((index - 1) / 4) == 3;
		transform.FindChild("window/content/morph/img5").active = (int)((index - 1) / 4) == 4;
		transform.FindChild("window/content/morph/img6").active = (int)((index - 1) / 4) == 5;
		base.Show();
	}
	/// <summary>
	/// Only the panels are switched here; the img children keep whatever state the last Show(index)
	/// gave them.
	/// </summary>
	public virtual void ShowBook() {
		clickManager.instance.Lock(transform);
		transform.FindChild("window/content/morph").active = false;
		transform.FindChild("window/content/book").active = true;
		base.Show();
	}
	public override void Hide() {
		clickManager.instance.Unlock();
		base.Hide();
	}
	/// <summary>
	/// Closing is routed through iUI.instance.HideInfoMorph.
	/// </summary>
	public override void Ok() {
		iUI.instance.HideInfoMorph();
	}
}
