using System;
using UnityEngine;

[Serializable]
public class windowProfiles : ui_window
{
	
	[NonSerialized]
	public static windowProfiles instance;
	private UserInfoClass shownUser;
	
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
		((clickable)transform.FindChild("window/footer/button_cancel").GetComponent(typeof(clickable))).OnClick = _ => Cancel();
		((clickable)transform.FindChild("window/footer/button_new").GetComponent(typeof(clickable))).OnClick = _ => New();
		((clickable)transform.FindChild("window/footer/button_delete").GetComponent(typeof(clickable))).OnClick = _ => Delete();
	}

	public override void Show()
	{
		clickManager.instance.Lock(transform);
		shownUser = Players.instance.ActiveUser;
		Players.instance.UpdateSelect();
		base.Show();
	}

	// when the player has changed (chosen or deleted), the menu shows the name and the progress is that profile's;
	// then the menu opens again, as at the start (a loaded save shows the level's panel)
	public override void Hide()
	{
		clickManager.instance.Unlock();
		if (Players.instance.ActiveUser != shownUser)
		{
			shownUser = Players.instance.ActiveUser;
			Players.instance.SetMainMenuUserName();
			UserSettings.instance.Load();
			MenuController.instance.Open();
		}
		base.Hide();
	}

	public override void Ok()
	{
		Players.instance.SetSelectedAsActive();
		Hide();
	}

	public override void Cancel()
	{
		Players.instance.UpdateSelect();
		Hide();
	}

	public virtual void New()
	{
		Hide();
		Players.instance.Add();
	}

	public virtual void Delete()
	{
		windowAreYouDel.instance.Show();
	}
}
