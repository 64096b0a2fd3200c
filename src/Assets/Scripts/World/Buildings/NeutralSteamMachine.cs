/*
 * A neutral steam machine that Aerin breaks. She works for TimeToUpgrade()-1 seconds while
 * progress is reported. Then Level rises, the child animator plays its "broken" trigger, and a
 * destruction sound follows shortly after.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class NeutralSteamMachine : Building, INeutral
{
	public override void Initialize(){
		AccessLevels = new int[]{0,1};
		// No level objects here; the visual change comes from the animator instead.
		ObjectLevels = null;

		Level = 0;
		LevelMax = MaxAccessLevels;
	}
	
	public override void AerinReached(){
		base.AerinReached();
		Aerin aerin = UnitsController.instance.MyAerin;
		aerin.CurrentState = Aerin.UnitState.Work;
		StartCoroutine(ReturnAfterWork());
	}
	
	public override IEnumerator ReturnAfterWork(){
		float tmr = 0;
		while (tmr < TimeToUpgrade()-1) {
			tmr += Time.deltaTime;
			UpdateProgress(tmr/(TimeToUpgrade()-1));
			yield return null;
		}
		AerinFinished();
	}
	
	public override void AerinFinished(){
		base.AerinFinished();
		Level = Level + 1;
		((Animator)transform.FindChild("anim").GetComponent(typeof(Animator))).SetTrigger("broken");
		StartCoroutine(playSndBoom());
	}
	
	public virtual IEnumerator playSndBoom(){
		// Delays the sound 0.3 seconds after the break animation is triggered.
		yield return new WaitForSeconds(0.3f);
		bgMusic.inst.play("destroy_steam_machine");
	}
	public override int TimeToUpgrade(){
		return 5;
	}

	public override int[] NeedToUpgrade(){
		return new int[]{10,15,10,0};
	}
}
