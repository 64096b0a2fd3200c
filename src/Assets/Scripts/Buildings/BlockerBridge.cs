using UnityEngine;
using System.Collections;

// A broken bridge (level 0) that a worker mends (level 1)
[System.Serializable]
public class BlockerBridge : Blocker, IBlocker {

	private int _bridgetype = 0;

	public override void Initialize () {
		SetLevels("Broken", "Worked");
		BridgeType = 0;
	}

	// wood, stone, stone2, stone3, stone4, L29
	public virtual int BridgeType {
		get { return _bridgetype; }
		set {
			_bridgetype = value;
			for (int i = 0; i < 6; i++) {
				transform.FindChild("Broken/part" + i).gameObject.SetActive(_bridgetype == i);
				transform.FindChild("Worked/part" + i).gameObject.SetActive(_bridgetype == i);
			}
		}
	}

	public override int[] NeedToRemove () {
		return Economics.blocker_bridge_cost;
	}

	// mended, the bridge stays (level 1) and opens the road over it
	protected override IEnumerator Done (Worker worker) {
		return Repaired(worker);
	}
}
