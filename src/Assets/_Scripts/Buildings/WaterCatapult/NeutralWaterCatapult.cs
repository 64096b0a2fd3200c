/*
 * Drives a neutral water catapult with a 3D model whose Level moves through 0, 1 and 2. When
 * Mirtessa heals it, the timer runs and then Level rises by one. Attack plays the attack animation
 * and sets Level to 1. UpdateLevelState shows Level 0 at half scale, grows the model to full scale
 * at Level 1, and at any other level starts PrepearCatapults on the scene's MechaMonstro.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Color = UnityEngine.Color;
using Mathf = UnityEngine.Mathf;
using Time = UnityEngine.Time;
using Debug = UnityEngine.Debug;

[Serializable]
public class @NeutralWaterCatapult : Building, INeutral
{
	private int _timeToUpgrade;
	
	public @NeutralWaterCatapult()
	{
	}
	
	public override void Start()
	{
		base.Start();
		_timeToUpgrade = 4;
		Anim();
	}
	
	public override void Initialize()
	{
		// No ObjectLevels are set here; levels show by scaling ModelHolder instead of swapping
		// children.
		this.Model3d = true;
		this.Level = 0;
		this.AccessLevels = new int[]{0, 1, 2};
	}
	
	public virtual void Anim()
	{
		((Animator) this.GetComponentInChildren(typeof(Animator))).Play("idle");
	}
	
	public virtual void Attack()
	{
		((Animator) this.GetComponentInChildren(typeof(Animator))).Play("attack");
		this.Level = 1;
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
		this.Level = this.Level + 1;
	}
	
	public override void UpdateLevelState()
	{
		if (Level == 0 || Level == 1)
			StartCoroutine_Auto(AnimGrow(Level));
		else
		{
			MechaMonstro mechaMonstro = (MechaMonstro) FindObjectOfType(typeof(MechaMonstro));
			StartCoroutine_Auto(mechaMonstro.PrepearCatapults());
		}
	}
	
	public virtual IEnumerator AnimGrow(int i)
	{
		Transform holder = this.transform.FindChild("ModelHolder");
		if (i == 0)
		{
			holder.localScale = new Vector3(0.5F, 0.5F, 0.5F);
			yield break;
		}
		
		float tmr = 0;
		while (tmr < 1)
		{
			tmr += Time.deltaTime;
			float scale;
			// SmoothStep eases the scale from 0.5 to 1 over one second, so tmr 0.5 gives 0.75.
			scale = Mathf.SmoothStep(0.5F, ((float) 1), tmr);
			holder.localScale = new Vector3(scale, scale, scale);
			yield return null;
		}
	}
	
	public override int TimeToUpgrade()
	{
		return 4;
	}
	
	public override int[] NeedToUpgrade()
	{
		// Each level asks for a different four-entry array, and level 2 and above get all zeros.
		switch (Level)
		{
			case 0:
				return new int[]{0, 0, 10, 12};
			case 1:
				return new int[]{0, 0, 0, 20};
			default:
				return new int[4];
		}
	}
}
