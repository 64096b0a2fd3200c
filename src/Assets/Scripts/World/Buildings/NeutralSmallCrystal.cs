/*
 * A neutral crystal that Aerin repairs from a broken to a working state. On arrival she is set to
 * Work, and a coroutine reports progress for TimeToUpgrade()-1 seconds before calling
 * AerinFinished. That raises Level, cross-fades the broken sprites into the working ones, asks any
 * big crystal to re-check the small ones, and may reveal a map piece if another repaired small
 * crystal sits on the same side.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class NeutralSmallCrystall : Building, INeutral
{
	public override void Start(){
		base.Start ();
	}
	
	public override void Initialize(){
		AccessLevels = new int[]{0,1};
		Transform broken = transform.FindChild("Broken");
		Transform worked = transform.FindChild("Worked");
		// Indexed by Level, so slot 0 is the broken look and slot 1 the working look.
		ObjectLevels = new Transform[]{broken,worked};

		Level = 0;
		LevelMax = MaxAccessLevels;
	}
	
	public override void AerinReached(){
		base.AerinReached();
		Aerin aerin = UnitsController.instance.MyAerin;
		aerin.CurrentState = Aerin.UnitState.Work;
		StartCoroutine(ReturnAfterWork());
	}
	
	public override IEnumerator ReturnAfterWork(){
		float tmr = 0;
		// With TimeToUpgrade() at 4 this runs about 3 seconds; at tmr 1.5 the progress is 0.5.
		while (tmr < TimeToUpgrade()-1) {
			tmr += Time.deltaTime;
			UpdateProgress(tmr/(TimeToUpgrade()-1));
			yield return null;
		}
		AerinFinished();
	}
	
	public override IEnumerator AnimFade(){
		// Runs after Level was incremented, so Level-1 is the old look and Level the new one;
		// Level must be at least 1.
		int brokenNum = Level-1;
		int workedNum = Level;
		ObjectLevels[brokenNum].gameObject.active = true;
		Component[] broken = ObjectLevels[brokenNum].GetComponentsInChildren( typeof(tk2dSprite), true );
		Component[] worked = ObjectLevels[workedNum].GetComponentsInChildren( typeof(tk2dSprite), true );
		Component[] broken_ = ObjectLevels[brokenNum].GetComponentsInChildren( typeof(SpriteRenderer), true );
		Component[] worked_ = ObjectLevels[workedNum].GetComponentsInChildren( typeof(SpriteRenderer), true );

		tk2dSprite spr = null;
		SpriteRenderer spr_ = null;
		float tmr = 0;
		// Over about one second the old sprites' alpha goes from 1 to 0 while the new ones go from
		// 0 to 1.
		while(tmr<1){
			tmr += Time.deltaTime;
			foreach(tk2dSprite c in broken){
				spr = c;
				spr.color = new Color(spr.color.r,spr.color.g,spr.color.b,1-tmr);
			}
			foreach(tk2dSprite c in worked){
				spr = c;
				spr.color = new Color(spr.color.r,spr.color.g,spr.color.b,tmr);
			}			
			foreach(SpriteRenderer c in broken_){
				spr_ = c;
				spr_.color = new Color(spr_.color.r,spr_.color.g,spr_.color.b,1-tmr);
			}
			foreach(SpriteRenderer c in worked_){
				spr_ = c;
				spr_.color = new Color(spr_.color.r,spr_.color.g,spr_.color.b,tmr);
			}
			yield return null;	
		}
		ObjectLevels[brokenNum].gameObject.active = false;
	}
	
	public override void AerinFinished(){
		base.AerinFinished();
		Level = Level + 1;
		StartCoroutine(AnimFade());
		NeutralBigCrystal big = (NeutralBigCrystal)FindObjectOfType(typeof(NeutralBigCrystal));
		if(big) big.CheckSmallCrystalls();
		Component[] smll = LevelController.instance.GetComponentsInChildren( typeof(NeutralSmallCrystall) );
		// True when this crystal is left of the level controller's origin.
		bool side = transform.localPosition.x<0;
		foreach(NeutralSmallCrystall c in smll ){
			if(c.Level==1 && c!=this) {
				// Only another repaired crystal on the same side counts.
				if(side==c.transform.localPosition.x<0){
					// The left side opens child "1" and the right side opens child "2"; break
					// stops after the first match.
					LevelController.instance.transform.FindChild("Map/level40/" + ((!side)?"2":"1")).gameObject.active = true;
					break;
				}
			}
		}
		
	}

	public override int TimeToUpgrade(){
		return 4;
	}

	public override int[] NeedToUpgrade(){
		return new int[]{0,10,20,20};
	}
}
