/*
 * Runs a neutral 3D building that Aerin upgrades one level per visit. AerinReached sets her to
 * work and starts ReturnAfterWork, which reports timed progress and then calls AerinFinished to
 * raise Level. UpdateLevelState plays the Duke's laugh animation at level 3.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable()]
public class NeutralDuke8 : Building, INeutral
{
	private int _timeToUpgrade;

	public NeutralDuke8()
	{
	}

	public override void Start()
	{
		base.Start();
		// This is set after base.Start, so TimeToUpgrade returns 0 until Start has run.
		_timeToUpgrade = 4;
	}

	public override void Initialize()
	{
		AccessLevels = new int[]{0,1,2,3};
		Level = 0;
		Model3d = true;
	}

	public override void UpdateLevelState()
	{
		base.UpdateLevelState();
		if (Level == 0)	return;
		if (Level == 1)	return;
		if (Level == 2)	return;
		if (Level == 3)
		{
			Animator duke = (Animator)transform.FindChild("ModelHolder/Duke").GetComponent(typeof(Animator));
			duke.Play("laugh");
		}
	}

	public override void AerinReached()
	{
		base.AerinReached();
		Aerin aerin = UnitsController.instance.MyAerin;
		aerin.CurrentState = Aerin.UnitState.Work;
		StartCoroutine_Auto(ReturnAfterWork());
	}

	public override IEnumerator ReturnAfterWork()
	{
		float tmr = 0;
		while (tmr < TimeToUpgrade())
		{
			tmr += Time.deltaTime;
			UpdateProgress(tmr / TimeToUpgrade());
			yield return null;
		}
		AerinFinished();
	}

	public override void AerinFinished()
	{
		base.AerinFinished();
		Level = Level + 1;
	}

	public override int TimeToUpgrade()
	{

		return this._timeToUpgrade;
	}

	public override int[] NeedToUpgrade()
	{
		if (Level == 0)
		{
			return new int[4]{10,10,0,0};
		}
		else
		{
			if (Level == 1)
			{
				return new int[4]{0,10,0,10};
			}
			else
			{
				// Any Level other than 0 or 1 costs 20 in the third slot.
				return new int[4]{0,0,20,0};
			}
		}
	}
}
