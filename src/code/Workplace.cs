using UnityEngine;
using System.Collections;

// A building where a unit works its time (Building.Work): a worker, Aerin, or Mirtessa on a heal of her job list. Then a
// worker's building is repaired or upgraded (Repaired), unless it does something else with him (Done: Blocker goes, Market
// exchanges); after a hero's work its level rises, or it goes (HeroDone)
[System.Serializable]
public abstract class Workplace : Building {

	// the items that Aerin brings here (Building.TryReach asks for them): spent when the last level is reached, or it goes
	protected virtual string[] Brought {
		get { return new string[0]; }
	}

	// the item that Aerin gets here
	protected virtual string Gives {
		get { return null; }
	}

	// the building goes after a hero's work (the ice melts, the dwarf leaves), instead of rising a level
	protected virtual bool Gone {
		get { return false; }
	}

	// what Aerin does here: works (casts a spell), or picks up
	protected virtual Aerin.UnitState AerinWork {
		get { return Aerin.UnitState.Work; }
	}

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

	public override void AerinReached () {
		base.AerinReached();
		AerinWorks(AerinWork);
	}

	// Aerin goes on; the work ends as a worker's does (Building.WorkerFinished: its score, the tasks, the blocker's sound)
	public override void AerinFinished () {
		base.AerinFinished();
		StartCoroutine(base.WorkerFinished(null));
		HeroDone();
	}

	// her home (MirtessaPlace) is no heal
	public override void MirtessaReached () {
		base.MirtessaReached();
		if (!BuildingsController.instance.ForMirtessa(this)) return;
		UnitsController.instance.MyMirtessa.CurrentState = Mirtessa.UnitState.Heal;
		StartCoroutine(ReturnAfterWork());
	}

	public override void MirtessaFinished () {
		base.MirtessaFinished();
		HeroDone();
	}

	protected virtual void HeroDone () {
		WaitingFor = null;
		if (!Gone && Level < LevelMax) {
			Level++;
			StartCoroutine(AnimFade());
		}
		if (Gone || Level == LevelMax) foreach (string item in Brought) Inventory.instance.Del(item);
		if (Gives != null) Give();
		if (Gone) BuildingsController.instance.Delete(this);
	}

	protected virtual void Give () {
		Inventory.instance.Add(Gives);
	}
}
