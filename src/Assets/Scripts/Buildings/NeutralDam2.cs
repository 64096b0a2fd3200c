/*
 * A neutral dam that workers upgrade through four stages with no cross-fade. After the timed work,
 * WorkerFinished raises Level, and on one named map it plays a cutscene.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralDam2 : Building, INeutral {

	private int _timeToUpgrade;

	public NeutralDam2 () {

	}

	public override void Initialize () {
		AccessLevels = new int[] {0,1,2,3};
		Transform level0 = transform.FindChild("Level0");
		Transform level1 = transform.FindChild("Level1");
		Transform level2 = transform.FindChild("Level2");
		Transform level3 = transform.FindChild("Level3");
		ObjectLevels = new Transform[]{level0,level1,level2,level3};
		Level = 0;
		LevelMax = MaxAccessLevels;

		_timeToUpgrade = 4;
	}

	public override void WorkerReached (Worker worker) {
		base.WorkerReached(worker);
		worker.CurrentState = Worker.UnitState.WorkWood;
		StartCoroutine(ReturnAfterWork(worker));
	}

	public override IEnumerator ReturnAfterWork(Worker worker) {
		float tmr = 0;

		while (tmr < TimeToUpgrade()) {
			tmr += Time.deltaTime;
			UpdateProgress(tmr/TimeToUpgrade());
			yield return null;
		}
		StartCoroutine(WorkerFinished(worker));
	}
	/// <summary>
	/// Has no yield, so this runs as soon as it is called, and the empty enumerator just ends the
	/// coroutine.
	/// </summary>
	public override IEnumerator WorkerFinished (Worker worker) {
		StartCoroutine(base.WorkerFinished(worker));
		
		WaitingFor = null;
		worker.WaitASec();
		print(Level);
		// Checked before the increment, so the cutscene plays on the step from level 2 to 3, and
		// only when the current level name is L32.
		if (Level == 2) { 
			print (LevelController.instance.LevelName);
			if (LevelController.instance.LevelName == "L32") Cutscenes.instance.Play("L32");
		}
		Level++;
		BuildingsController.instance.UpdateSelect();
		return new object[0].GetEnumerator();
	}

	public override int TimeToUpgrade() {
		return _timeToUpgrade;
	}
	public override int[] NeedToUpgrade () {
		return (Level != 3) ? Economics.dam_cost[Level+1] : new int[]{};
	}
}
