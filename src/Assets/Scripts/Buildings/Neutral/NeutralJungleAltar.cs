/*
 * A neutral Broken/Worked Workplace; altarType picks which of four backdrops under Worked is
 * shown.
 */
using UnityEngine;

[System.Serializable]
public class NeutralJungleAltar : Workplace, INeutral {

	private AltarType _altarType = AltarType.t1;

	public override void Initialize () {
		SetLevels("Broken", "Worked");
		// Assigned even though the field already holds t1, so the setter runs and hides back2 to
		// back4.
		altarType = AltarType.t1;
	}

	public virtual AltarType altarType {
		get { return _altarType; }
		// Exactly one backdrop stays active: t3 shows back3 and hides the other three.
		set {
			_altarType = value;
			transform.FindChild("Worked/back1").active = _altarType == AltarType.t1;
			transform.FindChild("Worked/back2").active = _altarType == AltarType.t2;
			transform.FindChild("Worked/back3").active = _altarType == AltarType.t3;
			transform.FindChild("Worked/back4").active = _altarType == AltarType.t4;
		}
	}

	[System.Serializable]
	public enum AltarType {
		t1,
		t2,
		t3,
		t4
	}
}
