/*
 * Runs a neutral pond that workers upgrade from level 0 to 3. WorkerReached sets the worker to
 * work and starts ReturnAfterWork, which reports timed progress and then runs WorkerFinished to
 * raise Level by one. When Level reaches 3, AnimFade cross-fades the level 2 object out and the
 * level 3 object in. NeedToUpgrade gives the cost for the current Level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using tk2dRuntime;

[Serializable()]
public class NeutralDirtyPond : Building, INeutral
{
	private int _timeToUpgrade;

	public NeutralDirtyPond()
	{
	}

	public override void Start()
	{

		base.Start();
	}

	public override void Initialize()
	{
		AccessLevels = new int[]{0,1,2,3};
		Transform Level0 = transform.FindChild("Level0");
		Transform Level0_ = transform.FindChild("Level0");
		Transform Level0__ = transform.FindChild("Level0");
		Transform Level1 = transform.FindChild("Level1");
		// Indices 0 to 2 all hold the Level0 child, so the visible object only changes at level 3,
		// when AnimFade swaps to Level1.
		ObjectLevels = new Transform[]{Level0,Level0_,Level0__,Level1};
		Level = 0;
		LevelMax = MaxAccessLevels;
		_timeToUpgrade = 4;
	}

	public override void WorkerReached(Worker worker)
	{

		base.WorkerReached(worker);
		worker.CurrentState = Worker.UnitState.WorkWood;
		StartCoroutine_Auto(ReturnAfterWork(worker));
	}

	public override IEnumerator ReturnAfterWork(Worker worker)
	{
		float tmr = 0;
		// TimeToUpgrade is 4, so after 2 seconds the progress passed on is 2 / 4 = 0.5.
		while (tmr < TimeToUpgrade())
		{
			tmr += Time.deltaTime;
			UpdateProgress(tmr / TimeToUpgrade());
			yield return null;
		}

		StartCoroutine_Auto(WorkerFinished(worker));
	}

	public override IEnumerator AnimFade()
	{
		// Started once Level is 3, so this fades from index 2 to index 3. Level must be at least 1
		// for current to be a valid index.
		int current = Level - 1;
		int next = Level;
		ObjectLevels[current].active = true;
		Component[] broken = ObjectLevels[current].GetComponentsInChildren(typeof(tk2dSprite),true);
		Component[] worked = ObjectLevels[next].GetComponentsInChildren(typeof(tk2dSprite),true);
		Component[] broken_ = ObjectLevels[current].GetComponentsInChildren(typeof(SpriteRenderer),true);
		Component[] worked_ = ObjectLevels[next].GetComponentsInChildren(typeof(SpriteRenderer),true);
		tk2dSprite spr = null;
		SpriteRenderer spr_ = null;

		float tmr = 0;
		// Over about one second of frames, alpha runs from 1 to 0 on the old sprites and from 0 to
		// 1 on the new ones.
		while (tmr < 1)
		{
			tmr += Time.deltaTime;
			foreach(tk2dSprite spr_2 in broken)
			{
				spr = spr_2;
				Color color = spr.color;
				color.a = 1-tmr;
				spr.color = color;
			}
			foreach(tk2dSprite spr_3 in worked)
			{
				spr = spr_3;
				Color color = spr.color;
				color.a = tmr;
				spr.color = color;
			}
			foreach(SpriteRenderer spr__2 in broken_)
			{
				spr_ = spr__2;
				Color color = spr_.color;
				color.a = 1-tmr;
				spr_.color = color;
			}
			foreach(SpriteRenderer spr__3 in worked_)
			{
				spr_ = spr__3;
				Color color = spr_.color;
				color.a = tmr;
				spr_.color = color;
			}
			yield return null;
		}
		ObjectLevels[current].active = false;
	}

	public override IEnumerator WorkerFinished(Worker worker)
	{
		StartCoroutine_Auto(base.WorkerFinished(worker));
		WaitingFor = null;
		worker.WaitASec();

		// The body runs as soon as the method is called, because it returns an empty enumerator
		// instead of yielding, so Level rises before the caller starts it as a coroutine.
		Level = Level + 1;
		if (Level == 3)
			StartCoroutine_Auto(AnimFade());
		return UnityRuntimeServices.EmptyEnumerator;
	}

	public override int TimeToUpgrade()
	{

		return 4;
	}

	public override int[] NeedToUpgrade()
	{
		// Only the last of the four slots is charged: 10, 15 and 20 for levels 0, 1 and 2, and
		// nothing from level 3 on.
		if (Level == 0)
		{
			return new int[4]{0,0,0,10};
		}
		else
		{
			if (Level == 1)
			{
				return new int[4]{0,0,0,15};
			}
			else
			{
				if (Level == 2)
				{
					return new int[4]{0,0,0,20};
				}
				else
				{
					return new int[4];
				}
			}
		}
	}
}
