using UnityEngine;
using System.Collections;

// A big monster on the way: the gryphon drives it off
[System.Serializable]
public class BlockerBigMonster : Building, IBlocker {

	private MonsterType _currentMonsterType = MonsterType.Undefined;
	private Transform _monster;

	public override void Initialize () {
		Model3d = true;
		CurrentMonsterType = MonsterType.Yeti;
	}

	// shows the model of this monster
	public virtual MonsterType CurrentMonsterType {
		get { return _currentMonsterType; }
		set {
			if (value == _currentMonsterType) return;
			if (_monster) _monster.active = false;
			_currentMonsterType = value;
			_monster = transform.FindChild("ModelHolder/" + _currentMonsterType.ToString().ToLower());
			_monster.active = true;
		}
	}

	public override int[] NeedToRemove () {
		return Economics.blocker_bigmonster_cost;
	}

	// the editor counts from 1
	[System.Serializable]
	public enum MonsterType {
		Undefined,
		Yeti,
		WinterBeast,
		GateGuard
	}
}
