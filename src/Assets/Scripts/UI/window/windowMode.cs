using System;
using UnityEngine;

// the game mode: 1 relaxed (no timer, no stars), 2 normal, 3 expert (the pro time limit)
[Serializable]
public class windowMode : ui_window
{
	
	[NonSerialized]
	public static windowMode instance;
	private bool fromMenu;
	private bool mainCampaign;
	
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
		for (int i = 1; i <= 3; i++)
		{
			int mode = i;
			((clickable)transform.FindChild("window/content/mode" + i).GetComponent(typeof(clickable))).OnClick = _ => Choose(mode);
		}
	}

	// from the main menu: after the choice the map of that campaign opens
	public virtual void Show(bool isMainCampaign)
	{
		fromMenu = true;
		mainCampaign = isMainCampaign;
		Open();
	}

	// from the game: the mode is changed for the level being played
	public override void Show()
	{
		fromMenu = false;
		Open();
	}

	public virtual void Open()
	{
		clickManager.instance.Lock(transform);
		base.Show();
	}

	public override void Hide()
	{
		clickManager.instance.Unlock();
		base.Hide();
	}

	public virtual void Choose(int mode)
	{
		LevelController.instance.Mode = mode;
		Hide();
		if (fromMenu)
		{
			if (mainCampaign)
			{
				StartCoroutine(fade.instance.In(new faded(MenuController.instance.MapOpen)));
			}
			else
			{
				StartCoroutine(fade.instance.In(new faded(MenuController.instance.MapCEOpen)));
			}
		}
	}
}
