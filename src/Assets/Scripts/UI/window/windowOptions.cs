/*
 * Changes the static config values directly: a change takes effect the moment a pin is dragged or
 * a toggle is clicked, and OK only calls Players.SaveXml and closes. Show first sets every pin and
 * on/off mark from config, so the window matches the current values each time it opens.
 */
using System;
using UnityEngine;

[Serializable]
public class windowOptions : ui_window
{
	
	[NonSerialized]
	public static windowOptions instance;
	public int sliderLength = 200;	// a volume slider's pin runs from x = 0 (silent) to sliderLength (100)
	private Transform content;
	
	public override void Awake()
	{
		instance = this;
		base.Awake();
		// Cached in Awake because Start's handlers and every PlacePin and Check call look their
		// rows up under it.
		content = transform.FindChild("window/content");
	}

	public override void Start()
	{
		if (!Application.isPlaying)
		{
			return;
		}
		((clickable)transform.FindChild("window/footer/button_ok").GetComponent(typeof(clickable))).OnClick = _ => Ok();
		((dragable)content.FindChild("sound/slider/pin").GetComponent(typeof(dragable))).OnDrag = v => SetVolume("sound", v);
		((dragable)content.FindChild("music/slider/pin").GetComponent(typeof(dragable))).OnDrag = v => SetVolume("music", v);
		((dragable)content.FindChild("voice/slider/pin").GetComponent(typeof(dragable))).OnDrag = v => SetVolume("voice", v);
		((clickable)content.FindChild("cursor").GetComponent(typeof(clickable))).OnClick = _ => CustomCursor(!config.CustomCursor);
		((clickable)content.FindChild("fullscreen").GetComponent(typeof(clickable))).OnClick = _ => fullScreen(!config.FullScreen);
		((clickable)content.FindChild("intro").GetComponent(typeof(clickable))).OnClick = _ => { config.showIntro = !config.showIntro; Check("intro", config.showIntro); };
	}

	public override void Show()
	{
		clickManager.instance.Lock(transform);
		UpdateControls();
		base.Show();
	}

	public override void Hide()
	{
		clickManager.instance.Unlock();
		base.Hide();
	}

	public override void Ok()
	{
		// The values were already changed while dragging and clicking; this call stores them.
		Players.instance.SaveXml();
		Hide();
	}

	// a pin dragged to v: keep it on its line, set that volume and apply it to the sounds playing
	public virtual void SetVolume(string row, Vector2 v)
	{
		// Example with sliderLength 200: a drag to x = 130 gives 130 / 200 * 100 = 65, and a drag
		// to x = 260 is clamped to 200 and gives 100.
		float x = Mathf.Clamp(v.x, 0, sliderLength);
		int vol = Mathf.RoundToInt(x / sliderLength * 100);
		if (row == "sound") config.volSnd = vol;
		else if (row == "music") config.volMuz = vol;
		else config.volVoi = vol;
		// The pin is placed from the rounded volume, not from the raw drag point, so it snaps to a
		// whole percent and stays on its line.
		PlacePin(row, vol);
		bgMusic.inst.setVolMus();
	}

	public virtual void PlacePin(string row, int vol)
	{
		Transform pin = content.FindChild(row + "/slider/pin");
		// Volume 65 puts the pin at x = 65 * 200 / 100 = 130; y is reset to 0 and z is kept.
		pin.localPosition = new Vector3(vol * sliderLength / 100f, 0, pin.localPosition.z);
	}

	public virtual void CustomCursor(bool on)
	{
		config.CustomCursor = on;
		cursor.instance.UpdateCursor();
		Check("cursor", on);
	}

	public virtual void fullScreen(bool on)
	{
		config.FullScreen = on;
		Screen.fullScreen = on;
		Check("fullscreen", on);
	}

	// the player's registry keys of the screen mode are dropped, so a new resolution starts clean
	public virtual void ClearReg()
	{
		PlayerPrefs.DeleteAll();
	}

	public virtual void UpdateControls()
	{
		PlacePin("sound", config.volSnd);
		PlacePin("music", config.volMuz);
		PlacePin("voice", config.volVoi);
		Check("cursor", config.CustomCursor);
		Check("fullscreen", config.FullScreen);
		Check("intro", config.showIntro);
	}

	public virtual void Check(string row, bool on)
	{
		// Each toggle row has on and off children, and exactly one of them is shown.
		content.FindChild(row + "/on").active = on;
		content.FindChild(row + "/off").active = !on;
	}
}
