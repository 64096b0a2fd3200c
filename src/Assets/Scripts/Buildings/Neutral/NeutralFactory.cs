using UnityEngine;

[System.Serializable]
public class NeutralFactory : Building, INeutral {

	private int _neutralfactorytype = 0;

	public virtual int NeutralFactoryType {
		get { return _neutralfactorytype; }
		set {
			_neutralfactorytype = value;
			transform.FindChild("Worked/factory1").active = _neutralfactorytype == 0;
			transform.FindChild("Worked/factory2").active = _neutralfactorytype == 1;
			transform.FindChild("Worked/factory3").active = _neutralfactorytype == 2;
		}
	}
}
