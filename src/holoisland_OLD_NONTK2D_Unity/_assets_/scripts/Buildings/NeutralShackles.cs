/*
 * Handles a 3D neutral building that Aerin unlocks in one timed work session. AerinReached sets
 * her to Work and starts ReturnAfterWork, which reports progress over 4 seconds. AerinFinished
 * then raises Level, plays the shackles animation and stops the particles.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralShackles : Building, INeutral {
	
	public override void Initialize() {
		AccessLevels = new int[] {0, 1};
		Model3d = true;
		Level = 0;
		LevelMax = MaxAccessLevels;
	}
	
	public override void AerinReached() {
		base.AerinReached();
		Aerin aerin = UnitsController.instance.MyAerin; 
		aerin.CurrentState = Aerin.UnitState.Work;
		StartCoroutine(ReturnAfterWork());
	}
	
	public override IEnumerator ReturnAfterWork() {
		float tmr = 0;
		while (tmr<TimeToUpgrade()) {
			tmr += Time.deltaTime;
			UpdateProgress(tmr/TimeToUpgrade());
			yield return null;
		}

		AerinFinished();
	}
	
	public override void AerinFinished() {
		base.AerinFinished();
		Level+=1;
		((Animator)transform.FindChild("ModelHolder/shackles").GetComponent(typeof(Animator))).Play("shackles");
		((ParticleSystem)transform.FindChild("ModelHolder/Particles").GetComponent(typeof(ParticleSystem))).Stop();
	}
	

	public override int TimeToUpgrade() {
		return 4; 
	}
	
	public override int[] NeedToUpgrade() {
		return new[] {0, 4, 4, 0};
	}
	

}
