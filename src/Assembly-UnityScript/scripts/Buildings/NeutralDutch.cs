/*
 * Runs a neutral 3D building that starts shielded at level 0. RemoveShields plays the shield
 * effects and sets Level to 1, the only level with a cost. When Aerin finishes her timed work
 * there, DutchFX plays a particle effect, deletes the building and reports task events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable()]
public class NeutralDutch : Building, INeutral
{
	private int _timeToUpgrade;

	public NeutralDutch()
	{
	}

	public override void Start()
	{
		base.Start();
		_timeToUpgrade = 4;
	}

	public override void Initialize()
	{
		AccessLevels = new int[]{0,1};
		Model3d = true;
		Level = 0;
		LevelMax = 1;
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
		StartCoroutine_Auto(DutchFX());
	}

	public virtual IEnumerator DutchFX()
	{
		transform.FindChild("mortessa_death_particle").particleSystem.Play();
		yield return new WaitForSeconds(2);
		BuildingsController.instance.Delete(this);
		// The task icon animation is deleted only when the ':DELETE' event for this type is
		// accepted.
		if (Tasks.instance.CheckEvent(GetType() + ":DELETE"))
		{
			icon_task_anim task = (icon_task_anim)GetComponentInChildren(typeof(icon_task_anim));
			if (task) StartCoroutine_Auto(task.Delete());
		}

		// The count is treated as including this instance, so a result of 1 means no other
		// building of this type remains and the ':DELETE:ALL' event fires.
		if (FindObjectsOfType(GetType()).Length - 1 == 0)
		{
			Tasks.instance.CheckEvent(GetType() + ":DELETE:ALL");
		}
	}

	public override int TimeToUpgrade()
	{

		return this._timeToUpgrade;
	}

	public override int[] NeedToUpgrade()
	{
		// Costs apply only at level 1. Level 0 and any other level cost nothing.
		if (Level == 1)
		{
			return new int[4]{0,10,20,20};
		}
		{
			return new int[4];
		}
	}

	public virtual IEnumerator RemoveShields()
	{
		((Animator)LevelController.instance.transform.FindChild("Map/level40/5").GetComponent(typeof(Animator))).Play("zap");
		yield return new WaitForSeconds(0.3f);
		transform.FindChild("Aura_blast").active = true;
		yield return new WaitForSeconds(0.1f);
		transform.FindChild("Aura").active = false;
		Level = 1;
	}
}
