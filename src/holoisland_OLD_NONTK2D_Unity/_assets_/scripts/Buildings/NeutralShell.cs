/*
 * Handles a neutral shell that Aerin opens in two timed work steps and then loots for a pearl. At
 * Level 0 or 1 she works through ReturnAfterWork, which takes 9 seconds. At Level 2 or higher she
 * picks up through a one-second wait. Every path ends in AerinFinished, which advances Level and
 * applies that step's effect.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class NeutralShell : Building, INeutral {
	
	/// <summary>
	/// This is only set in Start, so TimeToUpgrade returns 0 if it is called before Start.
	/// </summary>
	int _timeToUpgrade;
	
	public override void Start() {
		base.Start();
		_timeToUpgrade=9;
	}
	
	public override void Initialize() {
		AccessLevels = new int[] {0, 1, 2, 3};
		Transform worked = transform.FindChild("Level0");
		Transform broken = transform.FindChild("Level0");
		Transform pearl = transform.FindChild("Level1");
		// Level0 is listed twice, so Levels 0 and 1 show the same object. Levels 2 and 3 both show
		// the pearl object.
		ObjectLevels = new Transform[] {worked, broken, pearl, pearl};
		Level = 0;
		LevelMax = MaxAccessLevels;
	}
	
	public override void AerinReached() {
		base.AerinReached();
		Aerin aerin = UnitsController.instance.MyAerin; 
		if (Level == 0 || Level == 1) {
			aerin.CurrentState = Aerin.UnitState.Work;
			StartCoroutine(ReturnAfterWork());
		} else {
			aerin.CurrentState = Aerin.UnitState.Pickup;
			StartCoroutine(ReturnAfterWork_a());
		}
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
	
	public override IEnumerator ReturnAfterWork_a() {
		yield return new WaitForSeconds(1);
		AerinFinished();
	}
	
	public override void AerinFinished() {
		base.AerinFinished();
		Level+=1;
		print(Level);
		// Trace: the first finish moves Level from 0 to 1 and removes "sharpcorall". The second
		// moves it from 1 to 2 and fades in the pearl object. The third adds "pearl", hides the
		// pearl sprite and pins Level at 3. Later pickups set Level back to 3 and add a pearl
		// again.
		if (Level == 1) {
			Inventory.instance.Del("sharpcorall");
		} else if (Level == 2) {
			StartCoroutine(AnimFade());
		} else {
			Inventory.instance.Add("pearl");
			transform.FindChild("Level1/pearl").active = false;
			Level = 3;
		}
	}
	
	public override IEnumerator AnimFade() {
		// Entered at Level 2, so l0 is 1 (the Level0 object) and l1 is 2 (the Level1 object).
		int l0 = Level-1;
		int l1 = Level;
		ObjectLevels[l0].active = true;
		
		var broken = ((Transform)ObjectLevels[l0]).GetComponentsInChildren(typeof(tk2dSprite), true);
		var worked = ((Transform)ObjectLevels[l1]).GetComponentsInChildren(typeof(tk2dSprite), true);
		
		var broken_ = ((Transform)ObjectLevels[l0]).GetComponentsInChildren(typeof(SpriteRenderer), true);
		var worked_ = ((Transform)ObjectLevels[l1]).GetComponentsInChildren(typeof(SpriteRenderer), true);
		
		tk2dSprite spr = null;
		SpriteRenderer spr_ = null;
		
		float tmr = 0;
		while (tmr<1) {
			tmr+=Time.deltaTime;
			
			foreach(tk2dSprite spr_dw in broken) {
				spr = spr_dw;
				Color b = spr.color;
				b.a = 1-tmr;
				spr.color = b;
			}
			
			foreach(tk2dSprite spr_upd in worked) {
				spr = spr_upd;
				Color b = spr.color;
				b.a = tmr;
				spr.color = b;
			}
			
			foreach(SpriteRenderer _spr_dw in broken_) {
				spr_ = _spr_dw;
				Color b = spr_.color;
				b.a = 1-tmr;
				spr_.color = b;
			}
			
			foreach(SpriteRenderer _spr_upd in worked_) {
				spr_ = _spr_upd;
				Color b = spr_.color;
				b.a = tmr;
				spr_.color = b;
			}
			yield return null;
		}
		
		// The Level0 object is hidden once the pearl object has fully faded in.
		ObjectLevels[l0].active = false;
	}
	
	public override int TimeToUpgrade() {
		return _timeToUpgrade;
	}
	
	public override int[] NeedToUpgrade() {
		// The shell only has a cost at Level 1. Every other level returns four zeros.
		if (Level == 1) {
			return Economics.shell_cost;
		} else {
			return new int[4];
		}
	}

}
