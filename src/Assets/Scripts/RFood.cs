/*
 * A one-shot food pickup: the arriving worker gets two units in slot 1 and is sent back to the
 * main building, then the pickup is deleted and the amount is counted for achievements.
 */
using UnityEngine;

[System.Serializable]
public class RFood : Building, IResource
{	
	public RFood() : base() {}
	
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
		yield break;
	}

	public override int[] ResourceGet()
	{
		return new [] {0, 2, 0, 0};
	}
}
