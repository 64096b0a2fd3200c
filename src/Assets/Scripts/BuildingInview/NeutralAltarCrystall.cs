/*
 * An altar whose child objects "Broken", "Worked" and "Crystall" are the visuals for levels 0 to
 * 2. A worker repair runs WorkerReached, then ReturnAfterWork, which reports progress over
 * TimeToUpgrade seconds, then WorkerFinished. Aerin's path waits one second, then runs
 * AerinFinished, which also removes "altarcrystall" from the inventory. Both paths raise Level and
 * cross-fade from the old visual to the new one. AnimBroke plays a timed sequence of sounds, fires
 * an animator trigger and marks every ItemAltarCrystall as shown.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralAltarCrystall : Building, INeutral {

	public override void Initialize(){
		AccessLevels = new int[]{0, 1, 2};
		Transform obj1 = this.transform.FindChild("Broken");
		Transform obj2 = this.transform.FindChild("Worked");
		Transform obj3 = this.transform.FindChild("Crystall");
		ObjectLevels = new Transform[]{obj1, obj2, obj3};
		Level = 0;
		LevelMax = MaxAccessLevels;
	}

	public override void UpdateLevelState(){
		base.UpdateLevelState();
		// At level 0, hides the neutralflyship object found under the level controller.
		if (Level==0) LevelController.instance.transform.GetComponent<Transform>().FindChild("Map/level22/neutralflyship").active = false;
	}
		
	public override IEnumerator AnimFade(){
		// Fades from the previous level's object to the current one, so it must run after Level++
		// and with Level at least 1.
		int level_1 = Level-1;
		int level_2 = Level;
		// The old object is switched back on so it can fade out; it is switched off at the end.
		ObjectLevels[level_1].active = true;
		Component[] broken = ObjectLevels[level_1].GetComponentsInChildren(typeof(tk2dSprite), true);
		Component[] worked = ObjectLevels[level_2].GetComponentsInChildren(typeof(tk2dSprite), true);		
		Component[] broken_ = ObjectLevels[level_1].GetComponentsInChildren(typeof(SpriteRenderer), true);
		Component[] worked_ = ObjectLevels[level_2].GetComponentsInChildren(typeof(SpriteRenderer), true);
		tk2dSprite spr = null;
		SpriteRenderer spr_ = null;
		// tmr counts seconds, so the fade takes about one second; at 0.25 s the old sprites have
		// alpha 0.75 and the new ones 0.25.
		float tmr = 0;
		while (tmr<1){
			tmr += Time.deltaTime;  
			foreach(tk2dSprite s in broken) {spr = s;
				Color c = s.color;
				float a = ((c.a = 1-tmr));
				s.color = c;
			}
			foreach(tk2dSprite s in worked) {spr = s;
				Color c = s.color;
				float a = ((c.a = tmr));
				s.color = c;
			}
			foreach(SpriteRenderer s in broken_) {spr_ = s;
				Color c = spr_.color;
				float a = ((c.a = 1-tmr));
				spr_.color = c;
			}
			foreach(SpriteRenderer s in worked_) {spr_ = s;
				Color c = spr_.color;
				float a = ((c.a = tmr));
				spr_.color = c;
			}

			yield return null;
		}		
		ObjectLevels[level_1].active = false;

	}
	
	//починка
	public override void WorkerReached(Worker worker){
		base.WorkerReached(worker);
		worker.CurrentState = Worker.UnitState.WorkWood;
		StartCoroutine(ReturnAfterWork(worker));
	}
	
	public override IEnumerator ReturnAfterWork(Worker worker){
		float tmr = 0;
		// With TimeToUpgrade at 8, progress reads 0.5 after 4 seconds.
		while (tmr<TimeToUpgrade()){
			tmr += Time.deltaTime;

			UpdateProgress(tmr/TimeToUpgrade());
			
			yield return null;}
		StartCoroutine(WorkerFinished(worker));
	}
	
	public override IEnumerator WorkerFinished(Worker worker){
		// This is not an iterator, so the body runs as soon as it is called, and the empty
		// enumerator it returns ends at once.
		StartCoroutine(base.WorkerFinished(worker));	
		WaitingFor = null;
		
		worker.WaitASec();
		Level++;
		StartCoroutine(AnimFade());
		return new object[0].GetEnumerator();
	}

	public override void AerinReached(){
		base.AerinReached ();
		Aerin aerin = UnitsController.instance.MyAerin as Aerin;
		aerin.CurrentState = Aerin.UnitState.Work;
		StartCoroutine(ReturnAfterWork_a());
	}	
		
	public override IEnumerator ReturnAfterWork_a(){
		yield return new WaitForSeconds(1);
		AerinFinished();

	}
	
	public override void AerinFinished(){
		base.AerinFinished();
		Level++;
		StartCoroutine(AnimFade());
		Inventory.instance.Del("altarcrystall");
		Achievements.instance.CheckBalance();
	}

	
	public override int TimeToUpgrade(){return (int)8;}
	
	public override int[] NeedToUpgrade(){
		// Four cost amounts apply only when repairing from level 0; later levels cost nothing.
		if (Level==0) return new int[]{15, 20, 20, 10};
		else return new int[]{0, 0, 0, 0};
	}
	
	public virtual IEnumerator AnimBroke()
	{
		yield return new WaitForSeconds(3.8f);
		bgMusic.inst.play("cannon_burst");
		yield return new WaitForSeconds(1f);
		bgMusic.inst.play("crystall_down");
		Animator anim = (Animator)this.transform.GetComponentInChildren(typeof(Animator));
		anim.SetTrigger("broke");
		yield return new WaitForSeconds(0.8f);
		// Buildings that are not ItemAltarCrystall cast to null and are skipped.
		for (int i=0; i<BuildingsController.instance.Buildings.Length; i++)
		{
			ItemAltarCrystall ic = BuildingsController.instance.Buildings[i] as ItemAltarCrystall;
			if (ic) ic.Showed = true;
		}
	}
}
