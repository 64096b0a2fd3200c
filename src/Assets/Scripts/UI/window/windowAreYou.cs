/*
 * Quit-confirmation dialog. While shown it locks clicks to itself, OK hides it and quits the
 * application, and Cancel only hides it.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Object = UnityEngine.Object;


[Serializable]
public class windowAreYou : ui_window
{
	
	[NonSerialized]
	public static windowAreYou instance;
	
	public override void Awake()
	{
		instance = this;
	}

	public override void Start()
	{
		if (!Application.isPlaying)
		{
			return;
		}
		((clickable)transform.FindChild("window/footer/button_ok").GetComponent(typeof(clickable))).OnClick = _ => Ok();
		((clickable)transform.FindChild("window/footer/button_cancel").GetComponent(typeof(clickable))).OnClick = _ => Cancel();
	}

	/// <summary>
	/// Clicks are locked to this window before the base show, and Hide releases the lock.
	/// </summary>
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
		Application.Quit();
	}

	public override void Cancel()
	{
		Hide();
	}
}
