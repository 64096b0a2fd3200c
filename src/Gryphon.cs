/*
 * Moves the gryphon in a straight line between its home place and a target building, driven by
 * CurrentState. Run stores the from and to points, a distance pos along the line and its length,
 * and reserves the building. UpdateState advances pos each frame and calls TargetRaeched at the
 * end, which either settles at home or starts the attack through the building's coroutines.
 * Setting CurrentState plays the matching animation, and setting the same state again is ignored.
 */
using System;
using System.Collections;
using UnityEngine;

// The gryphon flies straight (no waypoints) from its place (BuildingsController.GetGryphonPlace) to a monster and back.
[Serializable]
public class Gryphon : Unit
{
	[Serializable]
	public enum UnitState
	{
		Undefined = 0,
		Idle = 1,
		Fly = 2,
		Attack = 3,
		AttackIdle = 4,
		GoBack = 5
	}

	public override void Start()
	{
		// Objects named as actors stay Undefined, so cinema scripts drive them.
		if (name.IndexOf("actor") == -1 && CurrentState == UnitState.Undefined)
		{
			CurrentState = UnitState.Idle;
		}
	}

	public override void InCinema()
	{
		// Only a flying gryphon has its animation switched to idle for a cinema.
		if (CurrentState != UnitState.Fly && CurrentState != UnitState.GoBack)
		{
			return;
		}
		Model().Play("gryphon_rig|idle");
	}

	public override void OutCinema()
	{
		if (CurrentState != UnitState.Fly && CurrentState != UnitState.GoBack)
		{
			return;
		}
		// Passing through Undefined gets past the same-value check, so the fly animation plays
		// again.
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
			if (value == UnitState.Fly || value == UnitState.GoBack)
			{
				Model().Play("gryphon_rig|fly");
			}
			else if (value == UnitState.Attack)
			{
				Model().Play("gryphon_rig|attack");
			}
			else if (value == UnitState.AttackIdle)
			{
				Model().Play("gryphon_rig|attack_idle");
			}
			else if (value == UnitState.Idle)
			{
				transform.FindChild("ModelHolder").localEulerAngles = new Vector3(0f, 180f, 0f);
				Model().Play("gryphon_rig|idle");
			}
			_unitState = value;
		}
	}

	// where the gryphon lands at a building
	public virtual Vector3 PlaceOf(Building building)
	{
		// Uses the building's waypoint, otherwise the building's position plus its Anchor offset.
		if ((bool)building.ConnectedPoint)
		{
			return building.ConnectedPoint.transform.position;
		}
		return building.transform.position + building.Anchor;
	}

	public override bool Run(Building building)
	{
		if (!building)
		{
			return false;
		}
		// A building reserved by another unit is refused.
		if (building.WaitingFor != null && building.WaitingFor != this)
		{
			Debug.Log("Это место уже занято");
			return false;
		}
		// Switching targets releases the old reservation, but only if this gryphon held it.
		if ((bool)target && target != building && target.WaitingFor == this)
		{
			target.WaitingFor = null;
		}
		// The home place is never reserved.
		bool home = building == BuildingsController.instance.GetGryphonPlace();
		if (!home)
		{
			building.WaitingFor = this;
		}
		target = building;
		from = transform.position;
		to = PlaceOf(building);
		pos = 0f;
		// length is measured in XY only; z is set to flyZ on every step.
		length = Vector2.Distance(from, to);
		// GryphonFinished sets GoBack before it sends the gryphon home
		if (!home || CurrentState != UnitState.GoBack)
		{
			CurrentState = UnitState.Fly;
		}
		return true;
	}

	public override void UpdateState()
	{
		if (CurrentState != UnitState.Fly && CurrentState != UnitState.GoBack)
		{
			return;
		}
		int num = 1;
		if (BonusController.instance.IsActiveBonus(BonusController.BonusType.speed))
		{
			num = 2;
		}
		// Speed is 250 units a second, or 500 with the speed bonus: a length of 500 takes two
		// seconds, or one with the bonus.
		pos = Mathf.Clamp(pos + Time.deltaTime * (float)num * 250f, 0f, length);
		// A zero length goes straight to the end point.
		Vector2 vector = Vector2.Lerp(from, to, (length > 0f) ? (pos / length) : 1f);
		transform.position = new Vector3(vector.x, vector.y, flyZ);
		if (length > 0f)
		{
			transform.FindChild("ModelHolder").localEulerAngles = new Vector3(0f, axiTools.Angle(from, to), 0f);
		}
		// The clamp makes pos equal length exactly, so this comparison ends the flight.
		if (pos == length)
		{
			TargetRaeched();
		}
	}

	public override void UpdateStay()
	{
		transform.FindChild("ModelHolder").localEulerAngles = new Vector3(0f, 180f, 0f);
	}

	// cinema: fly to the point and come back when there
	public override IEnumerator Run2(WayPoint pos2)
	{
		// With no target, TargetRaeched ends in Idle, and that stops the loop below.
		target = null;
		from = transform.position;
		to = pos2.transform.position;
		pos = 0f;
		length = Vector2.Distance(from, to);
		CurrentState = UnitState.Fly;
		// Calls UpdateState itself while the state stays Fly; any other state ends the coroutine.
		while (CurrentState == UnitState.Fly)
		{
			UpdateState();
			yield return null;
		}
	}

	public virtual void TargetRaeched()
	{
		Building building = target;
		target = null;
		Vector3 position = transform.position;
		// Lands 40 units in front of the building's z, or at -40 when there is no building.
		position.z = ((bool)building ? building.transform.position.z : 0f) - 40f;
		transform.position = position;
		if (!building || building == BuildingsController.instance.GetGryphonPlace())
		{
			CurrentState = UnitState.Idle;
			return;
		}
		// the attack: the target's work time (Building.ReturnAfterWork -> GryphonFinished, which sends the gryphon on)
		CurrentState = UnitState.Attack;
		building.GryphonReached();
		building.StartCoroutine(building.ReturnAfterWork());
	}

	private Animator Model()
	{
		if (!animator)
		{
			// The animator is looked up once and then cached.
			animator = (Animator)transform.FindChild("ModelHolder/gryphon").GetComponent(typeof(Animator));
		}
		return animator;
	}

	private const float flyZ = -300f;

	private UnitState _unitState;

	private Animator animator;

	private Building target;

	private Vector2 from;

	private Vector2 to;

	public float pos;

	public float length;
}
