/*
 * A neutral building that Aerin upgrades. When she arrives she is set to Speak, and a coroutine
 * fills the progress bar over TimeToUpgrade seconds; then AerinFinished raises Level by one.
 * AccessLevels lists levels 0 and 1.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class NeutralGryphonKing : Building, INeutral
{
	private int _timeToUpgrade;

	public NeutralGryphonKing()
	{
	}

	public override void Start()
	{
		base.Start();
		_timeToUpgrade = 4;
	}

	public override void Initialize()
	{
		base.Initialize();
		Level = 0;
		AccessLevels = new int[]
		{
0,
1
};
		Model3d = true;
	}

	public override void AerinReached()
	{
		base.AerinReached();
		Aerin myAerin = UnitsController.instance.MyAerin;
		myAerin.CurrentState = Aerin.UnitState.Speak;
		StartCoroutine_Auto(ReturnAfterWork());
	}

	public override IEnumerator ReturnAfterWork()
	{
		float timer = 0f;
		// Start sets the time to 4 seconds, so the ratio passed to UpdateProgress climbs from near
		// 0 to about 1.
		while (timer < TimeToUpgrade())
		{
			timer += Time.deltaTime;
			UpdateProgress(timer / (float)TimeToUpgrade());
			yield return null;
		}
		AerinFinished();
	}

	public override void AerinFinished()
	{
		base.AerinFinished();
		Level = Level + 1;
	}

	public override int TimeToUpgrade()
	{
		return _timeToUpgrade;
	}

	public override int[] NeedToUpgrade()
	{
		return new int[4];
	}
}
