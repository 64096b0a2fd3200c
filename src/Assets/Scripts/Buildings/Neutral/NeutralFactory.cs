/*
 * A neutral Broken/Worked Workplace; NeutralFactoryType picks one of three factory models under
 * Worked, and Initialize leaves it unset.
 */
using UnityEngine;

[System.Serializable]
public class NeutralFactory : Workplace, INeutral {

	public override void Initialize () {
		SetLevels("Broken", "Worked");
	}

	private int _neutralfactorytype = 0;

	public virtual int NeutralFactoryType {
		get { return _neutralfactorytype; }
		// Type 1 shows only Worked/factory2; a value outside 0..2 hides all three.
		set {
			_neutralfactorytype = value;
			transform.FindChild("Worked/factory1").active = _neutralfactorytype == 0;
			transform.FindChild("Worked/factory2").active = _neutralfactorytype == 1;
			transform.FindChild("Worked/factory3").active = _neutralfactorytype == 2;
		}
	}
}
