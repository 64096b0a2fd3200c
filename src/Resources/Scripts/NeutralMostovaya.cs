/*
 * Neutral building that a worker repairs from a "Broken" to a "Worked" model over 9 seconds, the
 * value Start sets. ReturnAfterWork reports progress each frame and then starts WorkerFinished.
 * WorkerFinished raises Level, starts the AnimFade cross-fade and refreshes selection through
 * BuildingsController. Initialize must fill ObjectLevels before any upgrade, since AnimFade
 * indexes it by Level.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralMostovaya : Building, INeutral
{
	public override void Start()
	{
		base.Start();
		_timeToUpgrade = 9;
	}

	public override void Initialize()
	{
		Level = 0;
		AccessLevels = new int[2] { 0, 1 };
		// Index 0 must be the broken model: after Level goes to 1, AnimFade fades out index 0 and
		// fades in index 1.
		ObjectLevels = new Transform[2] { transform.FindChild("Broken"), transform.FindChild("Worked") };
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
		// Example: with 9 seconds, progress reaches 0.5 after about 4.5 seconds of frame time.
		while (tmr < TimeToUpgrade())
		{
		    tmr += Time.deltaTime;
            UpdateProgress(tmr / (float)TimeToUpgrade());
			yield return null;
		}

		StartCoroutine(WorkerFinished(worker));
	}

    public override IEnumerator WorkerFinished(Worker worker)
	{
		StartCoroutine(base.WorkerFinished(worker));
        // Raised before AnimFade and UpdateSelect so both see the new level.
        Level = Level + 1;
        StartCoroutine(AnimFade());
        // Called after Level changes so the selection reflects the repaired state.
        BuildingsController.instance.UpdateSelect();
        worker.WaitASec();
		yield break;
	}

    public override IEnumerator AnimFade()
	{
	    // Valid only once Level is at least 1; at Level 0 l0 is -1.
	    int l0 = Level - 1;
        int l1 = Level;
        
        ObjectLevels[l0].active = true;

		// Inactive children are included, so every sprite under each model takes part in the fade.
		Component[] broken = ObjectLevels[l0].GetComponentsInChildren(typeof(tk2dSprite), true);
		Component[] worked = ObjectLevels[l1].GetComponentsInChildren(typeof(tk2dSprite), true);

		Component[] broken_ = ObjectLevels[l0].GetComponentsInChildren(typeof(SpriteRenderer), true);
		Component[] worked_ = ObjectLevels[l1].GetComponentsInChildren(typeof(SpriteRenderer), true);

		tk2dSprite spr = null;
		SpriteRenderer spr_ = null;

		float tmr = 0;
		
		// Each frame sets the old alpha to 1 - tmr and the new alpha to tmr, so the two always sum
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
        // The old model is hidden only after the fade, so it does not pop out early.
        ObjectLevels[l0].active = false;
    }

	public override int TimeToUpgrade() { return _timeToUpgrade; }

	public override int[] NeedToUpgrade() { return new int[4] { 20, 0, 0, 0 }; }
    
	int _timeToUpgrade;
}
