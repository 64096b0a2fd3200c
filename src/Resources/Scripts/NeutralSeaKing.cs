/*
 * Neutral building upgraded by the player's Aerin unit rather than a worker. On arrival Aerin
 * switches to Speak while ReturnAfterWork reports progress for 4 seconds, the value Start sets.
 * AerinFinished then raises Level by one. NeedToUpgrade returns four zeros, so it has no cost.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralSeaKing : Building, INeutral
{
	public override void Start()
	{
		base.Start();
		_timeToUpgrade = 4;
	}

	public override void Initialize()
	{
		base.Initialize();
		Level = 0;
		AccessLevels = new int[2] { 0, 1};
		Model3d = true;
    }
    
    public override void AerinReached()
	{
		base.AerinReached();
		Aerin aerin = UnitsController.instance.MyAerin;
		aerin.CurrentState = Aerin.UnitState.Speak;
		StartCoroutine(ReturnAfterWork());
	}

	public override IEnumerator ReturnAfterWork()
	{
	    float tmr = 0;
		// Progress runs from near 0 to about 1 before AerinFinished is called exactly once.
		while (tmr < TimeToUpgrade())
		{
		    tmr += Time.deltaTime;
            UpdateProgress(tmr / (float)TimeToUpgrade());
			yield return null;
		}

		AerinFinished();
	}

	public override void AerinFinished()
	{
		base.AerinFinished();
	    Level = Level + 1;
	}

	public override int TimeToUpgrade() { return _timeToUpgrade; }

	public override int[] NeedToUpgrade() { return new int[4]; }

	int _timeToUpgrade;
}
