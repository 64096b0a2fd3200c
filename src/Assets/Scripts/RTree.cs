/*
 * A one-shot tree pickup that gives the worker two units in slot 0, sends it home, deletes itself
 * and counts the amount. On level L02 it can also advance the tutorial.
 */
using UnityEngine;

[System.Serializable]
public class RTree : Building, IResource
{	
	public RTree() : base() {}
	
	public override void WorkerReached(Worker worker)
	{
		base.WorkerReached(worker);
        StartCoroutine(WorkerFinished(worker));
	}

	public override System.Collections.IEnumerator WorkerFinished(Worker worker)
	{
		StartCoroutine(base.WorkerFinished(worker));
		worker.BringResourceAmount = ResourceGet();
		worker.CurrentState = Worker.UnitState.GoBackWithItem;
		worker.Run(BuildingsController.instance.GetMainBuilding());
		BuildingsController.instance.Delete(this);
		Achievements.instance.IncResources(ResourceGet());
		
		// keeper tutor 3
		if(Tutorial.instance.show && LevelController.instance.LevelName == "L02" && ConnectedPoint.index == 5) {
			Tutorial.instance.ShowL02_a();
		}
		
		yield break;
	}

	public override int[] ResourceGet()
	{
		return new [] {2, 0, 0, 0};
	}
}
