/*
 * A one-shot water pickup that gives the worker two units in slot 3, sends it home and deletes
 * itself, while its glow spins continuously.
 */
using UnityEngine;

[System.Serializable]
public class RWater : Building, IResource
{	
	public RWater() : base() {}
    
    public override void Start()
    {
        StartCoroutine(AnimGlow());
    }
	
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

    public virtual System.Collections.IEnumerator AnimGlow()
    {
        Transform glow = transform.FindChild("img_level0/glow");
        while (true)
        {
            Quaternion rotation = glow.transform.localRotation;
            Vector3 angles = rotation.eulerAngles;
            // The angle is set outright from real time rather than added to each frame, so it
            // turns 10 degrees per second and completes one full turn after 36 seconds.
            angles.z = Time.realtimeSinceStartup * 10; // жуть
            rotation.eulerAngles = angles;
            glow.transform.localRotation = rotation;
            yield return null;
        }
    }

	public override int[] ResourceGet()
	{
		return new [] {0, 0, 0, 2};
	}
}
