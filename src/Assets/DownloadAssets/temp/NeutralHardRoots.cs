/*
 * A neutral roots object that Mirtessa heals. Initialize maps Level 0 to the Broken child and
 * Level 1 to Worked. MirtessaReached starts a timed coroutine, and MirtessaFinished sets Level to
 * 1 and plays the Root animation.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class NeutralHardRoots : Building, INeutral
{
	public NeutralHardRoots()
	{
	}

	public override void Start()
	{
		base.Start();
	}

	public override void Initialize()
	{
		AccessLevels = new int[]
		{
0,
1
};
		Transform transform = this.transform.FindChild("Broken");
		Transform transform2 = this.transform.FindChild("Worked");
		ObjectLevels = new Transform[2]
		{
transform,
transform2
};
		Level = 0;
		LevelMax = MaxAccessLevels;
	}

	public override void MirtessaReached()
	{
		base.MirtessaReached();
		Mirtessa myMirtessa = UnitsController.instance.MyMirtessa;
		myMirtessa.CurrentState = Mirtessa.UnitState.Heal;
		StartCoroutine_Auto(ReturnAfterWork());
	}

	public override IEnumerator ReturnAfterWork()
	{
		float timer = 0f;
		// Runs for TimeToUpgrade() - 1 seconds, which is 3 seconds with the value 4, so progress
		// is timer / 3.
		while (timer < (float)(TimeToUpgrade() - 1))
		{
			timer += Time.deltaTime;
			UpdateProgress(timer / (float)(TimeToUpgrade() - 1));
			yield return null;
		}
		MirtessaFinished();
	}

	public override void MirtessaFinished()
	{
		base.MirtessaFinished();
		WaitingFor = null;
		// True only when this is the last object of its type in the scene and Tasks accepts the
		// event named by the type plus ":DELETE:ALL".
		if (((Array)UnityEngine.Object.FindObjectsOfType(this.GetType())).Length - 1 == 0 && Tasks.instance.CheckEvent(RuntimeServices.op_Addition(this.GetType(), ":DELETE:ALL")))
		{
		}
		// Level is assigned, not incremented, so finishing again keeps it at 1.
		Level = 1;
		((Animator)transform.FindChild("Worked/radix").GetComponent(typeof(Animator))).Play("Root");
	}

	public override int TimeToUpgrade()
	{
		return 4;
	}

	public override int[] NeedToUpgrade()
	{
		return new int[4]
		{
0,
0,
10,
12
};
	}
}
