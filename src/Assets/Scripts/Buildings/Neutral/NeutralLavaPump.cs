/*
 * A neutral building that Aerin switches off. Reaching it sets her to Work, and a timer runs for
 * TimeToUpgrade seconds with progress updates. AerinFinished then raises Level, hides the light,
 * steam, smoke and lava particle children, and puts every Animator under the pump object into its
 * "Idle" state.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class NeutralLavaPump : Building , INeutral {
	
	private int _timeToUpgrade;

	public override void Start(){
		base.Start();
		_timeToUpgrade = 4;
    }

    public override void Initialize()
    {
        Level = 0;
		AccessLevels = new int[2]{0,1};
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
        Level++;
		transform.FindChild("anim/Object_Lava_pump/Lava_pump/Lava_pump_Light").active = false;
		transform.FindChild("anim/steam_effect").active = false;
		transform.FindChild("anim/Particle_Smoke").active = false;
		transform.FindChild("anim/Lava_Particle").active = false;
		// Passing true also collects Animators on inactive children, so hidden parts are reset
		// too.
		var comps = transform.FindChild("anim/Object_Lava_pump").GetComponentsInChildren(typeof(Animator),true);
		foreach(Animator up in comps)
			up.Play("Idle");
    }

    public override int TimeToUpgrade()
    {
    	return _timeToUpgrade;
    }
    
    public override int[] NeedToUpgrade(){
		return new int[4]{10,10,0,0};
    }
}
