/*
 * A paged help window that shows one page at a time, with page 1 of 4 on open. Start connects the
 * OK, close, left-arrow and right-arrow buttons to their handlers. Show resets the page state and
 * draws it before calling base.Show. The arrows move the page within 1..count and redraw. Show and
 * Hide pair clickManager Lock with Unlock.
 */
using System;
using UnityEngine;

[System.Serializable]
public class windowHelp : ui_window {
	[NonSerialized]
	public new static windowHelp instance;
	private int p;
	private int count;
	public override void Awake() {
		instance = this;
	}
	public override void Start() {
		// Outside play mode Start returns early, so no button handlers are attached while editing.
		if (!Application.isPlaying) {
			return;
		}
		((clickable)transform.FindChild("window/footer/button_ok").GetComponent(typeof(clickable))).OnClick = _ => Ok();
		((clickable)transform.FindChild("window/header/button_x").GetComponent(typeof(clickable))).OnClick = _ => Hide();
		((clickable)transform.FindChild("window/footer/arrow_left").GetComponent(typeof(clickable))).OnClick = _ => Left();
		((clickable)transform.FindChild("window/footer/arrow_right").GetComponent(typeof(clickable))).OnClick = _ => Right();
	}
	public override void Show() {
		clickManager.instance.Lock(transform);
		// Each open starts again from the first page, whatever page was showing when the window
		// was last closed.
		p = 1;
		count = 4;
		SetScreen();
		base.Show();
	}
	public override void Hide() {
		clickManager.instance.Unlock();
		base.Hide();
	}
	public override void Ok() {
		Hide();
	}
	public virtual void SetScreen() {
		// Only the child named "p" plus the current page stays active. For example, with p = 3 and
		// count = 4, only p3 is shown and the footer reads "3/4".
		for (int i = 1; i <= count; i++) {
			transform.FindChild("window/content/p" + i.ToString()).active = i == p;
		}
		tk2dTextMesh tk2dTextMesh = (tk2dTextMesh)transform.FindChild("window/footer/count/text").GetComponent(typeof(tk2dTextMesh));
		tk2dTextMesh.text = p.ToString() + "/" + count.ToString();
		tk2dTextMesh.Commit();
	}
	public virtual void Right() {
		// There is no wraparound: on the last page Right leaves p unchanged but still redraws.
		if (p < count) {
			int num;
			num = p;
			p = num + 1;
		}
		SetScreen();
	}
	public virtual void Left() {
		if (p > 1) {
			int num;
			num = p;
			p = num - 1;
		}
		SetScreen();
	}
}
