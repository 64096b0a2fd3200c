/*
 * A neutral Broken/Worked Workplace whose Done also checks the village achievements.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralL05cePiratHouse : Workplace, INeutral {

	protected override IEnumerator Done (Worker worker) {
		IEnumerator done = base.Done(worker);
		// Runs when Done is called, not when the returned enumerator is stepped.
		Achievements.instance.CheckVillage();
		return done;
	}

	public override void Initialize () {
		SetLevels("Broken", "Worked");
	}
}
