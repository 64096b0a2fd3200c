using UnityEngine;

// The level's waypoints: the graph the units walk on (shortest path from WPControllerCapital), the path shown
// while the cursor is over a building, and the editor's calls.
[System.Serializable]
public class WayPointsController : WPControllerCapital
{
	[System.NonSerialized]
	public new static WayPointsController instance;

	public WayPoint[] WayPoints = new WayPoint[0];

	// the mark put on each point of the shown path
	public GameObject pathPoint;

	private WayPoint[] path = new WayPoint[0];

	public override void Awake()
	{
		WayPointsController.instance = this;
	}

	// a new point under this controller, with the "collider" child that WayPoint.Start wires to the editor
	public virtual WayPoint Add()
	{
		GameObject ob = new GameObject("waypoint");
		ob.transform.parent = this.transform;
		ob.transform.localPosition = Vector3.zero;
		ob.transform.localScale = Vector3.one;

		GameObject col = new GameObject("collider");
		col.transform.parent = ob.transform;
		col.transform.localPosition = Vector3.zero;
		BoxCollider box = (BoxCollider)col.AddComponent(typeof(BoxCollider));
		box.size = new Vector3(30, 30, 1);
		box.enabled = EditorController.EditMode;
		((dragable)col.AddComponent(typeof(dragable))).freezed = true;	// WayPoint.Drag moves the point itself

		WayPoint wp = (WayPoint)ob.AddComponent(typeof(WayPoint));
		wp.ConnectedWayPoints = new WayPoint[0];
		int index = 0;
		foreach (WayPoint w in WayPoints) if (w.Index >= index) index = w.Index + 1;
		wp.Index = index;

		UnityScript.Lang.Array list = (UnityScript.Lang.Array)(System.Array)WayPoints;
		list.Add(wp);
		WayPoints = (WayPoint[])list.ToBuiltin(typeof(WayPoint));

		if (EditorController.EditMode) AddCircle(wp);
		return wp;
	}

	public virtual void Delete(WayPoint wp)
	{
		if (!wp) return;
		foreach (WayPoint w in WayPoints) Disconnect(w, wp);
		UnityScript.Lang.Array list = (UnityScript.Lang.Array)(System.Array)WayPoints;
		list.Remove(wp);
		WayPoints = (WayPoint[])list.ToBuiltin(typeof(WayPoint));
		if (LevelController.instance.WayOut == wp) LevelController.instance.WayOut = null;
		Destroy(wp.gameObject);
	}

	public virtual void Clear()
	{
		ClearPath();
		foreach (WayPoint w in WayPoints) if (w) Destroy(w.gameObject);
		WayPoints = new WayPoint[0];
	}

	public virtual WayPoint GetByIndex(int index)
	{
		foreach (WayPoint w in WayPoints) if (w.Index == index) return w;
		return null;
	}

	// ================ PATHS

	// the points from wp1 to wp2 (both included), or none when there is no way. A point whose building still
	// closes the road (a blocker, a broken bridge, a shut gate: IBlocker/INeutral at level 0) can only be the start or the end.
	public virtual WayPoint[] GetShortestPath(WayPoint wp1, WayPoint wp2)
	{
		UnityScript.Lang.Array open = new UnityScript.Lang.Array();
		foreach (WayPoint w in WayPoints)
		{
			if (w != wp1 && w != wp2 && IsClosed(w))
			{
				w.vertex.cost = 0;
				w.vertex.previous = null;
				w.vertex.done = true;
			}
			else open.Add(w);
		}
		return GetShortestPath((WayPoint[])open.ToBuiltin(typeof(WayPoint)), wp1, wp2);
	}

	public virtual bool IsClosed(WayPoint wp)
	{
		foreach (Building b in BuildingsController.instance.GetConnected(wp))
			if ((b is IBlocker || b is INeutral) && b.Level == 0) return true;
		return false;
	}

	// the way that the unit which would take the job under the cursor would walk
	public virtual void ResetPath()
	{
		ClearPath();
		Building b = iUI.instance.CursorOver;
		if (!b || !b.ConnectedPoint || b.reachableType != Building.ReachableType.reachable) return;
		UnitsController uc = UnitsController.instance;
		BuildingsController bc = BuildingsController.instance;
		WayPoint start = null;
		if (bc.ForMirtessa(b)) { if (uc.MyMirtessa) start = uc.MyMirtessa.currentPosition; }
		else if (bc.ForGryphon(b)) return;
		else if (bc.ForAerin(b) && uc.MyAerin) start = uc.MyAerin.currentPosition;
		else if (uc.GetFreeWorker()) start = uc.GetFreeWorker().currentPosition;
		if (!start || start == b.ConnectedPoint) return;
		path = GetShortestPath(start, b.ConnectedPoint);
		foreach (WayPoint w in path)
		{
			GameObject mark = (GameObject)Instantiate(pathPoint);
			mark.name = "path";
			mark.transform.parent = w.transform;
			mark.transform.localPosition = new Vector3(0, 0, -1);
		}
	}

	public virtual void ClearPath()
	{
		foreach (WayPoint w in path)
		{
			if (!w) continue;
			Transform mark = w.transform.FindChild("path");
			if (mark) Destroy(mark.gameObject);
		}
		path = new WayPoint[0];
	}

	// ================ EDITOR

	public virtual void Connect(WayPoint a, WayPoint b)
	{
		if (!a || !b || a == b || Connected(a, b)) return;
		a.ConnectedWayPoints = (WayPoint[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(WayPoint), a.ConnectedWayPoints, new WayPoint[] { b });
		b.ConnectedWayPoints = (WayPoint[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(WayPoint), b.ConnectedWayPoints, new WayPoint[] { a });
	}

	public virtual void Disconnect(WayPoint a, WayPoint b)
	{
		UnityScript.Lang.Array list = (UnityScript.Lang.Array)(System.Array)a.ConnectedWayPoints;
		list.Remove(b);
		a.ConnectedWayPoints = (WayPoint[])list.ToBuiltin(typeof(WayPoint));
		list = (UnityScript.Lang.Array)(System.Array)b.ConnectedWayPoints;
		list.Remove(a);
		b.ConnectedWayPoints = (WayPoint[])list.ToBuiltin(typeof(WayPoint));
	}

	public virtual bool Connected(WayPoint a, WayPoint b)
	{
		foreach (WayPoint w in a.ConnectedWayPoints) if (w == b) return true;
		return false;
	}

	public virtual WayPoint GetNearestInRange(WayPoint wp, float range)
	{
		WayPoint nearest = null;
		foreach (WayPoint w in WayPoints)
		{
			if (w == wp) continue;
			float d = Vector2.Distance(w.transform.position, wp.transform.position);
			if (d <= range && (!nearest || d < Vector2.Distance(nearest.transform.position, wp.transform.position))) nearest = w;
		}
		return nearest;
	}

	public virtual WayPoint GetNearestInRange(Vector3 p, float range)
	{
		WayPoint nearest = null;
		foreach (WayPoint w in WayPoints)
		{
			float d = Vector2.Distance(w.transform.position, p);
			if (d <= range && (!nearest || d < Vector2.Distance(nearest.transform.position, p))) nearest = w;
		}
		return nearest;
	}

	// in the editor the points show their circle and take the mouse
	public virtual void EnableEditor(bool enable)
	{
		foreach (WayPoint w in WayPoints)
		{
			if (enable) AddCircle(w);
			else if (w.transform.FindChild("circle")) Destroy(w.transform.FindChild("circle").gameObject);
			w.transform.FindChild("collider").collider.enabled = enable;
		}
	}

	public virtual void AddCircle(WayPoint wp)
	{
		if (wp.transform.FindChild("circle")) return;
		GameObject circle = (GameObject)Instantiate((GameObject)Resources.Load("Prefabs/Editor/circle", typeof(GameObject)));
		circle.name = "circle";
		circle.transform.parent = wp.transform;
		circle.transform.localPosition = new Vector3(0, 0, -2);
	}
}
