/*
 * Removable blocker cleared by Aerin. When she reaches it, she is put into her Work state and a
 * coroutine reports progress over a fixed three seconds. It then calls AerinFinished, which
 * deletes the building through BuildingsController. TimeToRemove reports 4 only after Start has
 * run.
 */
using UnityEngine;
using System.Collections;
#pragma warning disable 219
#pragma warning disable 414

[System.Serializable]
public class BlockerBigShell : Building ,IBlocker {

	private int _timeToRemove=0;

	public BlockerBigShell (){
	}
	public override void  Start (){
		base.Start();
		_timeToRemove=4;
	}

	public override void  AerinReached (){
		base.AerinReached();
		Aerin  a = UnitsController.instance.MyAerin;
		a.CurrentState = Aerin.UnitState.Work;
		StartCoroutine(ReturnAfterWork_a());
	}

	public override IEnumerator ReturnAfterWork_a (){		
		float  tmr = 0;
		while (tmr < 3) {
			tmr += UnityEngine.Time.deltaTime;
			// The ratio can end slightly above 1, because tmr is increased before the check, e.g.
			// 2.99 plus 0.02 gives 3.01/3.
			UpdateProgress(tmr / 3);
			yield return null;
		}
		AerinFinished();
	}

	public override void  AerinFinished (){
		base.AerinFinished();
		BuildingsController.instance.Delete(this);
	}

	public override int TimeToRemove (){
		return _timeToRemove;
	}

	public override int[] NeedToRemove (){
		return new int[] {10 , 10 , 0 , 0};
	}
}
