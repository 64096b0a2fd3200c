/*
 * A neutral cannon that workers load with a cannon bullet. Loading removes a bullet from the
 * inventory and raises Level from 0 (Empty) to 1 (Full). Once every NeutralCannon2 in
 * BuildingsController is loaded, each one fires after a second and the cannon_burst sound plays
 * after 1.1 seconds. Each shot also triggers a NeutralCraken fear animation. Firing drops a cannon
 * back to 0 for its first three shots and to 2 from the fourth shot on.
 */
using System;
using System.Collections;
using UnityScript.Lang;

[Serializable]
public class NeutralCannon2 : Building, INeutral
{
    private int _timeToUpgrade;
    /// <summary>
    /// Counts the shots fired by this cannon; AnimFire uses it to choose between reloading and the
    /// final level.
    /// </summary>
    private int fire;
    private NeutralCraken craken;

    public NeutralCannon2()
    {
    }

    public override void Start()
    {
        base.Start();
        this._timeToUpgrade = 4;
    }

    public override void Initialize()
    {
        base.AccessLevels = new int[] { 0, 1, 2 };
        UnityEngine.Transform empty = base.transform.FindChild("Empty");
        UnityEngine.Transform full = base.transform.FindChild("Full");
        // Levels 0 and 2 both show Empty and level 1 shows Full; the fourth slot is null.
        base.ObjectLevels = new UnityEngine.Transform[]
        {
            empty,
            full,
            empty,
            null
        };
        base.Level = 0;
        base.LevelMax = base.MaxAccessLevels;
    }

    public override void WorkerReached(Worker worker)
    {
        base.WorkerReached(worker);
        worker.CurrentState = Worker.UnitState.WorkWood;
        this.StartCoroutine_Auto(this.ReturnAfterWork(worker));
    }

    public override IEnumerator ReturnAfterWork(Worker worker)
    {
        float timer = 0f;
        while (timer < (float)this.TimeToUpgrade())
        {
            timer += UnityEngine.Time.deltaTime;
            base.UpdateBuildProgress(timer / ((float)this.TimeToUpgrade()));
            yield return null;
        }
        this.StartCoroutine_Auto(this.WorkerFinished(worker));
    }

    public override IEnumerator WorkerFinished(Worker worker)
    {
        this.StartCoroutine_Auto(base.WorkerFinished(worker));
        base.WaitingFor = null;
        base.WaitASec(worker);
        Inventory.instance.Del("cannonbullet");
        NeutralCannonBullets.bulletsBlocked--;
        // Level is raised before the scan, so this cannon already counts as loaded when allLoaded
        // is checked.
        base.Level = base.Level + 1;
        bool allLoaded = true;
        NeutralCannon2[] cannons = new NeutralCannon2[0];
        int index = 0;
        Building[] buildings = BuildingsController.instance.Buildings;
        int count = buildings.Length;
        while (index < count)
        {
            // These as-casts rely on Unity's object truth test, which is false for null or
            // destroyed objects, so only matching live buildings pass.
            if (buildings[index] as NeutralCraken)
                this.craken = buildings[index] as NeutralCraken;
            if (buildings[index] as NeutralCannon2)
            {
                // The cannon list grows by one element per match by joining arrays.
                cannons = (NeutralCannon2[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(NeutralCannon2), cannons, new NeutralCannon2[] { buildings[index] as NeutralCannon2 });
                // Any cannon still at level 0 blocks the volley.
                if (buildings[index].Level == 0)
                {
                    allLoaded = false;
                }
            }
            index++;
        }
        ((UnityEngine.Animator)base.GetComponentInChildren(typeof(UnityEngine.Animator))).SetTrigger("bullet");
        if (allLoaded)
        {
            int cannonIndex = 0;
            int cannonCount = cannons.Length;
            while (cannonIndex < cannonCount)
            {
                // Each coroutine runs on this cannon's behaviour but acts on the target cannon.
                this.StartCoroutine_Auto(cannons[cannonIndex].AnimFire());
                cannonIndex++;
            }
            this.StartCoroutine_Auto(this.PlaySound());
        }
        return UnityRuntimeServices.EmptyEnumerator;
    }

    public virtual System.Collections.IEnumerator PlaySound()
    {
        yield return new UnityEngine.WaitForSeconds(1.1f);
        bgMusic.inst.play("cannon_burst");
    }

    public override int TimeToUpgrade()
    {
        return this._timeToUpgrade;
    }

    public override int[] NeedToUpgrade()
    {
        return new int[4];
    }

    public virtual IEnumerator AnimFire()
    {
        yield return new UnityEngine.WaitForSeconds(1f);
        ((UnityEngine.Animator)base.GetComponentInChildren(typeof(UnityEngine.Animator))).SetTrigger("shot");
        ((UnityEngine.ParticleEmitter)base.transform.FindChild("fx").GetComponent(typeof(UnityEngine.ParticleEmitter))).Emit();
        // fire is incremented before the test. Shots 1 to 3 give 1, 2 and 3 and reset Level to 0
        // for reloading; the fourth shot gives 4 and sets Level to 2.
        if ((this.fire += 1) < 4)
        {
            base.Level = 0;
            // The craken's fear animation starts only when it is not already animating.
            if (!this.craken.animated)
            {
                this.craken.AnimFear1();
            }
        }
        else
        {
            base.Level = 2;
            if (!this.craken.animated)
            {
                this.StartCoroutine_Auto(this.craken.AnimFear2());
            }
        }
    }
}
