/*
 * Drives the achievements window, a scrollable list of achievement rows inside a clipped frame.
 * Awake caches the list's sprites and text meshes and maps each row name to an achievement name.
 * OnWindowBecameActive fills each row's description and progress and sets everything to
 * transparent. OnWindowShowEnd moves the list to the scroll layer and starts FadeIn, which tints
 * the icons and raises alpha over about half a second. Each frame, Update lets the mouse wheel
 * move the slider pin, and a pin drag does the same. Both paths move the scroll panel, and Update
 * also fits the clip camera's viewport to the frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using Object = UnityEngine.Object;
using Array = System.Array;


[Serializable]
public class windowAchivments : ui_window
{
	
	[NonSerialized]
	public static windowAchivments instance;
	private dragable slider;
	private Transform pin;
	private Transform scroll;
	private int pinPos;
	private tk2dCamera clipCam;
	private tk2dSlicedSprite frame;
	private Transform back;
	/// <summary>
	/// Sprites and text meshes under the list, inactive ones included; the whole set is faded
	/// together in OnWindowBecameActive and FadeIn.
	/// </summary>
	private Component[] listSpr;
	private Component[] listTxt;
	/// <summary>
	/// Maps a row object's name to the achievement name that Achievements is queried with. Built
	/// only in play mode.
	/// </summary>
	private Dictionary<string, string> achName;
	
	/// <summary>
	/// Caches references to the scene objects first, so edit mode also has them, and then builds
	/// achName only when playing.
	/// </summary>
	public override void Awake()
	{
		instance = this;
		back = transform.FindChild("window");
		clipCam = (tk2dCamera)GameObject.Find("/2D").transform.FindChild("cam_scroll").GetComponent(typeof(tk2dCamera));
		frame = (tk2dSlicedSprite)transform.FindChild("window/content/clip").GetComponent(typeof(tk2dSlicedSprite));
		listSpr = transform.FindChild("window/content/List").GetComponentsInChildren(typeof(tk2dBaseSprite), true);
		listTxt = transform.FindChild("window/content/List").GetComponentsInChildren(typeof(tk2dTextMesh), true);
		if (!Application.isPlaying)
		{
			return;
		}
		achName = new Dictionary<string, string>();
		int i = 0;
		Component[] componentsInChildren = transform.FindChild("window/content/List").GetComponentsInChildren(typeof(tk2dTextMesh), true);
		int num = ((Array)componentsInChildren).Length;
		while (i < num)
		{
			// Each row's "t1" text supplies that row's achievement name.
			if (((tk2dTextMesh)componentsInChildren[i]).name == "t1")
			{
				// Drops the first 13 characters of the title text, so every "t1" text must be at
				// least 13 characters long or Substring throws.
				achName[((tk2dTextMesh)componentsInChildren[i]).transform.parent.name] = ((tk2dTextMesh)componentsInChildren[i]).text.Substring(13);
			}
			i++;
		}
	}

	public override void Start()
	{
		if (!Application.isPlaying)
		{
			return;
		}
		((clickable)transform.FindChild("window/footer/button_ok").GetComponent(typeof(clickable))).OnClick = _ => Close();
		slider = (dragable)transform.FindChild("window/content/slider").GetComponent(typeof(dragable));
		// A slider drag routes to Drag, which ignores the delta and reads the mouse position
		// itself.
		slider.OnDrag = (Action<Vector2>)Drag;
		pin = slider.transform.FindChild("pin");
		scroll = transform.FindChild("window/content/List/ScrollPanel");
	}

	public override void Close()
	{
		Hide();
	}

	/// <summary>
	/// Puts the pin at the mouse's world y, clamps it to the track in local space, then maps the
	/// pin onto the scroll panel's offset.
	/// </summary>
	public virtual void Drag(Vector2 v)
	{
		float y = iUI.instance.camUI.ScreenToWorldPoint(Input.mousePosition).y;
		Vector3 position = pin.position;
		float y2 = (position.y = y);
		Vector3 vector4 = (pin.position = position);
		// Local y -20 is the top of the track and -430 is the bottom, a span of 410.
		float y3 = Mathf.Clamp(pin.localPosition.y, -430f, -20f);
		Vector3 vector5 = pin.localPosition;
		float y4 = (vector5.y = y3);
		Vector3 vector7 = (pin.localPosition = vector5);
		// Maps the 410-unit track linearly onto 0..1860 of scroll. For example, pin -20 gives 0,
		// pin -225 gives 930 and pin -430 gives 1860.
		float y5 = -(pin.localPosition.y + 20f) / 410f * 1860f;
		Vector3 vector8 = scroll.localPosition;
		float y6 = (vector8.y = y5);
		Vector3 vector10 = (scroll.localPosition = vector8);
	}

	public override void Update()
	{
		base.Update();
		// A closed window skips both the scrolling and the clip-viewport update.
		if (windowState == WindowState.closed)
		{
			return;
		}
		float axis = Input.GetAxis("Mouse ScrollWheel");
		if (!RuntimeServices.EqualityOperator(scroll, 0))
		{
			// Each wheel axis unit moves the pin 50 world units, and the clamp and mapping below
			// match Drag.
			float y = pin.position.y + axis * 50f;
			Vector3 position = pin.position;
			float y2 = (position.y = y);
			Vector3 vector3 = (pin.position = position);
			float y3 = Mathf.Clamp(pin.localPosition.y, -430f, -20f);
			Vector3 vector4 = pin.localPosition;
			float y4 = (vector4.y = y3);
			Vector3 vector6 = (pin.localPosition = vector4);
			float y5 = -(pin.localPosition.y + 20f) / 410f * 1860f;
			Vector3 vector7 = scroll.localPosition;
			float y6 = (vector7.y = y5);
			Vector3 vector9 = (scroll.localPosition = vector7);
		}
		float num = (float)Screen.width / 1366f;
		float num2 = (float)Screen.height / 768f;
		Vector2 dimensions = frame.dimensions;
		float x = iUI.instance.camUI.WorldToScreenPoint(((Component)frame).transform.position).x;
		float y7 = iUI.instance.camUI.WorldToScreenPoint(((Component)frame).transform.position).y;
		// Border in frame units, half on each side, so a 400x300 frame at 1366x768 gives a 380x280
		// viewport inset by 10.
		int num3 = 20;
		float num4 = dimensions.x - (float)num3;
		float num5 = dimensions.y - (float)num3;
		float num6 = 1f / ((float)Screen.width / 1366f);
		float num7 = 1f / ((float)Screen.height / 768f);
		// The frame's screen position and the height scale (screen height / 768) give the
		// viewport. The height scale applies to both axes, and the integer-divided offsets are 0
		// at a 1366x768 screen.
		clipCam.viewportRegion = new Vector4((1366 - Screen.width) / 2 + x - dimensions.x / 2f * num2 + (float)(num3 / 2) * num2, (768 - Screen.height) / 2 + y7 - dimensions.y / 2f * num2 + (float)(num3 / 2) * num2, num4 * num2, num5 * num2);
	}

	/// <summary>
	/// Fills each listed achievement's description and progress bar from its current level, then
	/// sets every list sprite and text to alpha 0 so FadeIn can bring them back.
	/// </summary>
	public override void OnWindowBecameActive()
	{
		tk2dTextMesh tk2dTextMesh = null;
		string text2 = null;
		int num = default(int);
		string text3 = null;
		int i = default(int);
		// Each pair holds a row object name and an achievement name. Only these rows get a
		// description and progress here.
		string[][] array2 = new string[][]
		{
			new string[] { "a9", "Collector" },
			new string[] { "a10", "Richman" },
			new string[] { "a11", "Waterboy" },
			new string[] { "a12", "Woodcutter" },
			new string[] { "a13", "Wizard" },
			new string[] { "a14", "Repairman" },
			new string[] { "a15", "Modernizer" },
			new string[] { "a17", "Hero" },
			new string[] { "a18", "Fanat" }
		};
		// Progress percentage per level. Level indexes this array, so it must be 0 to 3 here.
		int[] array3 = new int[] { 0, 33, 66, 100 };
		int j = 0;
		string[][] array4 = array2;
		int num2 = ((Array)array4).Length;
		while (j < num2)
		{
			i = Achievements.instance.GetAchievementLevel(array4[j][1]);
			string[] array5 = array2[j];
			text2 = LanguageManager_js.GetText("Achievements." + array5[1] + "_desc");
			num = text2.IndexOf("(");
			// The part in parentheses lists the thresholds separated by spaces, minus the
			// brackets. A description "X N (10 50 100)" gives ["10","50","100"].
			string[] array6 = text2.Substring(num + 1, text2.Length - num - 2).Split(new char[] { ' ' });
			// Cuts off the character before "(" and swaps N for the threshold at the current
			// level, capped at index 2. In the example, level 1 gives "X 50" and level 3 gives "X
			// 100".
			text3 = text2.Substring(0, num - 1).Replace("N", array6[(i < 3) ? i : 2]);
			Transform transform2 = transform.FindChild("window/content/List/ScrollPanel/" + array5[0] + "/t2");
			tk2dTextMesh tk2dTextMesh2 = (tk2dTextMesh)transform2.GetComponent(typeof(tk2dTextMesh));
			tk2dTextMesh2.text = text3;
			tk2dTextMesh2.Commit();
			((tk2dBaseSprite)transform2.parent.FindChild("window/open").GetComponent(typeof(tk2dBaseSprite))).color = new Color(0.25f, 0.25f, 0.25f, 1f);
			progressbar progressbar = (progressbar)transform2.parent.FindChild("window/open/progress").GetComponent(typeof(progressbar));
			progressbar.Progress = array3[i];
			j++;
		}
		int num3 = 0;
		Component[] array7 = listSpr;
		int num4 = ((Array)array7).Length;
		// Alpha 0 for every sprite. Progress bars get Circle() after the colour change, as FadeIn
		// does on each step.
		while (num3 < num4)
		{
			int num5 = 0;
			Color color = ((tk2dBaseSprite)array7[num3]).color;
			float num6 = (color.a = num5);
			Color color3 = (((tk2dBaseSprite)array7[num3]).color = color);
			progressbar progressbar2 = (progressbar)((tk2dBaseSprite)array7[num3]).GetComponent(typeof(progressbar));
			if ((bool)progressbar2)
			{
				progressbar2.Circle();
			}
			num3++;
		}
		IEnumerator enumerator = listTxt.GetEnumerator();
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is tk2dTextMesh))
			{
				current = RuntimeServices.Coerce(current, typeof(tk2dTextMesh));
			}
			tk2dTextMesh = (tk2dTextMesh)current;
			int num7 = 0;
			Color color2 = tk2dTextMesh.color;
			float num8 = (color2.a = num7);
			Color color4 = (tk2dTextMesh.color = color2);
		}
	}

	public override void OnWindowShowEnd()
	{
		// Only after the show finishes is the list moved to the "scroll" layer and the fade-in
		// started.
		axiTools.SetLayerRecursively(transform.FindChild("window/content/List").gameObject, LayerMask.NameToLayer("scroll"));
		StartCoroutine(FadeIn());
	}

	/// <summary>
	/// First tints each row icon in the scroll panel, then raises list alpha each frame until tmr
	/// reaches 1.
	/// </summary>
	public virtual IEnumerator FadeIn()
	{
		float tmr = 0f;
		Transform[] ttt = new Transform[0];
		Transform t = null;
		IEnumerator enumerator = ((Component)transform.FindChild("window/content/List/ScrollPanel")).transform.GetEnumerator();
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is Transform))
			{
				current = RuntimeServices.Coerce(current, typeof(Transform));
			}
			t = (Transform)current;
			ttt = (Transform[])RuntimeServices.AddArrays(typeof(Transform), ttt, new Transform[1] { t });
			UnityRuntimeServices.Update(enumerator, t);
			tk2dSprite spr2 = (tk2dSprite)((Component)t.FindChild("window/open/img")).GetComponent(typeof(tk2dSprite));
			UnityRuntimeServices.Update(enumerator, t);
			// The row's name must be a key in achName, or the lookup throws.
			int Level = Achievements.instance.GetAchievementLevel(achName[((Object)t).name]);
			// The next line makes the icon white when the level is 3, or when the achievement is
			// open at level -1. Any other case gets dark grey.
			UnityRuntimeServices.Update(enumerator, t);
			((tk2dBaseSprite)spr2).color = ((!Achievements.instance.IsAchievementOpen(achName[((Object)t).name]) || Level != -1) && Level != 3) ? new Color(0.25f, 0.25f, 0.25f, 1f) : Color.white;
			UnityRuntimeServices.Update(enumerator, t);
		}
		while (tmr < 1f)
		{
			// The timer gains 2 per second, so the fade takes about 0.5 s, and alpha is tmr
			// clamped to 0..1.
			tmr += Time.deltaTime * 2f;
			int i = 0;
			Component[] array = listSpr;
			int num = ((Array)array).Length;
			while (i < num)
			{
				float r;
				float num2 = r = Mathf.Clamp(tmr, 0f, 1f);
				Color color2;
				Color color = (color2 = ((tk2dBaseSprite)array[i]).color);
				float num3 = (color.a = num2);
				Color color4 = (((tk2dBaseSprite)array[i]).color = color);
				progressbar progressbar = (progressbar)((tk2dBaseSprite)array[i]).GetComponent(typeof(progressbar));
				if ((bool)progressbar)
				{
					progressbar.Circle();
				}
				i++;
			}
			int j = 0;
			Component[] array2 = listTxt;
			int num4 = ((Array)array2).Length;
			while (j < num4)
			{
				float w;
				float num5 = w = Mathf.Clamp(tmr, 0f, 1f);
				Color color5;
				Color color3 = (color5 = ((tk2dTextMesh)array2[j]).color);
				float num6 = (color3.a = num5);
				Color color6 = (((tk2dTextMesh)array2[j]).color = color3);
				j++;
			}
			yield return null;
		}
	}
}
