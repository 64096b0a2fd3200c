using UnityEngine;
using System.Collections;

// A blocker that a worker clears (Stone, Pit, Marsh, Fire, BigStone(2), BulkStone, BulkSticks, BigCrystall, Bridge), as
// BlockerBubble is cleared: paid its NeedToRemove, the worker works its TimeToRemove, the blocker goes and the worker goes
// home; the road through its point is open again (WayPointsController.IsClosed)
[System.Serializable]
public abstract class Blocker : Workplace, IBlocker {

	// the blocker goes (BlockerBridge is mended instead)
	protected override IEnumerator Done (Worker worker) {
		worker.CurrentState = Worker.UnitState.GoBackWithoutItem;
		worker.Run(BuildingsController.instance.GetMainBuilding());
		worker.WaitASec();
		BuildingsController.instance.Delete(this);
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}
}
