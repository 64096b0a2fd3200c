/*
 * Show puts the item's translated name in the window, lights the staff pieces up to this one and
 * opens the window under the click lock. The OK button hides it, and once the hide animation ends
 * the item goes to the inventory.
 */
using System;
using UnityEngine;

// the staff that grows piece by piece (posoh1..posoh5): the pieces found before stay in the picture
[System.Serializable]
public class windowItem2 : ui_window {
	[NonSerialized]
	public static windowItem2 instance;
	private string _item = string.Empty;
	public override void Awake() {
		instance = this;
		base.Awake();
	}
	public override void Start() {
		((clickable)transform.FindChild("window/footer/button_ok").GetComponent(typeof(clickable))).OnClick = _ => Ok();
	}
	public override void Show(string item) {
		_item = item;
		tk2dTextMesh text = (tk2dTextMesh)transform.FindChild("window/content/item_name").GetComponent(typeof(tk2dTextMesh));
		text.text = LanguageManager_js.GetText("UI.Item_" + item);
		text.Commit();
		int num = Number(item);
		foreach (Transform t in transform.FindChild("window/content/Front")) {
			// For children posoh1..posoh5, showing posoh3 lights posoh1, posoh2 and posoh3 and
			// hides posoh4 and posoh5.
			t.active = t.name == item || Number(t.name) < num;
		}
		Show();
	}
	public override void Show() {
		clickManager.instance.Lock(transform);
		base.Show();
	}
	public override void Hide() {
		clickManager.instance.Unlock();
		base.Hide();
	}
	public override void Ok() {
		Hide();
	}
	public override void OnWindowShowEnd() {
		bgMusic.inst.play("item_assemble_window");
	}
	public override void OnWindowHideEnd() {
		// The item is added only after the window has closed; clearing _item keeps a second hide
		// from adding it again.
		if (_item != string.Empty) {
			Inventory.instance.Add(_item);
		}
		_item = string.Empty;
	}
	// the piece's number at the end of its name (posoh4 -> 4)
	public static int Number(string s) {
		int i = s.Length;
		while (i > 0 && char.IsDigit(s[i - 1])) i--;
		// A name without trailing digits gives 0, so such a child is lit only when it is the item
		// itself.
		return i < s.Length ? int.Parse(s.Substring(i)) : 0;
	}
}
