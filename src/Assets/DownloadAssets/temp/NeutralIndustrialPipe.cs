/*
 * A neutral pipe that a Worker repairs, shown as one of three pipe variants. When the worker
 * arrives it is set to WorkWood, and a coroutine advances progress over TimeToUpgrade seconds.
 * WorkerFinished then raises Level and starts AnimFade, which cross-fades the sprites of the
 * previous level object into the current one. ObjectLevels ties each Level to a child: 0 to Broken
 * and 1 to Worked.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class NeutralIndustrialPipe : Building, INeutral
{
	private int _pipetype;

	public virtual int PipeType
	{
		get
		{
			return _pipetype;
		}
		set
		{
			_pipetype = value;
			// Each value shows the matching pipe under both Broken and Worked and hides the other
			// two; a value outside 0–2 hides all six.
			transform.FindChild("Broken/pipe1").active = _pipetype == 0;
			transform.FindChild("Worked/pipe1").active = _pipetype == 0;
			transform.FindChild("Broken/pipe2").active = _pipetype == 1;
			transform.FindChild("Worked/pipe2").active = _pipetype == 1;
			transform.FindChild("Broken/pipe3").active = _pipetype == 2;
			transform.FindChild("Worked/pipe3").active = _pipetype == 2;
		}
	}

	public NeutralIndustrialPipe()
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
		Transform transform = this.transform.FindChild("Worked");
		Transform transform2 = this.transform.FindChild("Broken");
		ObjectLevels = new Transform[2]
		{
transform2,
transform
};
		Level = 0;
		LevelMax = MaxAccessLevels;
	}

	public override void WorkerReached(Worker worker)
	{
		base.WorkerReached(worker);
		worker.CurrentState = Worker.UnitState.WorkWood;
		StartCoroutine_Auto(ReturnAfterWork(worker));
	}

	public override IEnumerator ReturnAfterWork(Worker worker)
	{
		float timer = 0f;
		while (timer < (float)TimeToUpgrade())
		{
			timer += Time.deltaTime;
			UpdateProgress(timer / (float)TimeToUpgrade());
			yield return null;
		}
		StartCoroutine_Auto(WorkerFinished(worker));
	}

	public override IEnumerator AnimFade()
	{
		// Expects Level to be raised already: at Level 1 it fades ObjectLevels[0] out and
		// ObjectLevels[1] in.
		int previousLevel = Level - 1;
		int currentLevel = Level;
		// Reactivated so the old sprites stay visible while they fade.
		ObjectLevels[previousLevel].active = true;
		Component[] oldSprites = ObjectLevels[previousLevel].GetComponentsInChildren(typeof(tk2dSprite), true);
		Component[] newSprites = ObjectLevels[currentLevel].GetComponentsInChildren(typeof(tk2dSprite), true);
		Component[] oldRenderers = ObjectLevels[previousLevel].GetComponentsInChildren(typeof(SpriteRenderer), true);
		Component[] newRenderers = ObjectLevels[currentLevel].GetComponentsInChildren(typeof(SpriteRenderer), true);
		float timer = 0f;
		// Lasts about one second; old alpha goes 1 − timer while new alpha goes timer.
		while (timer < 1f)
		{
			timer += Time.deltaTime;
			foreach (tk2dSprite sprite in oldSprites)
			{
				Color color = sprite.color;
				color.a = 1f - timer;
				sprite.color = color;
			}
			foreach (tk2dSprite sprite in newSprites)
			{
				Color color = sprite.color;
				color.a = timer;
				sprite.color = color;
			}
			foreach (SpriteRenderer spriteRenderer in oldRenderers)
			{
				Color color = spriteRenderer.color;
				color.a = 1f - timer;
				spriteRenderer.color = color;
			}
			foreach (SpriteRenderer spriteRenderer in newRenderers)
			{
				Color color = spriteRenderer.color;
				color.a = timer;
				spriteRenderer.color = color;
			}
			yield return null;
		}
		ObjectLevels[previousLevel].active = false;
	}

	public override IEnumerator WorkerFinished(Worker worker)
	{
		StartCoroutine_Auto(base.WorkerFinished(worker));
		WaitingFor = null;
		worker.WaitASec();
		((ParticleSystem)transform.FindChild("Broken/smoke").GetComponent(typeof(ParticleSystem))).Emit(0);
		Level = Level + 1;
		StartCoroutine_Auto(AnimFade());
		BuildingsController.instance.UpdateSelect();
		// Returns an empty enumerator, so a coroutine started on this method ends at once; the
		// work is done by the coroutines started above.
		return UnityRuntimeServices.EmptyEnumerator;
	}

	public override int TimeToUpgrade()
	{
		return 4;
	}

	public override int[] NeedToUpgrade()
	{
		return new int[4]
		{
10,
10,
0,
0
};
	}
}
