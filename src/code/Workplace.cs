using UnityEngine;
using System.Collections;

// A building where a worker works its time (Building.Work); then it is repaired or upgraded (Repaired), unless the
// building does something else with him (Done: Blocker goes, Market exchanges)
[System.Serializable]
public abstract class Workplace : Building {

	public override void WorkerReached (Worker worker) {
		base.WorkerReached(worker);
		worker.CurrentState = Worker.UnitState.WorkWood;
		StartCoroutine(ReturnAfterWork(worker));
	}

	public override IEnumerator WorkerFinished (Worker worker) {
		StartCoroutine(base.WorkerFinished(worker));
		return Done(worker);
	}

	protected virtual IEnumerator Done (Worker worker) {
		return Repaired(worker);
	}
}
