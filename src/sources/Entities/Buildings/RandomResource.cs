/*
 * A one-off resource pickup: a worker who reaches it fades out the box and shows the resource,
 * then carries a four-slot amount array back to the main building while the pickup removes itself.
 * The resource type picks both the visible res child and the slot of that array that holds the
 * amount.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class RandomResource : Building, IResource {

    private int _resType = 0;
    private int _resAmount;

    public virtual int resourceAmount
    {
        get { return this._resAmount; }
        set { this._resAmount = value; }
    }

    public virtual int resourceType
    {
        get { return this._resType; }
        // Type must be 0 to 3, matching a res child name and a slot of ResourceGet's array; all
        // four children are hidden first so only the chosen one stays visible.
        set
        {
            this._resType = value;

            transform.FindChild("res/0").gameObject.active = false;
            transform.FindChild("res/1").gameObject.active = false;
            transform.FindChild("res/2").gameObject.active = false;
            transform.FindChild("res/3").gameObject.active = false;

            transform.FindChild("res/" + _resType).gameObject.active = true;
        }
    }

    public override void Initialize()
    {
        base.Initialize();
        resourceType = 0;
        resourceAmount = 2;
    }

    public override void WorkerReached(Worker worker)
    {
        base.WorkerReached(worker);
        StartCoroutine(ReturnAfterWork(worker));
    }

    public override IEnumerator ReturnAfterWork(Worker worker)
    {
        worker.CurrentState = Worker.UnitState.WorkWood;

        tk2dSprite spr = (tk2dSprite)(transform.FindChild("box").GetComponent(typeof(tk2dSprite)));
        transform.FindChild("res").gameObject.active = true;

        float tmr = 0;
        while (tmr < 1)
        {
            tmr += Time.deltaTime;
            Color c = spr.color;
            c.a = 1 - tmr;
            spr.color = c;
            yield return null;
        }
        StartCoroutine(WorkerFinished(worker));
        spr.gameObject.active = false;
    }

    public override IEnumerator WorkerFinished(Worker worker)
    {
        StartCoroutine(base.WorkerFinished(worker));

        worker.BringResourceAmount = ResourceGet();
        worker.CurrentState = Worker.UnitState.GoBackWithItem;
        worker.Run(BuildingsController.instance.GetMainBuilding());

        // ResourceGet builds a new array on each call, so the worker and the achievement count get
        // equal but separate arrays.
        BuildingsController.instance.Delete(this);
        Achievements.instance.IncResources(ResourceGet());
        return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
    }

    public override int[] ResourceGet()
    {
        // Type 2 with amount 2 gives {0, 0, 2, 0}.
        int[] a = new int[4];
        a[resourceType] = resourceAmount;
        return a;
    }

}
