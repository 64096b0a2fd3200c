/*
 * Garden bush that Mirtessa heals from Level 0 to 1 after a timed progress bar, then plays a grow
 * animation followed by a looping cycle. Healing the last unhealed bush in the scene also fires a
 * task event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class NeutralBigFlowerBush : Building, INeutral
{
    Animator animator;
    public override void Start()
    {
        base.Start();
        // The animator is cached here, and StartAnimationCycle relies on it.
        animator = (this.transform.FindChild("Worked/garden_good_parent").GetComponent(typeof(Animator))) as Animator;
    }

    public override void Initialize()
    {
        AccessLevels = new int[] { 0,1 };
        Transform Lev1 = this.transform.FindChild("Broken");
		Transform Lev2 = this.transform.FindChild("Worked");
		ObjectLevels = new Transform[] {Lev1, Lev2 };
        this.Level = 0;
		this.LevelMax = this.MaxAccessLevels;
    }
	
	
    public override void MirtessaReached()
    {
        base.MirtessaReached();
        Mirtessa mirtessa = UnitsController.instance.MyMirtessa;
        mirtessa.CurrentState = Mirtessa.UnitState.Heal;
        StartCoroutine(ReturnAfterWork_h());
    }
    public override 
	
	System.Collections.IEnumerator ReturnAfterWork_h()
    {
        float tmr = 0;
        while (tmr < (TimeToUpgrade()-1))
        {
            tmr += Time.deltaTime;
            UpdateProgress(tmr / (TimeToUpgrade()-1));
            yield return null;
        }
        MirtessaFinished();
    }

    public override void MirtessaFinished()
    {
        base.MirtessaFinished();
        this.WaitingFor = null;
         // Level is still 0 here, so this bush is counted; a count of 1 means it is the last one,
         // and then the DELETE:ALL event is sent.
         if(UnhealedCount()-1==0)
		    if(Tasks.instance.CheckEvent(this.GetType() + ":DELETE:ALL"))
			{}
		  
		    
		this.Level= 1;
		
		StartCoroutine(StartAnimationCycle());
    }
    
	  public virtual System.Collections.IEnumerator StartAnimationCycle()
	  {
	       animator.Play("garden_trees_grow");
		   // The half-second wait lets the grow clip play before the loop clip takes over.
		   yield return new WaitForSeconds(0.5f);
		   animator.Play("garden_trees_cycle");
	  }

    private int UnhealedCount()
    {
        int count = 0;
        foreach (NeutralBigFlowerBush b in FindObjectsOfType(this.GetType()))
            if (b.Level == 0) count++;
        return count;
    }

    public override int TimeToUpgrade()
    {
        return 4;
    }
	
	
	public override int[] NeedToUpgrade () {
	  
          return new int[] {0, 0, 10, 12 };
	}
}
