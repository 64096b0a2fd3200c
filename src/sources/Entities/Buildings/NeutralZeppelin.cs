/*
 * Raises the zeppelin's Level through either of two paths that each wait four seconds with
 * progress shown. A worker's visit raises Level and sends the worker back to the main building
 * empty-handed, while the Aerin's visit raises Level and removes one zeppelinvint item from the
 * inventory. UpdateLevelState turns Level into visuals.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class NeutralZeppelin : Building, INeutral
{
	public override void Start()
	{
		base.Start();
	}

	public override void Initialize()
	{
		AccessLevels = new int[3] { 0, 1, 2 };
		ObjectLevels = null;
		Model3d = true;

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
		while (tmr < TimeToUpgrade())
		{
			tmr += Time.deltaTime;
			UpdateProgress(tmr / TimeToUpgrade());
			yield return null;
		}
		StartCoroutine(WorkerFinished(worker));
	}

	public override IEnumerator WorkerFinished(Worker worker)
	{
		StartCoroutine(base.WorkerFinished(worker));
		WaitingFor = null;
		worker.CurrentState = Worker.UnitState.GoBackWithoutItem;
		worker.Run(BuildingsController.instance.GetMainBuilding());

		//1 уровень = 0;
		Level++;
		worker.WaitASec();
		// Nothing is yielded, so the work is done during the call itself.
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}

	#region aero

	public override void AerinReached()
	{
		base.AerinReached();
		Aerin aerin = UnitsController.instance.MyAerin;
		aerin.CurrentState = Aerin.UnitState.Work;
		StartCoroutine(ReturnAfterWork_a());
	}

	public override IEnumerator ReturnAfterWork_a()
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
		Level++;
		Inventory.instance.Del("zeppelinvint");
	}

	public override void UpdateLevelState()
	{
		base.UpdateLevelState();
		Animator a = (Animator)(GetComponentInChildren(typeof(Animator)));
		// The animator's worked flag is set from level 1 on, and the extra object is shown only at
		// level 2.
		a.SetBool("worked", (Level > 0) );
		transform.FindChild("ModelHolder/Derezhabl/Object001").gameObject.active = (Level == 2);

	}
	#endregion

	#region upgr
	public override int TimeToUpgrade()
	{
		return 4;
	}

	public override int[] NeedToUpgrade()
	{
		// Only the first upgrade has a cost; later levels get a four-entry array of zeros.
		if (Level == 0)
			return new int[] { 10, 15, 10, 0 };
		else
			return new int[4];
	}
	#endregion

}
