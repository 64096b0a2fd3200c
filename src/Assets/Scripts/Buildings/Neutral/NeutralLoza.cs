/*
 * A neutral Building, not a Workplace, whose lozaType shows either img1 or img2 under Worked.
 */
using UnityEngine;

[System.Serializable]
public class NeutralLoza : Building, INeutral {

	private LozaType _lozaType = LozaType.t1;

	public override void Initialize () {
		// Set even though the field already holds t1, so the setter runs and hides img2.
		lozaType = LozaType.t1;
	}

	public virtual LozaType lozaType {
		get { return _lozaType; }
		set {
			_lozaType = value;
			transform.FindChild("Worked/img1").active = _lozaType == LozaType.t1;
			transform.FindChild("Worked/img2").active = _lozaType == LozaType.t2;
		}
	}

	[System.Serializable]
	public enum LozaType {
		t1,
		t2
	}
}
