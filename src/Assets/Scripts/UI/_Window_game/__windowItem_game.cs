/*
 * A reward window for a received item. Show(item) keeps the item id, fills in its localised name
 * and its "item_" sprite, and then runs the plain Show. That Show locks clicks, makes the box
 * background transparent, sets Time.timeScale from EditorController and shows the window.
 * SetScreen picks one content panel, sets which of its Front sprites are visible, and stores the
 * item's transform as animItem. _OnShow slides that item in, then starts Shake, which starts
 * FireWorks, so SetScreen must run before _OnShow. When the hide finishes, the item is added to
 * Inventory and the stored id is cleared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class windowItem : ui_window {
	[NonSerialized]
	public new static windowItem instance;
	private int p;
	private int count;
	private Transform animItem;
	private string _item;
	public override void Awake() {
		instance = this;
	}
	public override void Start() {
		// _item equal to string.Empty means no pending item; both SetScreen and OnWindowHideEnd
		// test for it.
		_item = string.Empty;
		((clickable)transform.FindChild("window/footer/button_ok").GetComponent(typeof(clickable))).OnClick = _ => Ok();
	}
	/// <summary>
	/// The item id is stored before the texts are filled in, so the later SetScreen and
	/// OnWindowHideEnd see the same item.
	/// </summary>
	public override void Show(string item) {
		_item = item;
		tk2dTextMesh tk2dTextMesh = null;
		tk2dSprite tk2dSprite = null;
		tk2dTextMesh = (tk2dTextMesh)transform.FindChild("window/content/item_name").GetComponent(typeof(tk2dTextMesh));
		tk2dTextMesh.text = LanguageManager_js.GetText("UI.Item_" + item);
		tk2dTextMesh.Commit();
		tk2dSprite = (tk2dSprite)transform.FindChild("window/content/item_image").GetComponent(typeof(tk2dSprite));
		tk2dSprite.SetSprite("item_" + item);
		Show();
	}
	public override void Show() {
		clickManager.instance.Lock(transform);
		int num = 0;
		Color color = ((tk2dSprite)transform.FindChild("window/content/box/back1").GetComponent(typeof(tk2dSprite))).color;
		Color color2;
		float num2;
		// back1 starts fully transparent; Shake later raises its alpha from 0 to 1.
		color.a = num2 = (float)num;
		((tk2dSprite)transform.FindChild("window/content/box/back1").GetComponent(typeof(tk2dSprite))).color = color2 = color;
		Time.timeScale = (float)1 * EditorController.instance.TimeScale;
		base.Show();
	}
	public override void Hide() {
		clickManager.instance.Unlock();
		base.Hide();
	}
	public override void Ok() {
		Hide();
	}
	public virtual void SetScreen(string i) {
		// Every child of content except "box" is turned off. Then the one named by i is turned on
		// below.
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(transform.FindChild("window/content"));
		while (enumerator.MoveNext()) {
			object current = enumerator.Current;
			if (!(current is Transform)) {
				current = RuntimeServices.Coerce(current, typeof(Transform));
			}
			Transform transform = (Transform)current;
			if (((UnityEngine.Object)transform).name != "box") {
				transform.active = false;
				UnityRuntimeServices.Update(enumerator, transform);
			}
		}
		Transform transform2 = this.transform.FindChild("window/content/" + i);
		transform2.active = true;
		int num = 0;
		// The last character of the item id is read as a level number. For example, "sword3" gives
		// 3. If parsing throws, num stays 0.
		if (_item != string.Empty) {
			try {
				num = UnityBuiltins.parseInt(_item.Substring(_item.Length - 1));
			} catch (Exception) {
			}
		}
		Component[] componentsInChildren = transform2.FindChild("Front").GetComponentsInChildren(typeof(tk2dSprite), true);
		int i2 = 0;
		while (i2 < ((System.Array)componentsInChildren).Length) {
			// When num is 0, every Front sprite is hidden. Otherwise a sprite whose name ends in a
			// digit below num is shown. With num 3, names ending in 1 or 2 are shown and one
			// ending in 3 is hidden, which includes the item itself until _OnShow turns it on. A
			// name whose last character fails to parse is shown.
			if (num == 0) {
				((tk2dSprite)componentsInChildren[i2]).transform.active = false;
			} else {
				try {
					int num2 = UnityBuiltins.parseInt(((UnityEngine.Object)componentsInChildren[i2]).name.Substring(((UnityEngine.Object)componentsInChildren[i2]).name.Length - 1));
					((tk2dSprite)componentsInChildren[i2]).transform.active = num2 < num;
				} catch (Exception) {
					((tk2dSprite)componentsInChildren[i2]).transform.active = true;
				}
			}
			int num3;
			i2 = (num3 = i2) + 1;
		}
		MonoBehaviour.print(_item);
		// _OnShow, Shake and FireWorks run in sequence from this transform, so this assignment
		// must come first.
		animItem = transform2.FindChild("Front/" + _item);
	}
	/// <summary>
	/// The achievement music starts only once the show has finished.
	/// </summary>
	public override void OnWindowShowEnd() {
		bgMusic.inst.play("achivment");
	}
	/// <summary>
	/// The item reaches Inventory only when the hide finishes. Clearing _item afterwards keeps a
	/// later hide with no new Show from adding it again.
	/// </summary>
	public override void OnWindowHideEnd() {
		if (_item != string.Empty) {
			Inventory.instance.Add(_item);
		}
		_item = string.Empty;
	}
	public virtual IEnumerator _OnShow() {
		Keyframe[] array = new Keyframe[3];
		// The curve is built from the height read before the loop, so the item rises 500 units by
		// the halfway point and comes back to where it started.
		array[0] = new Keyframe(0, animItem.localPosition.y);
		array[1] = new Keyframe(0.5f, animItem.localPosition.y + 500);
		array[2] = new Keyframe(1, animItem.localPosition.y);
		AnimationCurve anim = new AnimationCurve(array);
		animItem.active = true;
		float x = animItem.localPosition.x;
		tk2dSprite spr = (tk2dSprite)animItem.GetComponent(typeof(tk2dSprite));
		float tmr = 0;
		while (tmr < 1) {
			tmr += Time.deltaTime;
			float num;
			// Alpha follows a smoothstep of the timer, so the fade-in eases at both ends.
			float num2 = num = Mathf.SmoothStep((float)0, (float)1, tmr);
			Color color;
			Color color2 = color = spr.color;
			float a;
			color2.a = a = num2;
			Color color3;
			spr.color = color3 = color2;
			float num3;
			// Lerp clamps its factor to 1, so the final frame lands exactly on the original x even
			// when tmr overshoots 1. The item starts 3000 units to the left.
			float num4 = num3 = Mathf.Lerp(x - (float)3000, x, tmr);
			Vector3 localPosition;
			Vector3 vector = localPosition = animItem.localPosition;
			float x2;
			vector.x = x2 = num4;
			Vector3 localPosition2;
			animItem.localPosition = localPosition2 = vector;
			float num5;
			float num6 = num5 = anim.Evaluate(tmr);
			Vector3 localPosition3;
			Vector3 vector2 = localPosition3 = animItem.localPosition;
			float y;
			vector2.y = y = num6;
			Vector3 localPosition4;
			animItem.localPosition = localPosition4 = vector2;
			yield return null;
		}
		StartCoroutine(Shake());
	}
	public virtual IEnumerator Shake() {
		Transform w = this.transform.FindChild("window");
		tk2dSprite back = (tk2dSprite)w.FindChild("content/box/back1").GetComponent(typeof(tk2dSprite));
		float tmr = 0;
		while (tmr < 1) {
			// The timer runs at double speed, so the shake and the background fade take about half
			// a second.
			tmr += Time.deltaTime * 2;
			float num;
			float num2 = num = tmr;
			Color color;
			Color color2 = color = back.color;
			float a;
			color2.a = a = num2;
			Color color3;
			back.color = color3 = color2;
			float num3;
			// A sine wobble whose amplitude falls linearly from 4 to 0. For example, at tmr = 0.5
			// the amplitude is 2.
			float num4 = num3 = Mathf.Sin(tmr * 30f) * ((float)4 - (float)4 * tmr);
			Vector3 localPosition;
			Vector3 vector = localPosition = w.localPosition;
			float y;
			vector.y = y = num4;
			Vector3 localPosition2;
			w.localPosition = localPosition2 = vector;
			yield return null;
		}
		// The window is put back at the local origin, since the last frame can leave a small
		// offset once tmr passes 1.
		w.localPosition = new Vector3((float)0, (float)0, (float)0);
		StartCoroutine(FireWorks());
	}
	/// <summary>
	/// Three particle emitters fire one second apart, each with a firework sound.
	/// </summary>
	public virtual IEnumerator FireWorks() {
		Transform f1 = transform.FindChild("window/fw1");
		Transform f2 = transform.FindChild("window/fw2");
		Transform f3 = transform.FindChild("window/fw3");
		ParticleEmitter p1 = (ParticleEmitter)f1.GetComponent(typeof(ParticleEmitter));
		ParticleEmitter p2 = (ParticleEmitter)f2.GetComponent(typeof(ParticleEmitter));
		ParticleEmitter p3 = (ParticleEmitter)f3.GetComponent(typeof(ParticleEmitter));
		p1.Emit();
		bgMusic.inst.playforce("firework");
		yield return new WaitForSeconds(1f);
		p2.Emit();
		bgMusic.inst.playforce("firework");
		yield return new WaitForSeconds(1f);
		p3.Emit();
		bgMusic.inst.playforce("firework");
		yield return new WaitForSeconds(1f);
	}
}
