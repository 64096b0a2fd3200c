/*
 * A neutral building with three levels, each shown through child objects: Level 0 shows "Broken",
 * levels 1 and 2 show "Worked", and level 2 adds "Fire". Either a worker or Aerin can start a
 * timed job, which runs for TimeToUpgrade seconds with progress updates, and each path raises
 * Level by one when it ends. The worker path also fades the "Worked" sprite in. Meanwhile Anim
 * keeps pulsing and spinning the broken sprite whenever that child is active.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class NeutralL07ceSnop : Building, INeutral {

	private int _timeToUpgrade;

	public override void Start(){
		base.Start();
		// Assigned only after base.Start, so TimeToUpgrade returns the int default of 0 until
		// Start has run.
		_timeToUpgrade = 4;
	}

	public override void Initialize()
    {
        Level = 0;
		AccessLevels = new int[3]{0,1,2};
		Transform t_tr = transform.FindChild("Broken");
		Transform w_tr = transform.FindChild("Worked");
        // Levels 1 and 2 share the "Worked" transform; level 2 differs only by the "Fire" child
        // that UpdateLevelState turns on.
        ObjectLevels = new Transform[3]{
			t_tr,
			w_tr,
			w_tr
		};
		StartCoroutine(Anim());
    }
	
	private tk2dSprite spr;

	public virtual IEnumerator Anim()
	{
		Transform root = transform.FindChild("Broken");
		spr = root.FindChild("img").GetComponent(typeof(tk2dSprite)) as tk2dSprite;
		
		while(true){
			if (root.active)
			{
				// The sine runs at 5 radians per real-time second, so the scale swings between
				// 0.75 and 0.85 whatever the time scale.
				float scale = 0.8f + Mathf.Sin(Time.realtimeSinceStartup * 5) * 0.05f;
				spr.scale = new Vector3(scale,scale,1);
				// Rotation uses deltaTime, so this 20 degrees per second follows game time, unlike
				// the pulse above.
				spr.transform.Rotate(0,0,Time.deltaTime*20);
			}
			yield return null;
		}
	}
	
	public override void UpdateLevelState(){
		base.UpdateLevelState();
		Transform broke = transform.FindChild("Broken");
		Transform working = transform.FindChild("Worked");
		Transform fire = transform.FindChild("Fire");

		broke.active = Level == 0;
		working.active = Level > 0;
		// After the children are toggled, both sprites get alpha 1 with their RGB kept, which
		// undoes any partial fade left by AnimFade.
		fire.active = Level == 2;

		((tk2dSprite)working.GetChild(0).GetComponent(typeof(tk2dSprite))).color =
			new Color(
				((tk2dSprite)working.GetChild(0).GetComponent(typeof(tk2dSprite))).color.r,
				((tk2dSprite)working.GetChild(0).GetComponent(typeof(tk2dSprite))).color.g,
				((tk2dSprite)working.GetChild(0).GetComponent(typeof(tk2dSprite))).color.b,
				1);

		((tk2dSprite)broke.GetChild(0).GetComponent(typeof(tk2dSprite))).color =
			new Color(
				((tk2dSprite)broke.GetChild(0).GetComponent(typeof(tk2dSprite))).color.r,
				((tk2dSprite)broke.GetChild(0).GetComponent(typeof(tk2dSprite))).color.g,
				((tk2dSprite)broke.GetChild(0).GetComponent(typeof(tk2dSprite))).color.b,
				1);
	}

	public override void WorkerReached(Worker worker)
    {
        base.WorkerReached(worker);
        worker.CurrentState = Worker.UnitState.WorkWood;
        StartCoroutine(ReturnAfterWork(worker));
    }
	
	public override IEnumerator AnimFade()
	{
		ObjectLevels[1].active = true;
		tk2dSprite snop = transform.FindChild("Worked").GetChild(0).GetComponent(typeof(tk2dSprite)) as tk2dSprite;
		float tmr = 0;
		// Alpha follows the timer directly, rising from near 0 to 1 over about a second; the last
		// frame can push it slightly past 1.
		while (tmr < 1)
		{
			tmr += Time.deltaTime;
			float a = tmr;
			Color color = snop.color;
			color.a =  a;
			snop.color = color;
			yield return null;
		}
	}

    public override IEnumerator ReturnAfterWork(Worker worker)
    {
        float tmr = 0f;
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
		WaitASec(worker);
		// Raising Level here moves the visuals from "Broken" to "Worked" on the first job, or from
		// "Worked" to "Worked" plus "Fire" on the second.
		Level += 1;
		
		StartCoroutine(AnimFade());
        yield break;
    }

public override void AerinReached()
    {
        base.AerinReached();
        Aerin aerin = UnitsController.instance.MyAerin;
        aerin.CurrentState = Aerin.UnitState.Pickup;
        StartCoroutine(ReturnAfterWork());
		// The "fakel" item is taken from Inventory as soon as Aerin starts, not when the timer
		// ends.
		Inventory.instance.Del("fakel");
    }

    public override IEnumerator ReturnAfterWork()
    {
        float tmr = 0f;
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
    }

    public override int TimeToUpgrade()
    {
    	return _timeToUpgrade;
    }
    
    public override int[] NeedToUpgrade(){
		// Only the upgrade from Level 0 costs anything, 20 of the first resource; every later
		// level is free.
		return (Level!=0 ? new int[4]{0,0,0,0} : new int[4]{20,0,0,0});
    }
}
