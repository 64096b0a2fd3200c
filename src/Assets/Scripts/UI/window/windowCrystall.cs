/*
 * ShowCrystall is a coroutine a caller can yield on. It waits for any earlier showing to close,
 * lights one crystal, plays the achievement sound and opens the window under the click lock until
 * OK closes it.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class windowCrystall : ui_window
{
	
	[NonSerialized]
	public static windowCrystall instance;
	
	public override void Awake()
	{
		instance = this;
		base.Awake();
	}

	public override void Start()
	{
		if (!Application.isPlaying)
		{
			return;
		}
		((clickable)transform.FindChild("window/footer/button_ok").GetComponent(typeof(clickable))).OnClick = _ => Ok();
	}

	// shows the n-th of the five crystals (window/content/1..5) and runs until the window is closed again
	public virtual IEnumerator ShowCrystall(int n)
	{
		// A crystal still on screen is left to close before this one replaces its content.
		while (windowState != WindowState.closed)
		{
			yield return null;
		}
		// Only child n stays lit; an n outside 1..5 leaves all five hidden.
		for (int i = 1; i <= 5; i++)
		{
			transform.FindChild("window/content/" + i).active = i == n;
		}
		bgMusic.inst.play("achivment");
		Show();
		while (windowState != WindowState.closed)
		{
			yield return null;
		}
	}

	public override void Show()
	{
		clickManager.instance.Lock(transform);
		base.Show();
	}

	public override void Hide()
	{
		clickManager.instance.Unlock();
		base.Hide();
	}

	public override void Ok()
	{
		Hide();
	}
}
