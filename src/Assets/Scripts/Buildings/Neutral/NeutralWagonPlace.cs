/*
 * TryReach finds the wagon once and caches it, then refuses unless the wagon is idle (state 0) and
 * standing elsewhere. When it can, it stores the shortest waypoint path from the wagon to this
 * place. Run then drives the wagon along that stored path, so it needs a successful TryReach
 * first. While the wagon rides, state is 1 and every TryReach refuses. On arrival the wagon takes
 * this place's ConnectedPoint, a cinemation and a task event named after the point's index fire,
 * and state goes back to 0.
 */
using UnityEngine;
using System.Collections;

// A place the wagon can be sent to (as NeutralAquariumPlace does with the aquarium): click it and the wagon rides there
[System.Serializable]
public class NeutralWagonPlace : Building, INeutral {
	public NeutralWagon wagon;
	public WayPoint[] path;

	public override Building.ReachableType TryReach() {
		CursorState = cursor.CursorState.arrow;
		if (wagon == null) wagon = FindObjectOfType(typeof(NeutralWagon)) as NeutralWagon;
		if (wagon == null || wagon.state != 0 || wagon.ConnectedPoint == ConnectedPoint) return ReachableType.notaccessable;
		path = WayPointsController.instance.GetShortestPath(wagon.ConnectedPoint, ConnectedPoint);
		if (path.Length < 2) return ReachableType.nopath;
		return ReachableType.reachable;
	}

	public virtual IEnumerator Run() {
		wagon.state = 1;
		float length = 0;
		for (int i = 1; i < path.Length; i++) length += Vector3.Distance(path[i].transform.position, path[i - 1].transform.position);
		Transform model = wagon.transform.FindChild("ModelHolder");
		float pos = 0;
		(wagon.GetComponentInChildren(typeof(Animator)) as Animator).Play("move");
		while (true) {
			pos = Mathf.Clamp(pos + Time.deltaTime * 80, 0, length);
			if (pos == length) break;
			Vector2 p1 = new Vector2();
			Vector2 p2 = new Vector2();
			float l = 0;
			// l is advanced only after an iteration ends, so at the break it holds the distance to
			// the segment's start. For points at 0, 100 and 300 along a line and pos 150, the
			// second segment is found with l 100, and the Lerp factor is 50/200 = 0.25.
			for (int i = 1; i < path.Length; l += Vector2.Distance(path[i].transform.position, path[i - 1].transform.position), i++) {
				if (pos > l && pos < l + Vector2.Distance(path[i].transform.position, path[i - 1].transform.position)) {
					p1 = path[i - 1].transform.position;
					p2 = path[i].transform.position;
					break;
				}
			}
			if (p1 == p2) break;
			wagon.transform.position = Vector2.Lerp(p1, p2, (pos - l) / Vector2.Distance(p1, p2));
			wagon.transform.localPosition = new Vector3(wagon.transform.localPosition.x, wagon.transform.localPosition.y, 0);
			float a1 = model.localEulerAngles.y;
			float a2 = axiTools.Angle(p1, p2);
			// This unwraps the angles so the turn takes the short way. With a1 350 and a2 10 the
			// gap is 340, so a1 becomes -10 and the model turns through 0. The Lerp by
			// deltaTime*10 then closes about that share of the gap each frame.
			if (Mathf.Abs(a1 - a2) > 180) {
				if (a1 == Mathf.Max(a1, a2)) a1 -= 360; else a2 -= 360;
			}
			model.localEulerAngles = new Vector3(0, Mathf.Lerp(a1, a2, Time.deltaTime * 10), 0);
			yield return null;
		}
		(wagon.GetComponentInChildren(typeof(Animator)) as Animator).Play("idle");
		wagon.ConnectedPoint = ConnectedPoint;
		CinemaController.instance.Show("wagon_reached:" + ConnectedPoint.index.ToString());
		Tasks.instance.CheckEvent(GetType() + ":REACHED:" + ConnectedPoint.index.ToString());
		wagon.state = 0;
	}
}
