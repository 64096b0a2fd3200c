/*
 * A neutral dam that workers raise through four stages. WorkerReached starts the timed work, and
 * ReturnAfterWork reports progress and then calls WorkerFinished. WorkerFinished raises Level, and
 * at level 3 it starts two fades together: a cross-fade of the stage sprites, and a fade that
 * hides a map water block while revealing its free-water sprite.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralDamb1 : Building, INeutral {

	private int _timeToUpgrade;

	public NeutralDamb1 () {

	}

	public override void Initialize () {
		AccessLevels = new int[] {0,1,2,3};
		Transform level0 = transform.FindChild("Level0");
		Transform level1 = transform.FindChild("Level1");
		Transform level2 = transform.FindChild("Level2");
		Transform level3 = transform.FindChild("Level3");
		
		ObjectLevels = new Transform[]{level0,level1,level2,level3};
		Level = 0;
		LevelMax = MaxAccessLevels;

		_timeToUpgrade = 4;
	}

	public override void WorkerReached (Worker worker) {
		base.WorkerReached(worker);
		worker.CurrentState = Worker.UnitState.WorkWood;
		StartCoroutine(ReturnAfterWork(worker));
	}

	public override IEnumerator ReturnAfterWork(Worker worker) {
		float tmr = 0;

		// Progress grows by each frame's time, so with the 4-second time, 3 s elapsed gives 0.75.
		while (tmr < TimeToUpgrade()) {
			tmr += Time.deltaTime;
			UpdateProgress(tmr/TimeToUpgrade());
			yield return null;
		}
		StartCoroutine(WorkerFinished(worker));
	}

	/// <summary>
	/// Fades stage Level-1 out and stage Level in over roughly one second. The old stage is enabled
	/// for the fade and disabled afterwards.
	/// </summary>
	public override IEnumerator AnimFade() {
		int firstLevel = Level - 1;
		int secondLevel = Level;

		ObjectLevels[firstLevel].active = true;

		// Inactive children are included, so hidden stage sprites are faded too.
		Component[] spritesInFirstLevel = ObjectLevels[firstLevel].GetComponentsInChildren(typeof(tk2dSprite),true);
		Component[] spritesInSecondLevel = ObjectLevels[secondLevel].GetComponentsInChildren(typeof(tk2dSprite),true);
		Component[] spritesInFirstLevel_ = ObjectLevels[firstLevel].GetComponentsInChildren(typeof(SpriteRenderer),true);
		Component[] spritesInSecondLevel_ = ObjectLevels[secondLevel].GetComponentsInChildren(typeof(SpriteRenderer),true);
		float tmr = 0;

		while (tmr < 1f) {			
			tmr += Time.deltaTime;

			foreach (tk2dSprite spriteChild2 in spritesInFirstLevel) {
				float a = 1-tmr;
				Color c = spriteChild2.color;
				c.a = a;
				spriteChild2.color = c;
			} 
			
			foreach (tk2dSprite spriteChild2 in spritesInSecondLevel) {
				float a = tmr;
				Color c = spriteChild2.color;
				c.a = a;
				spriteChild2.color = c;
			} 

			foreach (SpriteRenderer spriteChild2 in spritesInFirstLevel_) {
				float a = 1-tmr;
				Color c = spriteChild2.color;
				c.a = a;
				spriteChild2.color = c;
			} 
			
			foreach (SpriteRenderer spriteChild2 in spritesInSecondLevel_) {
				float a = tmr;
				Color c = spriteChild2.color;
				c.a = a;
				spriteChild2.color = c;
			} 

			yield return null;
		}

		ObjectLevels[firstLevel].active = false;
	}

	/// <summary>
	/// Has no yield, so this runs as soon as it is called.
	/// </summary>
	public override IEnumerator WorkerFinished (Worker worker) {
		StartCoroutine(base.WorkerFinished(worker));
		
		WaitingFor = null;
		worker.WaitASec();
		Level++;
		if (Level == 3) {
			StartCoroutine(AnimFade());
			StartCoroutine(AnimWater());
		}
		BuildingsController.instance.UpdateSelect();
		return new object[0].GetEnumerator();
	}

	/// <summary>
	/// Finds the block sprite and its free child by a fixed path under the level controller, so it
	/// only works on a map that has Map/level14/block1.
	/// </summary>
	public virtual IEnumerator AnimWater () {
		tk2dSprite waterBlock = (tk2dSprite)LevelController.instance.transform.FindChild("Map/level14/block1").GetComponent(typeof(tk2dSprite));
		tk2dSprite waterFree = (tk2dSprite)LevelController.instance.transform.FindChild("Map/level14/block1/free").GetComponent(typeof(tk2dSprite));
		float tmr = 0;

		while (tmr < 1) {
			tmr+=Time.deltaTime;

			// Mathf.Lerp clamps its factor to 0..1, so even when tmr passes 1 on the last frame,
			// the block ends fully transparent and the free sprite fully opaque.
			float a = Mathf.Lerp(1,0,tmr);
			Color c = waterBlock.color;
			c.a = a;
			waterBlock.color = c;
			float ad = Mathf.Lerp(0,1,tmr);
			Color cd = waterFree.color;
			cd.a = ad;
			waterFree.color = cd;
			yield return null;
		}
	}

	public override int TimeToUpgrade() {
		return _timeToUpgrade;
	}
	public override int[] NeedToUpgrade () {
		return (Level != 3) ? Economics.dam_cost[Level+1] : new int[]{};
	}
}
