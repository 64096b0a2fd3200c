/*
 * Neutral building with three levels that two units raise in order: Mirtessa's heal takes Level 0
 * to 1 and Aerin's work takes it to 2. Each job runs a timed progress coroutine and then its
 * finish handler. Reaching level 2 starts a check across the level's small crystals that can
 * switch on map pieces and remove shields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class NeutralBigCrystal : Building, INeutral
{
    public override void Start() { base.Start(); }

    public override void Initialize()
    {
        AccessLevels = new int[] { 0, 1,2 };
        Transform Level0 = this.transform.FindChild("Level0");
		Transform Level1 = this.transform.FindChild("Level1");
		Transform Level2 = this.transform.FindChild("Level2");
		ObjectLevels = new Transform[] { Level0, Level1,Level2 };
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
    public override System.Collections.IEnumerator ReturnAfterWork_h()
    {
        float tmr = 0;
        // The job lasts TimeToUpgrade() - 1 seconds, 3 here, while progress climbs from 0 toward
        // 1.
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
        this.Level = 1;
    }

    public override void AerinReached()
    {
        base.AerinReached();
        Aerin aerin = UnitsController.instance.MyAerin;
        aerin.CurrentState = Aerin.UnitState.Work;
        StartCoroutine(ReturnAfterWork());
    }

    public override System.Collections.IEnumerator ReturnAfterWork()
    {
        float tmr = 0;
        
        while (tmr < (TimeToUpgrade() - 1))
        {
            tmr += Time.deltaTime;
            UpdateProgress(tmr / (TimeToUpgrade() - 1));
            yield return null;
        }
        AerinFinished();
    }

    public override void AerinFinished()
    {
        base.AerinFinished();
        this.Level= 2;
		CheckSmallCrystalls();
                
    }
	
	
	public virtual void CheckSmallCrystalls()
	{
			// Goes on only when every NeutralSmallCrystall under the level is at Level 1 and this
			// crystal is at Level 2; with no small crystals the first test passes.
			Component[] smallCrystalls=LevelController.instance.GetComponentsInChildren(typeof(NeutralSmallCrystall));
			foreach(NeutralSmallCrystall bomb in smallCrystalls)
			    if(bomb.Level !=1)
				   return;
			
   		   if(this.Level !=2)
		      return;
		      LevelController.instance.transform.FindChild("Map/level40/3").active=true;
			  LevelController.instance.transform.FindChild("Map/level40/4").active=true;
			  LevelController.instance.transform.FindChild("Map/level40/5").active=true;
			
		      
		   NeutralDutch dutch=FindObjectOfType(typeof(NeutralDutch))as NeutralDutch;	
		  // RemoveShields runs as a coroutine on this crystal, so it stops if this object is
		  // disabled or destroyed.
		  if(dutch) 
		      StartCoroutine(dutch.RemoveShields());
		
	}

    public override int TimeToUpgrade()
    {
        return 4;
    }
	
	/// <summary>
	/// Cost depends on the current level; from Level 2 on nothing more is asked.
	/// </summary>
	public override int[] NeedToUpgrade () {
	 if(Level==0)
   	      return new int[] {15, 20, 20, 10 };
      else if(Level==1)
	      return new int[] {10,15,10,0};
      else		  
          return new int[] { 0, 0, 0, 0 };
	}
}
