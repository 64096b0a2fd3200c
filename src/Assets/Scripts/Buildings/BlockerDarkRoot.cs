/*
 * Root blocker healed by Mirtessa. Initialize sets access levels 0 and 1, mapping level 0 to the
 * Broken child and level 1 to the Worked child. When Mirtessa arrives she is set to Heal, and a
 * three-second progress timer runs alongside AnimRoots. Afterwards MirtessaFinished raises Level
 * to 1 and then deletes the building.
 */
using UnityEngine;
using System.Collections;
#pragma warning disable 219
#pragma warning disable 414

[System.Serializable]
public class BlockerDarkRoot : Building ,IBlocker {

	private int _timeToRemove=0;
	
	private Animator anim=null;
	public BlockerDarkRoot (){
	}
	public override void  Start (){
		base.Start();
		_timeToRemove=4;
		 // The animator is cached here for AnimRoots, so Start must run before Mirtessa reaches
		 // the building.
		 anim = (Animator)transform.FindChild("Broken/root_anim_0").GetComponent(typeof(Animator));
	}

	public override void  Initialize (){
		AccessLevels=new int[]{0 , 1};
		Transform  zero = transform.FindChild("Broken");
		Transform  one = transform.FindChild("Worked");
		ObjectLevels=new Transform[]{zero , one , null , null};
		Level=0;
		LevelMax=MaxAccessLevels;
	}

	public override void  MirtessaReached (){
		base.MirtessaReached();
		Mirtessa  a = UnitsController.instance.MyMirtessa;
		a.CurrentState = Mirtessa.UnitState.Heal;
		StartCoroutine(ReturnAfterWork_m());
	}

	public override IEnumerator ReturnAfterWork_m (){
		// Started without waiting, so the roots animation begins one second into the three-second
		// progress.
		StartCoroutine(AnimRoots());
		float  tmr = 0;
		while (tmr < 3) {
			tmr += UnityEngine.Time.deltaTime;
			UpdateProgress(tmr / 3);
			yield return null;
		}
		MirtessaFinished();
	}

	public virtual IEnumerator AnimRoots (){
		yield return new WaitForSeconds(1);
		anim.Play("roots");
	}

	public override void  MirtessaFinished (){
		base.MirtessaFinished();
		Level=1;
		BuildingsController.instance.Delete(this);
	}

	public override int  TimeToRemove (){
		return _timeToRemove;
	}

	public override int[]  NeedToRemove (){
		return new int[] {0 , 2 , 4 , 0};
	}
}
