/*
 * Neutral mine shown as one of three variants picked by NeutralMineType. A worker repairs it over
 * TimeToUpgrade seconds, which Start sets to 4. WorkerFinished raises Level, switches off the
 * variant's light, counts mines still at Level 0 and shows a window item keyed by that count.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralMine : Building, INeutral
{
	public virtual int NeutralMineType
	{
		get { return _neutralminetype; }
		set
		{
			_neutralminetype = value;

			// A value of 0, 1 or 2 leaves exactly one variant active; any other value hides all
			// three.
			transform.FindChild("Worked/mine1").active = _neutralminetype == 0;
			transform.FindChild("Worked/mine2").active = _neutralminetype == 1;
			transform.FindChild("Worked/mine3").active = _neutralminetype == 2;
		}
	}

	public override void Start()
	{
		base.Start();
		_timeToUpgrade = 4;
	}

	public override void Initialize()
	{
		Level = 0;
		AccessLevels = new int[2] { 0, 1};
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
            UpdateBuildProgress(tmr / (float)TimeToUpgrade());
			yield return null;
		}

		StartCoroutine(WorkerFinished(worker));
	}

    public override IEnumerator WorkerFinished(Worker worker)
	{
		StartCoroutine(base.WorkerFinished(worker));
		WaitingFor = null;
		WaitASec(worker);
	    Level = Level + 1;

		// The path is built from the stored type, so type 1 targets "Worked/mine2/light".
		transform.FindChild("Worked/mine" + (_neutralminetype + 1) + "/light").active = false;
		
		int e = 0;
		// Level is already raised, so this mine is not counted. Example: if one other mine is
		// still at 0, e is 1 and "ore2" is shown.
		foreach (Building b in BuildingsController.instance.Buildings) if (b as NeutralMine && b.Level == 0) e++;

		windowItemMulty.instance.Show("ore" + (3 - e));

		yield break;
	}

	public override int TimeToUpgrade() { return _timeToUpgrade; }

    public override int[] NeedToUpgrade()
    {
        // After the first repair the cost is all zeros.
        return Level != 0 ? new int[4] : new int[4] { 0, 20, 0, 20 };
    }

	int _timeToUpgrade;
	
	int _neutralminetype;
}
