/*
 * Turns a neutral roots object from its broken look into its worked look once the Mirtessa unit
 * heals it. Initialize pairs level 0 with the Broken child and level 1 with the Worked child.
 * rootType picks which of six numbered variants is visible under both children. MirtessaReached
 * puts Mirtessa into its heal state and starts a timer coroutine; when the timer ends,
 * MirtessaFinished sets Level to 1 and AnimFade cross-fades the two children.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Color = UnityEngine.Color;
using Time = UnityEngine.Time;
using Debug = UnityEngine.Debug;

[Serializable]
public class @NeutralTwistedRoots : Building, INeutral
{
	/// <summary>
	/// Backing value of rootType; 0 to 5 select the numbered children 1 to 6.
	/// </summary>
	private int _roottype;
	
	public @NeutralTwistedRoots()
	{
	}
	
	public override void Start()
	{
		base.Start();
	}
	
	public override void Initialize()
	{
		this.AccessLevels = new int[]{0, 1};
		Transform broken = this.transform.FindChild("Broken");
		Transform worked = this.transform.FindChild("Worked");
		this.ObjectLevels = new Transform[]{broken, worked};
		this.Level = 0;
		this.LevelMax = this.MaxAccessLevels;
	}
	
	/// <summary>
	/// Setting this shows only the matching variant: 3 enables Broken/4 and Worked/4 and loads
	/// colliders from _colliders3, while 0 uses plain _colliders. A value outside 0 to 5 leaves all
	/// six pairs hidden.
	/// </summary>
	public virtual int rootType
	{
		get
		{
			return this._roottype;
		}
		set
		{
			this._roottype = value;
			this.transform.FindChild("Broken/1").active = this._roottype == 0;
			this.transform.FindChild("Worked/1").active = this._roottype == 0;
			this.transform.FindChild("Broken/2").active = this._roottype == 1;
			this.transform.FindChild("Worked/2").active = this._roottype == 1;
			this.transform.FindChild("Broken/3").active = this._roottype == 2;
			this.transform.FindChild("Worked/3").active = this._roottype == 2;
			this.transform.FindChild("Broken/4").active = this._roottype == 3;
			this.transform.FindChild("Worked/4").active = this._roottype == 3;
			this.transform.FindChild("Broken/5").active = this._roottype == 4;
			this.transform.FindChild("Worked/5").active = this._roottype == 4;
			this.transform.FindChild("Broken/6").active = this._roottype == 5;
			this.transform.FindChild("Worked/6").active = this._roottype == 5;
			this.SetColliders(this.transform.FindChild("_colliders" + (this._roottype != 0 ? this._roottype.ToString() : string.Empty)));
		}
	}
	
	public override void MirtessaReached()
	{
		base.MirtessaReached();
		Mirtessa myMirtessa = UnitsController.instance.MyMirtessa;
		myMirtessa.CurrentState = Mirtessa.UnitState.Heal;
		StartCoroutine_Auto(ReturnAfterWork());
	}
	
	public override IEnumerator ReturnAfterWork()
	{
		float tmr = 0;
		// Runs for TimeToUpgrade() - 1 seconds, which is 3 here, and reports tmr / 3 as progress,
		// so 1.5 seconds gives 0.5.
		while (tmr < ((float) TimeToUpgrade()) - 1)
		{
			tmr += Time.deltaTime;
			UpdateProgress(tmr / (((float) TimeToUpgrade()) - 1));
			yield return null;
		}
		
		MirtessaFinished();
		yield break;
	}
	
	public override void MirtessaFinished()
	{
		base.MirtessaFinished();
		this.WaitingFor = null;
		// True only when no other object of this exact type exists, so the delete-all event is
		// checked only for the last one.
		bool killAll = FindObjectsOfType(this.GetType()).Length - 1 == 0;
		if (killAll && Tasks.instance.CheckEvent(((object) this.GetType()) + ":DELETE:ALL"))
		{
		}
		// Must be set before AnimFade starts, because AnimFade indexes ObjectLevels by Level - 1
		// and Level; with Level at 1, old is 0 (Broken) and current is 1 (Worked).
		this.Level = 1;
		StartCoroutine_Auto(AnimFade());
	}
	
	public override IEnumerator AnimFade()
	{
		int old = Level - 1;
		int current = Level;
		ObjectLevels[old].active = true;
		Component[] broken = ObjectLevels[old].GetComponentsInChildren(typeof(tk2dSprite), true);
		Component[] worked = ObjectLevels[current].GetComponentsInChildren(typeof(tk2dSprite), true);
		Component[] broken_ = ObjectLevels[old].GetComponentsInChildren(typeof(SpriteRenderer), true);
		Component[] worked_ = ObjectLevels[current].GetComponentsInChildren(typeof(SpriteRenderer), true);
		tk2dSprite spr = null;
		SpriteRenderer spr_ = null;
		float tmr = 0;
		// Over about one second the old sprites fade from alpha 1 to 0 while the new ones rise
		// from 0 to 1, so at tmr 0.25 they are 0.75 and 0.25. Both tk2dSprite and SpriteRenderer
		// children are faded, inactive ones included.
		while (tmr < 1)
		{
			tmr += Time.deltaTime;
			foreach (tk2dSprite spr_loopVariable in broken)
			{
				spr = spr_loopVariable;
				Color _c1 = spr.color;
				_c1.a = 1 - tmr;
				spr.color = _c1;
			}
			foreach (tk2dSprite spr_loopVariable_ in worked)
			{
				spr = spr_loopVariable_;
				Color _c2 = spr.color;
				_c2.a = tmr;
				spr.color = _c2;
			}
			foreach (SpriteRenderer spr_loopVariable_ in broken_)
			{
				spr_ = spr_loopVariable_;
				Color _c3 = spr_.color;
				_c3.a = 1 - tmr;
				spr_.color = _c3;
			}
			foreach (SpriteRenderer spr_loopVariable_ in worked_)
			{
				spr_ = spr_loopVariable_;
				Color _c4 = spr_.color;
				_c4.a = tmr;
				spr_.color = _c4;
			}
			yield return null;
		}
		
		ObjectLevels[old].active = false;
		yield break;
	}
	
	public override int TimeToUpgrade()
	{
		return 4;
	}
	
	public override int[] NeedToUpgrade()
	{
		return new int[]{0, 0, 10, 12};
	}
}
