/*
 * One window serves two uses, picked by the capital flag: a new profile starting from an empty
 * name, or the capital's name starting from its current one. While the window is open, OnGUI
 * copies the typed text into playerName and the label. OK trims the text and either renames the
 * capital or, for an unused name, adds the player, starts and saves a new game and saves the score
 * table.
 */
using System;
using UnityEngine;

[Serializable]
public class windowNewPlayer : ui_window
{
	
	[NonSerialized]
	public static windowNewPlayer instance;
	public string playerName = string.Empty;
	private bool capital;	// naming the capital instead of a new profile
	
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
	}

	public override void Show()
	{
		capital = false;
		Open("UI.NewPlayer", string.Empty);
	}

	public virtual void ShowCapital()
	{
		capital = true;
		Open("UI.CapitalName", Capital.instance.CapitalName);
	}

	public virtual void Open(string header, string s)
	{
		clickManager.instance.Lock(transform);
		SetText("window/header/text", LanguageManager_js.GetText(header));
		playerName = s;
		SetText("window/content/name", playerName);
		base.Show();
	}

	public override void Hide()
	{
		clickManager.instance.Unlock();
		base.Hide();
	}

	// the name is typed into the text field while the window is open
	public virtual void OnGUI()
	{
		if (windowState != WindowState.opened)
		{
			return;
		}
		string s = GUILayout.TextField(playerName, GUILayout.Width(300));
		if (s != playerName)
		{
			playerName = s;
			SetText("window/content/name", playerName);
		}
	}

	public override void Ok()
	{
		// Trimming makes a blank or all-space name do nothing, and the window stays open.
		string s = playerName.Trim();
		if (s == string.Empty)
		{
			return;
		}
		if (capital)
		{
			Capital.instance.SetCapitalName(s);
			Hide();
			return;
		}
		// A name already taken keeps the window open so that another can be typed; the capital is
		// renamed without this check.
		if (Players.instance.AlreadyExist(s))
		{
			return;
		}
		Players.instance.AddNew(s);
		Players.instance.SetMainMenuUserName();
		UserSettings.instance.NewGame();
		UserSettings.instance.Save();
		windowTableOfRecords.instance.SaveScore();
		Hide();
	}

	public override void Cancel()
	{
		// Cancel is refused only for a new profile while no user is active; renaming the capital
		// can always be cancelled.
		if (!capital && Players.instance.ActiveUser == null)
		{
			return;	// the game needs a player
		}
		Hide();
	}

	public virtual void SetText(string path, string s)
	{
		tk2dTextMesh t = (tk2dTextMesh)transform.FindChild(path).GetComponent(typeof(tk2dTextMesh));
		t.text = s;
		t.Commit();
	}
}
