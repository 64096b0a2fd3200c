/*
 * A neutral gate that Aerin works on for four seconds, with progress reported each frame. After
 * that, Level is set to 1, both gate part animations play and the gate effect is switched on.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class NeutralMagicGates : Building , INeutral {
    public override void Initialize()
    {
        AccessLevels = new int[2]{0,1};
        // No level objects are assigned; the opened look comes only from the animations and effect
        // started in AerinFinished.
        ObjectLevels = null;
        Level = 0;
		LevelMax = MaxAccessLevels;
    }

    public override void AerinReached()
    {
        base.AerinReached();
        Aerin aerin = UnitsController.instance.MyAerin;
        aerin.CurrentState = Aerin.UnitState.Work;
        StartCoroutine(ReturnAfterWork());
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
        // Level is assigned rather than incremented, so finishing again still leaves it at 1.
        Level = 1;
		((Animator)((Transform)transform.FindChild("Object_Gate/Gate_part1")).GetComponent(typeof(Animator))).Play("anim_gate1");
		((Animator)((Transform)transform.FindChild("Object_Gate/Gate_part2")).GetComponent(typeof(Animator))).Play("anim_gate2");
		transform.FindChild("Object_Gate/magic_gate_effect").active = true;
    }

    public override int TimeToUpgrade()
    {
    	return 4;
    }
    
    public override int[] NeedToUpgrade(){
		// The cost uses only the second and third resource slots, 8 and 12.
		return new int[4]{0,8,12,0};
    }
}
