/*
 * Neutral building that a worker repairs in one step. On arrival the worker is set working,
 * ReturnAfterWork advances progress for TimeToUpgrade seconds, and WorkerFinished raises Level
 * from 0 to 1. AnimFade then cross-fades from the "Broken" child to the "Worked" child. Because
 * AnimFade indexes ObjectLevels by Level, Initialize must run first and fill the array in
 * broken-then-worked order.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

[System.Serializable]
public class NeutralMermaindHome : Building, INeutral
{
	public override void Start() { base.Start(); }

	public override void Initialize()
    {
        AccessLevels = new int[2] { 0, 1 };
        
        Transform worked = transform.FindChild("Worked");
        Transform broken = transform.FindChild("Broken");

        // Order matters: AnimFade treats ObjectLevels[Level-1] as the outgoing model and
        // ObjectLevels[Level] as the incoming one, so after the first upgrade index 0 must be the
        // broken model.
        ObjectLevels = new Transform[] { broken, worked };

        Level = 0;

        LevelMax = MaxAccessLevels;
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
		// Example: with 4 seconds at 60 fps this takes about 240 frames, reporting about 0.004,
		// 0.008 and so on. The last value can slightly pass 1 because tmr overshoots.
		while (tmr < TimeToUpgrade())
		{
		    tmr += Time.deltaTime;
            UpdateProgress(tmr / (float)TimeToUpgrade());
			yield return null;
		}

		StartCoroutine(WorkerFinished(worker));
	}

    public override IEnumerator AnimFade()
	{
	    // Level must already be raised. At Level 0, l0 is -1 and indexing ObjectLevels throws.
	    int l0 = Level - 1;
        int l1 = Level;
        
        // The old model is shown again so it stays visible while it fades out.
        ObjectLevels[l0].active = true;

		// The true argument also collects components under inactive children, so hidden parts fade
		// too.
		Component[] broken = ObjectLevels[l0].GetComponentsInChildren(typeof(tk2dSprite), true);
		Component[] worked = ObjectLevels[l1].GetComponentsInChildren(typeof(tk2dSprite), true);

		Component[] broken_ = ObjectLevels[l0].GetComponentsInChildren(typeof(SpriteRenderer), true);
		Component[] worked_ = ObjectLevels[l1].GetComponentsInChildren(typeof(SpriteRenderer), true);

		tk2dSprite spr = null;
		SpriteRenderer spr_ = null;

		float tmr = 0;
		
		// Over about one second the old sprites go from alpha 1 to 0 while the new ones go from 0
		// to 1.
		while (tmr < 1)
		{
            tmr += Time.deltaTime;

			foreach (tk2dSprite spx in broken)
			{
				spr = spx;
                Color c = spr.color;
                c.a = 1 - tmr;
                spr.color = c;
			}
            
            foreach (tk2dSprite spx in worked)
            {
                spr = spx;
                Color c = spr.color;
                c.a = tmr;
                spr.color = c;
            }
            
            foreach (SpriteRenderer spx in broken_)
			{
				spr_ = spx;
                Color c = spr_.color;
                c.a = 1 - tmr;
                spr_.color = c;
			}
            
            foreach (SpriteRenderer spx in worked_)
            {
                spr_ = spx;
                Color c = spr_.color;
                c.a = tmr;
                spr_.color = c;
            }

		    yield return null;
		}
        // Hidden only after the loop, once its alpha has reached or passed 0.
        ObjectLevels[l0].active = false;
    }
    
    public override IEnumerator WorkerFinished(Worker worker)
	{
		// The base coroutine runs on its own; this method does not wait for it.
		StartCoroutine(base.WorkerFinished(worker));
		WaitingFor = null;
		worker.WaitASec();
        // Level is raised before AnimFade starts, because AnimFade reads Level to pick both
        // models.
        Level = Level + 1;
        StartCoroutine(AnimFade());
        yield break;
	}

	public override int TimeToUpgrade() { return 4; }

    public override int[] NeedToUpgrade()
    {
        return new int[4] { 5, 0, 0, 5 };
    }
}
