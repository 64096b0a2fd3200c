/*
 * Tutorial popup window. Awake wires the close button and a "don't show again" checkbox, and
 * hovering either one lights its "hl" sprite. Clicking the checkbox flips the shared flag on
 * Tutorial.instance and redraws the checkbox. Clicks are locked through axiTools while the show
 * runs, and closing hides the window before telling Tutorial to close.
 */
using UnityEngine;
using System;

[Serializable]
public class windowTutorial : ui_window {

	[NonSerialized]
	public static windowTutorial instance;

	private Transform checkbox;
	private Transform btn;

	public override void Awake() {

		instance = this;

		var bt = (clickable)transform.FindChild("window/header/button_x").GetComponent(typeof(clickable));
		bt.OnClick = _ => Close();
		bt.OnIn = btnIn;
		bt.OnOut = _ => btnOut();

		checkbox = transform.FindChild("window/content/dontshow/cb");
		bt = (clickable)checkbox.GetComponent(typeof(clickable));
		bt.OnIn = btnIn;
		bt.OnOut = _ => btnOut();
		bt.OnClick = _ => Switch();

		base.OnEnable();

	}

	public virtual void btnIn(GameObject ob) {
		// Only one button stays highlighted: the previous one is dimmed before the new one is
		// stored.
		if(btn) btnOut();
		btn = ob.transform;
		
		// Only the alpha changes, so the sprite keeps its tint. Alpha 1 shows the highlight and
		// btnOut sets it back to 0.
		Color c = btn.FindChild("hl").GetComponent<tk2dSprite>().color;
		c.a = 1;
		btn.FindChild("hl").GetComponent<tk2dSprite>().color = c;
	}

	public virtual void btnOut() {
		Color c = btn.FindChild("hl").GetComponent<tk2dSprite>().color;
		c.a = 0;
		btn.FindChild("hl").GetComponent<tk2dSprite>().color = c;
		btn = null;
	}

	public virtual void Switch() {
		Tutorial.instance.dontshowagain = !Tutorial.instance.dontshowagain;
		Check();
	}

	public virtual void Check() {
		// Exactly one of the on/off children is active, matching the flag.
		checkbox.FindChild("on").active = Tutorial.instance.dontshowagain;
		checkbox.FindChild("off").active = !Tutorial.instance.dontshowagain;
	}

	public override void Show() {
		ShowWithoutFade ();
	}

	public override void OnWindowShowBegin() {
		axiTools.Lock(true);
	}

	public override void OnWindowShowEnd() {
		axiTools.Lock(false);
	}

	public override void Hide()
	{
		base.Hide ();
	}

	public override void Close() {
		// Tutorial is closed only in the hide callback, after the window has finished hiding.
		Hide( () => Tutorial.instance.Close() );
	}


}
