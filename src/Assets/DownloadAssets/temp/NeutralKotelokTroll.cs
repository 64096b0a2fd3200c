/*
 * A troll's pot that a Worker builds up and Aerin then feeds with grass. The worker path runs a
 * timed coroutine on the build progress bar and raises Level when it ends. The Aerin path runs a
 * one-second pickup, spends grasstroll items from the inventory and uses the grass counter to
 * track feedings.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class NeutralKotelokTroll : Building, INeutral
{
	private int _timeToUpgrade;

	private int grass;

	public NeutralKotelokTroll()
	{
	}

	public override void Start()
	{
		base.Start();
		_timeToUpgrade = 4;
	}

	public override void Initialize()
	{
		Level = 0;
		AccessLevels = new int[]
		{
0,
1,
2
};
		grass = 0;
	}

	public override void WorkerReached(Worker worker)
	{
		base.WorkerReached(worker);
		worker.CurrentState = Worker.UnitState.WorkWood;
		StartCoroutine_Auto(ReturnAfterWork(worker));
	}

	public override IEnumerator ReturnAfterWork(Worker worker)
	{
		float timer = 0f;
		while (timer < (float)TimeToUpgrade())
		{
			timer += Time.deltaTime;
			UpdateBuildProgress(timer / (float)TimeToUpgrade());
			yield return null;
		}
		StartCoroutine_Auto(WorkerFinished(worker));
	}

	public override IEnumerator WorkerFinished(Worker worker)
	{
		StartCoroutine_Auto(base.WorkerFinished(worker));
		WaitingFor = null;
		WaitASec(worker);
		Level = Level + 1;
		return UnityRuntimeServices.EmptyEnumerator;
	}

	public override void AerinReached()
	{
		base.AerinReached();
		Aerin myAerin = UnitsController.instance.MyAerin;
		myAerin.CurrentState = Aerin.UnitState.Pickup;
		StartCoroutine_Auto(ReturnAfterWork_a());
	}

	public override IEnumerator ReturnAfterWork_a()
	{
		float timer = 0f;
		while (timer < 1f)
		{
			timer += Time.deltaTime;
			UpdateProgress(timer);
			yield return null;
		}
		AerinFinished();
	}

	public override void UpdateLevelState()
	{
		base.UpdateLevelState();
		// The food in the pot shows only above Level 0, and a return to Level 0 clears the grass
		// count.
		transform.FindChild("bowler_parent/bowler_food_parent").active = Level > 0;
		if (Level == 0)
		{
			grass = 0;
		}
	}

	public override void AerinFinished()
	{
		base.AerinFinished();
		// One item is always spent. If another remains, it is spent too and Level rises at once;
		// otherwise the feeding counts toward grass. Example: two single-item feedings give grass
		// 1, then 2, which raises Level.
		Inventory.instance.Del("grasstroll");
		if (Inventory.instance.GetCount("grasstroll") > 0)
		{
			Inventory.instance.Del("grasstroll");
			Level = Level + 1;
		}
		else
		{
			grass++;
			if (grass == 2)
			{
				Level = Level + 1;
			}
		}
	}

	public override int TimeToUpgrade()
	{
		return _timeToUpgrade;
	}

	public override int[] NeedToUpgrade()
	{
		if (Level != 0)
		{
			return new int[4];
		}
		return new int[4]
		{
0,
20,
0,
20
};
	}
}
