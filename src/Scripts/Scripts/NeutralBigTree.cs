/*
 * Tree that Mirtessa heals from Level 0 to 1 after a timed progress bar. Healing the last one
 * fires a task event, and once every tree under the level is healed the grass sprite fades in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class NeutralBigTree : Building, INeutral
{
    public override void Start() { base.Start(); }

    public override void Initialize()
    {
        AccessLevels = new int[] { 0, 1 };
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
        // The heal runs ReturnAfterWork, which ends in MirtessaFinished.
        StartCoroutine(ReturnAfterWork());
    }
    public override 
	
	System.Collections.IEnumerator ReturnAfterWork()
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
        // Counted before Level is set, so this tree is included; a result of 1 means it is the
        // last.
        if(UnhealedCount()-1==0)
		    if(Tasks.instance.CheckEvent(this.GetType() + ":DELETE:ALL"))
			{}
		  
		    
		this.Level= 1;
		StartCoroutine(MakeGrassGreen());
    }
	
	
	
	  public virtual System.Collections.IEnumerator MakeGrassGreen()
	  {
	      // Any tree not yet at Level 1 ends the coroutine, so only the heal that completes the
	      // set starts the fade.
	      Component [] bigtrees=LevelController.instance.GetComponentsInChildren(typeof(NeutralBigTree));
		  NeutralBigTree bigtree=null;
		  
		  foreach(NeutralBigTree t in bigtrees)
		    {  bigtree=t;
			   if(bigtree.Level!=1) yield break;
			}  
		   
		   SpriteRenderer grass=LevelController.instance.transform.FindChild("Map/level13/grass").GetComponent(typeof(SpriteRenderer))as SpriteRenderer;
		   
		   float tmr=0;
		   // Alpha follows elapsed time, going from about 0 to 1 over one second.
		   while(tmr<1)
		   { tmr+=Time.deltaTime;
		     Color faded=grass.color;
		     faded.a=tmr;
		     grass.color=faded;
			 yield return null;
		   }
		   Color full=grass.color;
		   // The last frame can leave alpha slightly above 1, so it is pinned to exactly 1.
		   full.a=1;
		   grass.color=full;
		   
	  }

    private int UnhealedCount()
    {
        int n = 0;
        foreach (NeutralBigTree t in FindObjectsOfType(this.GetType()))
            if (t.Level != 1) n++;
        return n;
    }

    public override int TimeToUpgrade()
    {
        return 4;
    }
	
	public override int[] NeedToUpgrade () {
	  
          return new int[] { 0, 0, 0, 20 };
	}
}
