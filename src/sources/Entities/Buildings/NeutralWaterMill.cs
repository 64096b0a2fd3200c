/*
 * Upgrades a broken water mill into a working one: a worker who reaches it works for eight seconds
 * while progress is reported, then Level rises and the broken model fades out as the worked model
 * fades in. Level doubles as the index into ObjectLevels, so the crossfade must start only after
 * the increment.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class NeutralWaterMill : Building, INeutral
{
	public override void Start()
	{
		base.Start();
	}

	public override void Initialize()
	{
		AccessLevels = new int[2] { 0, 1 };

		Transform t1 = transform.FindChild("Worked");
		Transform t0 = transform.FindChild("Broken");
		// Index 0 is the broken model and index 1 the worked one, so Level picks the model to
		// show.
		ObjectLevels = new Transform[2] { t0, t1 };

		//1 уровень = 0;
		Level = 0;
		LevelMax = MaxAccessLevels;
	}

	public override void WorkerReached(Worker worker)
	{
		base.WorkerReached(worker);
		worker.CurrentState = Worker.UnitState.WorkWood;
		StartCoroutine(ReturnAfterWork(worker));
	}

	public override IEnumerator ReturnAfterWork(Worker worker)
	{
		float tmr = 0;
		// Progress is the elapsed fraction of the eight seconds; at four seconds UpdateProgress
		// gets 0.5.
		while (tmr < TimeToUpgrade())
		{
			tmr += Time.deltaTime;
			UpdateProgress(tmr / TimeToUpgrade());
			yield return null;
		}
		StartCoroutine(WorkerFinished(worker));
	}

	public override IEnumerator AnimFade()
	{
		// After the first upgrade Level is 1, so this fades ObjectLevels[0] out and
		// ObjectLevels[1] in over about one second.
		int l0 = Level - 1;
		int l1 = Level;
		ObjectLevels[l0].gameObject.active = true;
		Component[] broken = ObjectLevels[l0].GetComponentsInChildren(typeof(tk2dSprite), true);
		Component[] worked = ObjectLevels[l1].GetComponentsInChildren(typeof(tk2dSprite), true);

		Component[] broken_ = ObjectLevels[l0].GetComponentsInChildren(typeof(SpriteRenderer), true);
		Component[] worked_ = ObjectLevels[l1].GetComponentsInChildren(typeof(SpriteRenderer), true);

		float tmr = 0;
		while (tmr < 1)
		{
			tmr += Time.deltaTime;
			
			foreach (tk2dSprite spr in broken)
			{
				Color c = spr.color;
				c.a = 1 - tmr;
				spr.color = c;
			}
			foreach (tk2dSprite spr in worked)
			{
				Color c = spr.color;
				c.a = tmr;
				spr.color = c;
			}

			foreach (SpriteRenderer spr_ in broken_)
			{
				Color c = spr_.color;
				c.a = 1 - tmr;
				spr_.color = c;
			}
			foreach (SpriteRenderer spr_ in worked_)
			{
				Color c = spr_.color;
				c.a = tmr;
				spr_.color = c;
			}
			
			yield return null;
		}

		ObjectLevels[l0].gameObject.active = false;
	}

	public override IEnumerator WorkerFinished(Worker worker)
	{
		StartCoroutine(base.WorkerFinished(worker));
		WaitingFor = null;
		
		worker.WaitASec();

		//1 уровень = 0;
		Level++;

		StartCoroutine(AnimFade());

		// The body has no yield, so its work runs during the call and the returned empty
		// enumerator ends at once.
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}


	
	public override int TimeToUpgrade()
	{
		return 8;
	}

	public override int[] NeedToUpgrade()
	{
		return new int[] { 15, 20, 20, 20 };
	}
}
