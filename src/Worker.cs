/*
 * Moves a worker along waypoint paths and plays its animations through CurrentState. Run finds the
 * shortest path to a building's waypoint, reserves the building and sets pos and length.
 * UpdateState advances pos each frame, finds the segment that holds it, and places and turns the
 * model until TargetRaeched hands the worker to the building. Hide saves the state in tempState
 * and pushes the worker far back in z; while hidden, state changes only update tempState, and Show
 * restores it. Entering Wait plays the town hall door and marks the worker inactive, inside the
 * building.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class Worker : Unit
{
	[Serializable]
	public enum UnitState
	{
		Undefined = 0,
		Wait = 1,
		Run = 2,
		WorkWood = 3,
		Talk = 4,
		GoBackWithItem = 5,
		GoBackWithoutItem = 6,
		Happy = 7,
		Hide = 8
	}

	public override void Start()
	{
		// Actors stay Undefined, so cinema scripts drive them.
		if (name.IndexOf("actor") == -1 && CurrentState == UnitState.Undefined)
		{
			CurrentState = UnitState.Wait;
			targetPosition = null;
		}
	}

	public override void Show()
	{
		if (CurrentState != UnitState.Hide)
		{
			return;
		}
		// tempState is cleared before the assignment; otherwise the setter would store the value
		// back into tempState.
		UnitState unitState = tempState;
		tempState = UnitState.Undefined;
		CurrentState = unitState;
	}

	public override void Hide()
	{
		if (!active)
		{
			return;
		}
		// A second Hide must not overwrite the saved state with Hide.
		if (tempState != UnitState.Undefined)
		{
			return;
		}
		tempState = CurrentState;
		CurrentState = UnitState.Hide;
	}

	public override void InCinema()
	{
		if (!IsWalking())
		{
			return;
		}
		transform.FindChild("ModelHolder").localEulerAngles = new Vector3(0f, 180f, 0f);
		Model().Play("worker_rig|idle");
	}

	public override void OutCinema()
	{
		if (!IsWalking())
		{
			return;
		}
		// Going through Undefined restarts the walk animation after the cinema's idle.
		UnitState unitState = CurrentState;
		CurrentState = UnitState.Undefined;
		CurrentState = unitState;
	}

	public virtual UnitState CurrentState
	{
		get
		{
			return _unitState;
		}
		set
		{
			if (_unitState == value)
			{
				return;
			}
			// While hidden, any state other than Hide is kept for Show instead of applied.
			if (tempState != UnitState.Undefined && value != UnitState.Hide)
			{
				tempState = value;
				return;
			}
			// Leaving Hide brings z back to 0.
			if (_unitState == UnitState.Hide)
			{
				Vector3 vector = transform.localPosition;
				vector.z = 0f;
				transform.localPosition = vector;
			}
			// A hidden worker sits far behind the scene at z -10000, and its animation is not
			// changed.
			if (value == UnitState.Hide)
			{
				_unitState = value;
				Vector3 vector = transform.localPosition;
				vector.z = -10000f;
				transform.localPosition = vector;
				return;
			}
			MainBuilding mainBuilding = BuildingsController.instance.GetMainBuilding();
			// Only a real worker in a level that has a town hall counts as inside.
			bool inside = name.IndexOf("actor") == -1 && (bool)mainBuilding;
			// An inactive worker that takes a new state plays the door animation as it comes out.
			if (!active && inside)
			{
				// out of the town hall
				((Animator)mainBuilding.transform.FindChild("door/door_anim").GetComponent(typeof(Animator))).Play("town_hall_door_anim");
			}
			active = true;
			if (value == UnitState.Run || value == UnitState.GoBackWithoutItem)
			{
				Model().Play("worker_rig|walk");
			}
			else if (value == UnitState.GoBackWithItem)
			{
				Model().Play("worker_rig|walk_item");
			}
			else if (value == UnitState.WorkWood)
			{
				Model().Play("worker_rig|work");
			}
			else if (value == UnitState.Talk)
			{
				Model().Play("worker_rig|talk");
			}
			else if (value == UnitState.Happy)
			{
				transform.FindChild("ModelHolder").localEulerAngles = new Vector3(0f, 180f, 0f);
				Model().Play("worker_rig|win");
			}
			else if (value == UnitState.Wait)
			{
				Model().Play("worker_rig|idle");
				// The door plays only once the level is loaded.
				if (inside && iUI.instance.LevelLoaded)
				{
					((Animator)mainBuilding.transform.FindChild("door/door_anim").GetComponent(typeof(Animator))).Play("town_hall_door_anim");
				}
				// inside the town hall
				active = false;
			}
			_unitState = value;
		}
	}

	public virtual int[] BringResourceAmount
	{
		get
		{
			return _bringResourceAmount;
		}
		set
		{
			// The given array is copied, so the caller's array is never doubled. With the
			// incpickup bonus each amount doubles: {3,0,0,0} becomes {6,0,0,0}.
			_bringResourceAmount = (int[])value.Clone();
			if (BonusController.instance.IsActiveBonus(BonusController.BonusType.incpickup))
			{
				for (int i = 0; i < _bringResourceAmount.Length; i++)
				{
					_bringResourceAmount[i] *= 2;
				}
			}
		}
	}

	public virtual bool IsWalking()
	{
		// The walking flag and one of the moving states are both required.
		return walking && (CurrentState == UnitState.Run || CurrentState == UnitState.GoBackWithItem || CurrentState == UnitState.GoBackWithoutItem);
	}

	public override void UpdateState()
	{
		if (IsWalking())
		{
			int num = 1;
			if (BonusController.instance.IsActiveBonus(BonusController.BonusType.speed))
			{
				num = 2;
			}
			// 250 units a second, doubled with the speed bonus.
			pos += Time.deltaTime * (float)num * 250f;
			pos = Mathf.Clamp(pos, 0f, length);
			// num2 is pos scaled by the level's x scale before it is compared with the segment
			// distances below.
			float num2 = pos * LevelController.instance.transform.localScale.x;
			// Reaching the end finishes the walk before any segment lookup.
			if (pos == length)
			{
				TargetRaeched();
				return;
			}
			Vector2 vector = default(Vector2);
			Vector2 vector2 = default(Vector2);
			float num3 = 0f;
			float num4 = 0f;
			float num5 = 0f;
			// num5 adds up the lengths of the segments already passed, and the loop stops on the
			// segment that holds num2 strictly inside. Example: with segments of 100 and 50 and
			// num2 at 120, the first is skipped (num5 becomes 100) and the second holds it, 20
			// units in.
			for (int i = 1; i < path.Length; i++)
			{
				float d = Vector2.Distance(path[i].transform.position, path[i - 1].transform.position);
				if (num2 <= num5 || num2 >= num5 + d)
				{
					num5 += d;
					continue;
				}
				WayPoint wayPoint = segmentFrom;
				segmentFrom = path[i - 1];
				segmentTo = path[i];
				vector = path[i - 1].transform.position;
				vector2 = path[i].transform.position;
				Building[] connected = BuildingsController.instance.GetConnected(segmentFrom);
				Building[] connected2 = BuildingsController.instance.GetConnected(segmentTo);
				// Each end's z is 40 in front of the first building at that waypoint, or -100 if
				// there is none; the worker's z is interpolated between the two.
				num3 = ((connected.Length <= 0) ? (-100f) : (connected[0].transform.position.z - 40f));
				num4 = ((connected2.Length <= 0) ? (-100f) : (connected2[0].transform.position.z - 40f));
				currentPosition = path[i];
				// WorkerStepOn runs once for each new segment start, not every frame.
				if (wayPoint != segmentFrom)
				{
					segmentFrom.WorkerStepOn(this);
				}
				break;
			}
			// No segment was found, for example when num2 falls exactly on a boundary, so the
			// position stays as it is this frame.
			if (vector == vector2)
			{
				return;
			}
			float num6 = num2 - num5;
			transform.position = Vector2.Lerp(vector, vector2, num6 / Vector2.Distance(vector, vector2));
			Vector3 position = transform.position;
			position.z = Mathf.Lerp(num3, num4, num6 / Vector2.Distance(vector, vector2));
			transform.position = position;
			Transform model = transform.FindChild("ModelHolder");
			float num8 = model.localEulerAngles.y;
			float num9 = axiTools.Angle(vector, vector2);
			// Angles more than 180 apart are unwrapped so the turn takes the short way: 350 and 10
			// become -10 and 10.
			if (Mathf.Abs(num8 - num9) > 180f)
			{
				if (num8 == Mathf.Max(num8, num9))
				{
					num8 -= 360f;
				}
				else
				{
					num9 -= 360f;
				}
			}
			// Turns a deltaTime*10 fraction of the way each frame, a smooth turn rather than a
			// snap.
			model.localEulerAngles = new Vector3(0f, Mathf.Lerp(num8, num9, Time.deltaTime * 10f), 0f);
			return;
		}
		// In a work or talk state, or in Run while not walking, the worker is pinned to its
		// waypoint at z 0.
		if (CurrentState == UnitState.WorkWood || CurrentState == UnitState.Talk || CurrentState == UnitState.Run)
		{
			transform.position = currentPosition.transform.position;
			Vector3 vector3 = transform.localPosition;
			vector3.z = 0f;
			transform.localPosition = vector3;
		}
	}

	public override void UpdateStay()
	{
		transform.position = currentPosition.transform.position;
		Vector3 vector = transform.localPosition;
		vector.z = 0f;
		transform.localPosition = vector;
		transform.FindChild("ModelHolder").localEulerAngles = new Vector3(0f, 180f, 0f);
	}

	// the walk along the waypoints to the building's point; true when the worker is on its way
	public virtual bool Run(Building building, bool fromClick)
	{
		WayPoint wayPoint = currentPosition;
		WayPoint wayPoint2 = building.ConnectedPoint;
		if (!wayPoint2)
		{
			Debug.Log("Это здание ни к чему не привязано");
			return false;
		}
		if (building.WaitingFor != null && building.WaitingFor != this)
		{
			Debug.Log("Это место уже занято");
			return false;
		}
		// Already at the building's point: a one-point path gives length 0, so the next
		// UpdateState arrives at once.
		WayPoint[] shortestPath = (wayPoint == wayPoint2) ? new WayPoint[1] { wayPoint2 } : WayPointsController.instance.GetShortestPath(wayPoint, wayPoint2);
		if (shortestPath.Length == 0)
		{
			Debug.Log("Сюда не пройти");
			return false;
		}
		// Changing the path mid-walk prepends a point, so pos continues from where the worker
		// stands.
		if (IsWalking())
		{
			// turn on the road: continue from the segment the worker is on
			if (shortestPath.Length < 2 || segmentFrom != shortestPath[1])
			{
				wayPoint = segmentFrom;
			}
			pos = Vector2.Distance(wayPoint.transform.position, transform.position);
			path = (WayPoint[])RuntimeServices.AddArrays(typeof(WayPoint), new WayPoint[1] { wayPoint }, shortestPath);
		}
		else
		{
			pos = 0f;
			path = shortestPath;
			segmentFrom = wayPoint;
		}
		if ((bool)target && target != building && target.WaitingFor == this)
		{
			target.WaitingFor = null;
		}
		// The town hall is never reserved, so several workers can head to it.
		if (!(building as MainBuilding))
		{
			building.WaitingFor = this;
		}
		length = 0f;
		for (int i = 1; i < path.Length; i++)
		{
			length += Vector3.Distance(path[i].transform.position, path[i - 1].transform.position);
		}
		targetPosition = wayPoint2;
		target = building;
		walking = true;
		// a building that sends the worker home sets GoBackWithItem/GoBackWithoutItem just before
		if (fromClick || (CurrentState != UnitState.GoBackWithItem && CurrentState != UnitState.GoBackWithoutItem))
		{
			CurrentState = UnitState.Run;
		}
		return true;
	}

	public override bool Run(Building building)
	{
		return Run(building, false);
	}

	// cinema: walk to the point and come back when there
	public override IEnumerator Run2(WayPoint pos2)
	{
		path = (currentPosition == pos2) ? new WayPoint[1] { pos2 } : WayPointsController.instance.GetShortestPath(currentPosition, pos2);
		if (path.Length == 0)
		{
			yield break;
		}
		pos = 0f;
		length = 0f;
		for (int i = 1; i < path.Length; i++)
		{
			length += Vector3.Distance(path[i].transform.position, path[i - 1].transform.position);
		}
		segmentFrom = currentPosition;
		targetPosition = pos2;
		walking = true;
		CurrentState = UnitState.Run;
		// Calls UpdateState itself until TargetRaeched clears walking.
		while (walking)
		{
			UpdateState();
			yield return null;
		}
	}

	public virtual void TargetRaeched()
	{
		walking = false;
		// Snaps to the last point at z 0; actors never trigger the building's WorkerReached.
		currentPosition = path[path.Length - 1];
		currentPosition.WorkerStepOn(this);
		transform.position = currentPosition.transform.position;
		Vector3 vector = transform.localPosition;
		vector.z = 0f;
		transform.localPosition = vector;
		Building building = target;
		target = null;
		targetPosition = null;
		if ((bool)building && name.IndexOf("actor") == -1)
		{
			building.WorkerReached(this);
		}
	}

	// after a job: a second later the next queued job, or home
	public virtual void WaitASec()
	{
		StartCoroutine(WaitASecAndGo());
	}

	public virtual IEnumerator WaitASecAndGo()
	{
		yield return new WaitForSeconds(1f);
		// A worker already carrying an item home is left alone.
		if (CurrentState == UnitState.GoBackWithItem)
		{
			yield break;
		}
		if (UnitsController.instance.TakeNextJob(this))
		{
			yield break;
		}
		// Otherwise it goes home empty. The state is set before Run, so Run keeps
		// GoBackWithoutItem instead of switching to Run.
		if (!walking && CurrentState != UnitState.Wait)
		{
			CurrentState = UnitState.GoBackWithoutItem;
			Run(BuildingsController.instance.GetMainBuilding());
		}
	}

	private Animator Model()
	{
		if (!animator)
		{
			animator = (Animator)transform.FindChild("ModelHolder/worker").GetComponent(typeof(Animator));
		}
		return animator;
	}

	public WayPoint currentPosition;

	public WayPoint targetPosition;

	private WayPoint segmentFrom;

	private WayPoint segmentTo;

	private Building target;

	private bool walking;

	private UnitState _unitState;

	/// <summary>
	/// The state saved while hidden; Undefined means not hidden.
	/// </summary>
	private UnitState tempState;

	private Animator animator;

	private int[] _bringResourceAmount = new int[4];

	public WayPoint[] path;

	/// <summary>
	/// pos is the distance walked along path, and length is the sum of its segment lengths.
	/// </summary>
	public float pos;

	public float length;
}
