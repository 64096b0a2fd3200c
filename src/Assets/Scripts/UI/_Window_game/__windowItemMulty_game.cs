/*
 * Show records each found part in a list that is kept until Reset, picks the part's family by name
 * prefix, lights that family's screen with the parts found so far and opens the window under the
 * click lock. Once the family has enough parts, the assembly sound plays and, after the hide
 * animation, the whole item goes to the inventory.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// an item put together from parts found on the level: the window shows the parts found so far,
// and when the last one is found the whole item goes to the inventory
[System.Serializable]
public class windowItemMulty : ui_window {
	[NonSerialized]
	public static windowItemMulty instance;
	/// <summary>
	/// The three arrays run in step: a part whose name starts with family[i] counts toward
	/// whole[i], which needs parts[i] found parts.
	/// </summary>
	private static readonly string[] family = { "staff", "vint", "altarcrystall", "ore", "L06ceBush", "L01ce", "glasses" };
	private static readonly string[] whole = { "staff", "zeppelinvint", "altarcrystall", "ore", "L06ceBerries", "L01ceEquipment", "glasses" };
	private static readonly int[] parts = { 3, 3, 4, 3, 4, 3, 3 };
	private List<string> collected = new List<string>();
	private string _item = string.Empty;
	private int _family = -1;
	public override void Awake() {
		instance = this;
		base.Awake();
	}
	public override void Start() {
		((clickable)transform.FindChild("window/footer/button_ok").GetComponent(typeof(clickable))).OnClick = _ => Ok();
	}
	public override void Show(string item) {
		_item = item;
		// The first prefix that fits wins. -1 means no family, and the item is then its own
		// screen, name and inventory entry.
		_family = Array.FindIndex(family, f => item.StartsWith(f));
		if (!collected.Contains(item)) collected.Add(item);
		string screen = _family >= 0 ? family[_family] : item;
		tk2dTextMesh text = (tk2dTextMesh)transform.FindChild("window/content/item_name").GetComponent(typeof(tk2dTextMesh));
		text.text = LanguageManager_js.GetText("UI.Item_" + (_family >= 0 ? whole[_family] : item));
		text.Commit();
		foreach (Transform t in transform.FindChild("window/content")) {
			if (t.name != "box" && t.name != "item_name") t.active = t.name == screen;
		}
		foreach (Transform t in transform.FindChild("window/content/" + screen + "/Front")) {
			t.active = collected.Contains(t.name);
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
	public virtual bool Complete() {
		// Example: with ore1 and ore2 found, 2 < 3, so nothing is added; ore3 makes it 3 and the
		// ore is complete. An item outside every family is complete at once.
		return _family < 0 || collected.FindAll(s => s.StartsWith(family[_family])).Count >= parts[_family];
	}
	public override void OnWindowShowEnd() {
		bgMusic.inst.play(Complete() ? "item_assemble_window" : "item_window");
	}
	public override void OnWindowHideEnd() {
		if (_item != string.Empty && Complete()) {
			Inventory.instance.Add(_family >= 0 ? whole[_family] : _item);
		}
		_item = string.Empty;
	}
	// a new level: no parts found yet
	public virtual void Reset() {
		collected.Clear();
	}
}
