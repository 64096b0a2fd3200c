/*
 * Repairable raft with three visual stages, each a child object, advanced one level per job. A
 * worker visit runs a five-second progress timer, then raises the level and cross-fades from the
 * previous stage's sprites to the new stage's. An Aerin visit runs a one-second timer, raises the
 * level and removes an inventory item, without starting the fade.
 */
using UnityEngine;

[System.Serializable]
public class NeutralL01ceRaft : Building, INeutral
{
	
	public NeutralL01ceRaft () { }

	public override void Initialize()
	{
		this.AccessLevels = new int[] { 0, 1, 2 };
		Transform broken = transform.FindChild("Broken");
		Transform worked = transform.FindChild("Worked");
		Transform sail = transform.FindChild("Sail");
		// Order matters: index 0 is the stage shown at Level 0, and AnimFade indexes this array
		// with both Level and Level-1.
		ObjectLevels = new Transform[] { broken, worked, sail };
		Level = 0;		
		LevelMax = MaxAccessLevels;
	}
	
	public override System.Collections.IEnumerator AnimFade()
	{
		// Runs after Level has been raised, so Level must be at least 1; at Level 1 the Broken
		// stage fades out and the Worked stage fades in.
		int oldL = this.Level-1, newL = this.Level;
		// The old stage is re-enabled so it stays visible while it fades out.
		this.ObjectLevels[oldL].active = true;
		
		// Inactive children are included, so sprites under a hidden stage are found and faded too.
		Component[] broken = this.ObjectLevels[oldL].GetComponentsInChildren(typeof(tk2dSprite), true);
		Component[] worked = this.ObjectLevels[newL].GetComponentsInChildren(typeof(tk2dSprite), true);
		Component[] broken_ = this.ObjectLevels[oldL].GetComponentsInChildren(typeof(SpriteRenderer), true);
		Component[] worked_ = this.ObjectLevels[newL].GetComponentsInChildren(typeof(SpriteRenderer), true);
		
		tk2dSprite spr = null;
		SpriteRenderer spr_ = null;
		
		var tmr = 0.0f;
		// Lasts about one second: at tmr 0.25 the old sprites have alpha 0.75 and the new ones
		// 0.25.
		while(tmr < 1.0f)
		{
			tmr += Time.deltaTime;
			foreach(tk2dSprite spr_brokenunity in broken)
			{
				spr = spr_brokenunity;
				var c = spr.color; c.a = (1 - tmr); spr.color = c;
			}
			foreach(tk2dSprite spr_workedunity in worked)
			{
				spr = spr_workedunity;
				var c = spr.color; c.a = (tmr); spr.color = c;
			}
			foreach(SpriteRenderer spr_brokenunity in broken_)
			{
				spr_ = spr_brokenunity;
				var c = spr_.color; c.a = (1 - tmr); spr_.color = c;
			}
			foreach(SpriteRenderer spr_workedunity in worked_)
			{
				spr_ = spr_workedunity;
				var c = spr_.color; c.a = (tmr); spr_.color = c;
			}
			yield return 0;
		}
		
		// The old stage is hidden once the fade ends, leaving only the new stage shown.
		this.ObjectLevels[oldL].active = false;
	}
	
	public override void WorkerReached (Worker worker)
	{
		base.WorkerReached (worker);
		worker.CurrentState = Worker.UnitState.WorkWood;
		StartCoroutine(ReturnAfterWork(worker));
	}
	
	public override System.Collections.IEnumerator ReturnAfterWork (Worker worker)
	{
		var tmr = 0.0f;
		// TimeToUpgrade is read on every frame; with its 5 seconds, progress after 2 seconds is
		// 0.4.
		while (tmr < TimeToUpgrade())
		{
			tmr += Time.deltaTime;
			this.UpdateProgress(tmr / TimeToUpgrade());
			yield return 0;
		}
		StartCoroutine(WorkerFinished(worker));
	}
	
	public override System.Collections.IEnumerator WorkerFinished (Worker worker)
	{
		StartCoroutine(base.WorkerFinished(worker));
		WaitingFor = null;
		WaitASec(worker);
		// Level must rise before AnimFade starts, because the fade treats Level-1 as the stage to
		// hide.
		Level++;
		StartCoroutine(AnimFade());
		Achievements.instance.CheckRepairman();
		yield break;
	}
	
	public override void AerinReached()
	{
		base.AerinReached();
		var aerin = UnitsController.instance.MyAerin;
		aerin.CurrentState = Aerin.UnitState.Work;
		StartCoroutine(ReturnAfterWork());
	}
	
	public override System.Collections.IEnumerator ReturnAfterWork()
	{
		var tmr = 0.0f;
		while (tmr < 1)
		{
			tmr += Time.deltaTime;
			this.UpdateProgress(tmr / 1);
			yield return 0;
		}
		AerinFinished();
	}
	
	public override void AerinFinished()
	{
		base.AerinFinished();
		// Unlike the worker path, this path starts no fade.
		Level++;
		Inventory.instance.Del("L01ceEquipment");
	}
	
	public override int TimeToUpgrade () { return 5; }
	/// <summary>
	/// Only the first repair costs resources; at any other level all four amounts are zero.
	/// </summary>
	public override int[] NeedToUpgrade () { return (Level == 0 ? new int[]{ 10, 10, 0, 10 } : new int[4]); }
}
