/*
 * A two-level neutral workplace that shows one of three Worked images chosen by its stone type.
 * Initialize resets the type to L17, so the setter turns img1 on and img2 and img3 off; each later
 * set leaves exactly one image active.
 */
using UnityEngine;

[System.Serializable]
public class NeutralStone : Workplace, INeutral {

	private StoneType _stoneType = StoneType.L17;

	public override void Initialize () {
		SetLevels("Broken", "Worked");
		stoneType = StoneType.L17;
	}

	public virtual StoneType stoneType {
		get { return _stoneType; }
		set {
			_stoneType = value;
			transform.FindChild("Worked/img1").active = _stoneType == StoneType.L17;
			transform.FindChild("Worked/img2").active = _stoneType == StoneType.L28;
			transform.FindChild("Worked/img3").active = _stoneType == StoneType.L32;
		}
	}

	[System.Serializable]
	public enum StoneType {
		L17,
		L28,
		L32
	}
}
