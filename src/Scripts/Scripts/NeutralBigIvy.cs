/*
 * Ivy that Aerin clears: after a timed progress bar it removes itself through BuildingsController.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class NeutralBigIvy : Building, INeutral
{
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
        
        // Work lasts TimeToUpgrade() - 1 seconds, 4 here, with progress going from 0 toward 1.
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
		// Deletion is the whole result; there is no level change.
		BuildingsController.instance.Delete(this);
		
	}

    public override int TimeToUpgrade()
    {
        return 5;
    }
	
	public override int[] NeedToUpgrade () {
          return new int[] {0,0,3,8};
	}
}
