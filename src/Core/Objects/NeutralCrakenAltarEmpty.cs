/*
 * Rebuilds a neutral altar through five visual stages, with one child object per level. Either a
 * worker or Aerin can do a step. Reaching the building starts a coroutine that cross-fades the
 * current stage's sprites into the next one over TimeToUpgrade() seconds and reports progress. The
 * matching finish method then raises Level by one, and the Aerin route also removes the amulet
 * from the inventory. The costs of the first three steps come from the lighthouse cost table.
 */
using UnityEngine;
using System.Collections;
using tk2dRuntime.TileMap;

[System.Serializable]
public class NeutralCrakenAltarEmpty : Building, INeutral
{
    private int _timeToUpgrade;

    public override void Initialize()
    {
        AccessLevels = new int[] { 0,1,2,3,  4 };

        Transform obj4 = (Transform)transform.FindChild("Broken");
            
        Transform obj8 = (Transform)transform.FindChild("Worked1");
        Transform obj12 = (Transform)transform.FindChild("Worked2");
        Transform obj16 = (Transform)transform.FindChild("Worked3");
        Transform obj20 = (Transform)transform.FindChild("Worked4");
        
        // The index in this array equals Level, so the fades always pair ObjectLevels[Level] with
        // ObjectLevels[Level + 1].
        ObjectLevels = new Transform[]  { obj4,obj8,obj12,obj16,obj20 };
        
        Level = 0;

        _timeToUpgrade = 4; ///< constructing
    }
    
    public override void WorkerReached(Worker worker)
    {
        base.WorkerReached(worker);
        worker.CurrentState = Worker.UnitState.Talk;
        StartCoroutine(ReturnAfterWork(worker));
    }
    
    public override IEnumerator ReturnAfterWork(Worker worker)
    {		
        Component[] prev = (Component[])ObjectLevels[Level + 0].GetComponentsInChildren(typeof(tk2dSprite), true);
        Component[] next = (Component[])ObjectLevels[Level + 1].GetComponentsInChildren(typeof(tk2dSprite), true);
        tk2dBaseSprite spr = null;

        // The next stage is enabled before the fade so that its sprites, which are fetched
        // including inactive ones, become visible as their alpha rises.
        ObjectLevels[Level + 1].active = true;
        
        float tmr = 0;
        while (tmr < TimeToUpgrade())
        {
            tmr += Time.deltaTime;
        
            // Example with 4 seconds: at tmr = 1 the old stage is at alpha 0.75 and the new one is
            // at 0.25.
            foreach (tk2dBaseSprite obj in prev) { float alpha = 1 - tmr / TimeToUpgrade(); spr = (tk2dBaseSprite)obj; var col = spr.color; col.a = alpha; spr.color = col;  }
            foreach (tk2dBaseSprite obj in next) { float alpha = tmr / TimeToUpgrade() ; spr = (tk2dBaseSprite)obj; var col = spr.color; col.a = alpha; spr.color = col;  }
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
        
        Level++;
		// This method has no yield, so its whole body runs when it is called, and Level is already
		// raised by the time StartCoroutine receives the empty enumerator.
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
    }    
    
    public override void AerinReached()
    {
        base.AerinReached ();

        
        Aerin aerin = UnitsController.instance.MyAerin;
        aerin.CurrentState = Aerin.UnitState.Work;
        StartCoroutine(ReturnAfterWork());
    }
    
    public override IEnumerator ReturnAfterWork()
    {        
        Component[] prev = (Component[])ObjectLevels[Level + 0].GetComponentsInChildren(typeof(tk2dSprite), true);
        Component[] next = (Component[])ObjectLevels[Level + 1].GetComponentsInChildren(typeof(tk2dSprite), true);
        tk2dBaseSprite spr = null;

        ObjectLevels[Level + 1].active = true;
        
        float tmr = 0;
        while (tmr < TimeToUpgrade())
        {
            tmr += Time.deltaTime;
        
            foreach (tk2dBaseSprite obj in prev) { float alpha = 1 - tmr / TimeToUpgrade(); spr = (tk2dBaseSprite)obj; var col = spr.color; col.a = alpha; spr.color = col;  }
            foreach (tk2dBaseSprite obj in next) { float alpha =  tmr / TimeToUpgrade() ; spr = (tk2dBaseSprite)obj; var col = spr.color; col.a = alpha; spr.color = col;  }
            UpdateProgress(tmr / TimeToUpgrade());
            yield return null;
        }                
        AerinFinished();
    }           
    
    public override void AerinFinished()
    {
        base.AerinFinished();

        Inventory.instance.Del("amulet");
        

        Level++;
    }
    

    public override int TimeToUpgrade()
    {
        return _timeToUpgrade;  
    }
    
    public override int[] NeedToUpgrade()
    {
        // Levels 0 to 2 charge the lighthouse cost of the next level, so Level 1 returns
        // lighthouse_cost[2]; higher levels are free.
        if (Level <=2) return Economics.lighthouse_cost[Level+1];
        else return new int[] {0,0,0,0};
    }
}
