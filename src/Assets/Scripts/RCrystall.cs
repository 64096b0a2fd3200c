/*
 * A one-shot crystal pickup. When a worker arrives, it is given the resource and sent back to the
 * main building, and the pickup is deleted from the buildings controller. While the pickup stands,
 * its glow sprite pulses.
 */
using UnityEngine;

[System.Serializable]
public class RCrystall : Building, IResource
{	
	public RCrystall() : base() {}
    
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
        tk2dSprite glow = transform.FindChild("img_level0/glow").GetComponent(typeof(tk2dSprite)) as tk2dSprite;
        while (true)
        {
            Color glowColor = glow.color;
            // Alpha swings between 0.5 and 1 with a period of about 3.14 seconds of real time, so
            // the pulse is unaffected by the time scale.
            glowColor.a = 0.75f + Mathf.Sin(Time.realtimeSinceStartup * 2) * 0.25f;
            glow.color = glowColor;
            yield return null;
        }
    }

	public override int[] ResourceGet()
	{
		return new [] {0, 0, 2, 0};
	}
}
