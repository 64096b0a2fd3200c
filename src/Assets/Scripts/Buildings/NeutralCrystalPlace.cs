/*
 * Handles a crystal spot that Aerin works on. On arrival Aerin switches to Speak, and a
 * four-second timer reports progress. The level then rises by one, and the remaining level-0
 * crystal places are counted to pick an info table or an achievement check.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralCrystalPlace : Building, INeutral
{
		public		bool		animated;
		
		private		int			_timeToUpgrade;
			
		public override	void							Start				() {
			base.Start();
			_timeToUpgrade 		= 4;
		}
		public override	void							Initialize			() {
			Level 				= 0;
			AccessLevels 		= new int[]{0, 1};
		}
		public override	void							AerinReached		() {
			base.AerinReached();
			Aerin a				= UnitsController.instance.MyAerin;		a.CurrentState = Aerin.UnitState.Speak;
			StartCoroutine(ReturnAfterWork());
		}
		public override	IEnumerator					ReturnAfterWork		() {
			float tmr 			= 0;
			while ( tmr < (TimeToUpgrade()) ) {	tmr += Time.deltaTime; UpdateProgress(tmr/(TimeToUpgrade()));	yield return null;	}
			AerinFinished();
		}
		public override	void							AerinFinished		() {
			base.AerinFinished();
			Level++;
			int 	count = 0;
			// This place has already been levelled, so it is not counted. Two or one left shows a
			// hint, and zero left checks the treasure achievement.
			foreach ( Building build in BuildingsController.instance.Buildings ) { if ( build as NeutralCrystalPlace && build.Level == 0 ) count ++; }
			if ( count == 2 ) { 	iUI.instance.ShowInfoTable("info.L08ceKlad1");	}
			else if ( count == 1) {	iUI.instance.ShowInfoTable("info.L08ceKlad2");	}
			else if ( count == 0 ) {	Achievements.instance.CheckTreasure();			}
		}
		public	override	int								TimeToUpgrade		()		{	return (_timeToUpgrade);	}
		public	override	int[]							NeedToUpgrade		()		{	return	new int[4];				}
}
