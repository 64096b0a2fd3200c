/*
 * Shows an unlock window for one of three pages, and only when Capital.instance.UnlockPage accepts
 * the page. OK just hides it. Out wins the game, runs the fade, and then hides the window and
 * opens gameplay in the fade callback.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using Object = UnityEngine.Object;


[Serializable]
public class windowCreature : ui_window
{
	
	[NonSerialized]
	public static windowCreature instance;
	
	public override void Awake()
	{
		instance = this;
	}

	public override void Start()
	{
		((clickable)transform.FindChild("window/footer/button_ok").GetComponent(typeof(clickable))).OnClick = _ => Ok();
		((clickable)transform.FindChild("window/footer/button_out").GetComponent(typeof(clickable))).OnClick = _ => Out();
	}

	public virtual void Unlock(int n)
	{
		// Pages 1 to 3 are hidden, then only page n is enabled, the achievement sound plays and
		// the window shows.
		if (Capital.instance.UnlockPage(n))
		{
			((Component)transform.FindChild("window/content/1")).active = false;
			((Component)transform.FindChild("window/content/2")).active = false;
			((Component)transform.FindChild("window/content/3")).active = false;
			((Component)transform.FindChild("window/content/" + n)).active = true;
			bgMusic.inst.play("achivment");
			base.Show();
		}
	}

	public override void Ok()
	{
		Hide();
	}

	public virtual void Out()
	{
		GameController.instance.Win();
		StartCoroutine(fade.instance.In(() => { Hide(); Capital.instance.GameplayOpen(); }));
	}
}
