/*
 * Moves the Aerin hero unit along waypoint paths and plays her animations, sounds and effects. The
 * CurrentState setter is where every state change takes effect: it picks the animation, opens or
 * closes the town hall door, and can defer changes while the unit is hidden. UpdateState is called
 * each frame to move her along path, snapping to a point when she is not walking. Run, GoTo and
 * Run2 build path and length and set pos first, and only then switch to Walk. On arrival,
 * TargetRaeched plays a cinema command and then notifies the reached building.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class Aerin : Unit
{
	[Serializable]
	public enum UnitState
	{
		Undefined = 0,
		Wait = 1,
		Happy = 2,
		Walk = 3,
		Pickup = 4,
		Speak = 5,
		Work = 6,
		GoBack = 7,
		Idle = 8,
		Hide = 9
	}

	public Aerin()
	{
		_unitState = UnitState.Undefined;
		tempState = UnitState.Undefined;
	}

	public override void Start()
	{
		// Objects whose name contains "actor" keep their initial state and skip the door effects
		// and the main building refresh done by the CurrentState setter.
		animator = (Animator)transform.FindChild("ModelHolder/aerin").GetComponent(typeof(Animator));
		if (name.IndexOf("actor") == -1)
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
		// tempState is cleared before the assignment; otherwise the setter would see a pending
		// hide and store the value back into tempState instead of applying it.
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
		// A non-Undefined tempState means the unit is already hidden, so a second Hide cannot
		// overwrite the saved state.
		if (tempState != UnitState.Undefined)
		{
			return;
		}
		tempState = CurrentState;
		CurrentState = UnitState.Hide;
	}

	public override void InCinema()
	{
		if (CurrentState != UnitState.Walk && CurrentState != UnitState.GoBack)
		{
			return;
		}
		// During a cinema a walking unit is turned to face 180 degrees and shown idle, though its
		// state stays Walk or GoBack.
		Transform transform = this.transform.FindChild("ModelHolder");
		transform.localEulerAngles = new Vector3(0f, 180f, 0f);
		animator.Play("aerin_rig|idle");
	}

	public override void OutCinema()
	{
		if (CurrentState != UnitState.Walk && CurrentState != UnitState.GoBack)
		{
			return;
		}
		UnitState unitState = CurrentState;
		// Passing through Undefined gets past the setter's equal-value check, so the walk
		// animation is played again after the cinema.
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
			// While hidden, any change except Hide is only remembered in tempState and is applied
			// later by Show.
			if (tempState != UnitState.Undefined && value != UnitState.Hide)
			{
				tempState = value;
				return;
			}
			// Leaving Hide puts the local z back to 0; entering Hide pushes it to -10000.
			if (_unitState == UnitState.Hide)
			{
				int num = 0;
				Vector3 vector = transform.localPosition;
				float z;
				vector.z = (float)(z = num);
				Vector3 vector2;
				transform.localPosition = (vector2 = vector);
			}
			if (value == UnitState.Hide)
			{
				_unitState = value;
				int num = -10000;
				Vector3 vector = transform.localPosition;
				float z;
				vector.z = (float)(z = num);
				Vector3 vector2;
				transform.localPosition = (vector2 = vector);
				return;
			}
			MainBuilding mainBuilding = BuildingsController.instance.GetMainBuilding();
			// The first change made while inactive opens the door, with sounds, before active is
			// set to true.
			if (!active && name.IndexOf("actor") == -1)
			{
				bgMusic.inst.play("door_open");
				bgMusic.inst.play("running");
				Animator animator = (Animator)mainBuilding.transform.FindChild("door/door_anim").GetComponent(typeof(Animator));
				animator.Play("town_hall_door_anim");
			}
			active = true;
			if (value == UnitState.Walk)
			{
				this.animator.Play("aerin_rig|walk");
			}
			else if (value == UnitState.GoBack)
			{
				this.animator.Play("aerin_rig|walk");
			}
			else if (value == UnitState.Idle)
			{
				this.animator.Play("aerin_rig|idle");
			}
			else if (value == UnitState.Happy)
			{
				Transform transform = base.transform.FindChild("ModelHolder");
				transform.localEulerAngles = new Vector3(0f, 180f, 0f);
				this.animator.Play("aerin_rig|win");
			}
			else if (value == UnitState.Pickup)
			{
				this.animator.Play("aerin_rig|pickup");
			}
			else if (value == UnitState.Speak)
			{
				this.animator.Play("aerin_rig|talk");
			}
			else if (value == UnitState.Work)
			{
				this.animator.Play("aerin_rig|spell");
				Building building = BuildingsController.instance.GetConnected(currentPosition)[0];
				// The spell effect only plays when the first building connected to currentPosition
				// is one of these types.
				if (building as BlockerRoots || building as NeutralCitizen || building as NeutralTreeAntHand || building as NeutralMortess || building as NeutralLianaCage || building as NeutralSmallTreeAnt || building as NeutralMushrooms || building as NeutralLiana || building as NeutralLoza || building as NeutralBigWeed || building as NeutralYeti || building as NeutralShackles || building as NeutralMagicGates || building as NeutralSteamMachine)
				{
					AnimSpellFX();
				}
			}
			else if (value == UnitState.Wait)
			{
				// Going to Wait closes the door, but the sound and animation run only once the
				// level is loaded; active is cleared either way.
				if (iUI.instance.LevelLoaded)
				{
					bgMusic.inst.play("door_close");
					Animator animator2 = (Animator)mainBuilding.transform.FindChild("door/door_anim").GetComponent(typeof(Animator));
					animator2.Play("town_hall_door_anim");
				}
				active = false;
			}
			_unitState = value;
			if (name.IndexOf("actor") == -1)
			{
				BuildingsController.instance.GetMainBuilding().UpdateSelect();
			}
		}
	}

	public override void AnimSpellFX()
	{
		// The effect object is placed on currentPosition and destroyed after 2 seconds.
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(UnitsController.instance.fx_aerin);
		gameObject.transform.position = currentPosition.transform.position;
		UnityEngine.Object.Destroy(gameObject, 2);
		bgMusic.inst.play("aerin_spell");
		Achievements.instance.CheckWizard();
	}

	public override void UpdateState()
	{
		if (CurrentState == UnitState.Walk || CurrentState == UnitState.GoBack)
		{
			int num = 1;
			if (BonusController.instance.IsActiveBonus(BonusController.BonusType.speed))
			{
				num = 2;
			}
			// pos grows by 250 units per second, or 500 with the speed bonus, and is clamped to
			// [0, length]; it is then scaled by the level's x scale to compare with world-space
			// segment lengths.
			pos += UnityEngine.Time.deltaTime * (float)num * 250f;
			pos = Mathf.Clamp(pos, 0f, length);
			float num2 = pos * LevelController.instance.transform.localScale.x;
			// Arrival is the unscaled pos reaching length: the target point is stepped on, the
			// unit goes Idle, and TargetRaeched runs as a coroutine.
			if (pos == length)
			{
				currentPosition.AerinStepOn(this);
				CurrentState = UnitState.Idle;
				StartCoroutine_Auto(TargetRaeched());
				return;
			}
			Vector2 vector = default(Vector2);
			Vector2 vector2 = default(Vector2);
			float num3 = default(float);
			float num4 = default(float);
			float num5 = 0f;
			// Segment lookup: with segment lengths 100 and 50 and a scaled position of 120, the
			// first segment is skipped (120 >= 100, so num5 becomes 100), and the second is chosen
			// with offset 20, so t = 20/50 = 0.4.
			for (int i = 1; i < path.Length; i++)
			{
				if (num2 <= num5 || num2 >= num5 + Vector2.Distance(path[i].transform.position, path[i - 1].transform.position))
				{
					num5 += Vector2.Distance(path[i].transform.position, path[i - 1].transform.position);
					continue;
				}
				WayPoint wayPoint = segmentFrom;
				segmentFrom = path[i - 1];
				segmentTo = path[i];
				vector = path[i - 1].transform.position;
				vector2 = path[i].transform.position;
				Building[] connected = BuildingsController.instance.GetConnected(segmentFrom);
				Building[] connected2 = BuildingsController.instance.GetConnected(segmentTo);
				// Depth follows the building connected to each end of the segment, 40 in front of
				// it, or -100 when none is connected, and is interpolated along the segment.
				num3 = ((connected.Length <= 0) ? (-100) : (connected[0].transform.position.z - 40f));
				num4 = ((connected2.Length <= 0) ? (-100) : (connected2[0].transform.position.z - 40f));
				currentPosition = path[i];
				// AerinStepOn fires only when the segment's start point changes, so it runs once
				// per waypoint passed.
				if (wayPoint != segmentFrom)
				{
					segmentFrom.AerinStepOn(this);
				}
				break;
			}
			// If no segment matched, both ends stay default and the frame ends without moving.
			if (vector == vector2)
			{
				return;
			}
			float num6 = num2 - num5;
			base.transform.position = Vector2.Lerp(vector, vector2, num6 / Vector2.Distance(vector, vector2));
			float num7 = Mathf.Lerp(num3, num4, num6 / Vector2.Distance(vector, vector2));
			Vector3 position = base.transform.position;
			position.z = num7;
			base.transform.position = position;
			Transform transform = this.transform.FindChild("ModelHolder");
			float num8 = transform.localEulerAngles.y;
			float num9 = axiTools.Angle(vector, vector2);
			// Wrap-around: a current angle of 350 and a target of 10 differ by 340, so the larger
			// angle becomes -10 and the turn goes through 0 instead of back through 180.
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
			float y = (transform.localEulerAngles = new Vector3(0f, Mathf.Lerp(num8, num9, UnityEngine.Time.deltaTime * 10f), 0f)).y;
			return;
		}
		if (CurrentState == UnitState.Idle || CurrentState == UnitState.Work || CurrentState == UnitState.Speak)
		{
			// Standing states stay pinned to currentPosition with a local z of 0.
			base.transform.position = currentPosition.transform.position;
			int num10 = 0;
			Vector3 vector3 = transform.localPosition;
			float z;
			vector3.z = (float)(z = num10);
			Vector3 vector4;
			transform.localPosition = (vector4 = vector3);
		}
	}

	public override void UpdateStay()
	{
		base.transform.position = currentPosition.transform.position;
		int num = 0;
		Vector3 vector = transform.localPosition;
		float z;
		vector.z = (float)(z = num);
		Vector3 vector2;
		transform.localPosition = (vector2 = vector);
		transform.FindChild("ModelHolder").localEulerAngles = new Vector3(0f, 180f, 0f);
	}

	public virtual bool GoTo(WayPoint pos2)
	{
		WayPoint start = currentPosition;
		path = WayPointsController.instance.GetShortestPath(start, pos2);
		// A path of fewer than two points means there is nowhere to go; the state is left
		// unchanged and false is returned.
		if (path.Length > 1)
		{
			pos = 0f;
			length = 0f;
			for (int i = 1; i < path.Length; i++)
			{
				length += Vector3.Distance(path[i].transform.position, path[i - 1].transform.position);
			}
			targetPosition = pos2;
			CurrentState = UnitState.Walk;
		}
		return path.Length > 1;
	}

	public override IEnumerator Run2(WayPoint pos2)
	{
		WayPoint start = currentPosition;
		path = WayPointsController.instance.GetShortestPath(start, pos2);
		if (path.Length > 1)
		{
			pos = 0f;
			length = 0f;
			for (int i = 1; i < path.Length; i++)
			{
				length += Vector3.Distance(path[i].transform.position, path[i - 1].transform.position);
			}
			targetPosition = pos2;
			CurrentState = UnitState.Walk;
			// Run2 drives UpdateState itself once per frame until the unit reaches Idle.
			while (CurrentState != UnitState.Idle)
			{
				UpdateState();
				yield return null;
			}
		}
	}

	public override bool Run(Building building)
	{
		WayPoint wayPoint = currentPosition;
		WayPoint targetPosition = building.ConnectedPoint;
		if (!targetPosition)
		{
			Debug.Log("Это здание ни к чему не привязано");
			return false;
		}
		// A building that already has a WaitingFor unit cannot be targeted.
		if (building.WaitingFor != null)
		{
			Debug.Log("Это место уже занято");
			return false;
		}
		if (CurrentState == UnitState.Walk || CurrentState == UnitState.GoBack)
		{
			WayPoint[] shortestPath = WayPointsController.instance.GetShortestPath(wayPoint, targetPosition);
			if (shortestPath.Length == 0)
			{
				Debug.Log("Сюда не пройти");
				return false;
			}
			// When already walking, the new path starts from segmentFrom unless the new route's
			// second point is segmentFrom. pos is set to the distance already covered from that
			// start point.
			if (shortestPath.Length == 1 || segmentFrom != shortestPath[1])
			{
				wayPoint = segmentFrom;
			}
			pos = Vector2.Distance(wayPoint.transform.position, transform.position);
			path = (WayPoint[])RuntimeServices.AddArrays(typeof(WayPoint), new WayPoint[1] { wayPoint }, shortestPath);
		}
		else
		{
			pos = 0f;
			path = WayPointsController.instance.GetShortestPath(wayPoint, targetPosition);
			if (path.Length == 0)
			{
				Debug.Log("Сюда не пройти");
				return false;
			}
		}
		if (path.Length > 1)
		{
			// A reservation this unit holds on its previous target, with a single connected
			// building, is released before the new one is claimed.
			if ((bool)this.targetPosition)
			{
				Building[] connected = BuildingsController.instance.GetConnected(this.targetPosition);
				if (connected.Length == 1 && connected[0].WaitingFor == this)
				{
					connected[0].WaitingFor = null;
				}
			}
			// MainBuilding is never reserved, so for it Walk is not set here, yet true is still
			// returned.
			if (!(building as MainBuilding))
			{
				building.WaitingFor = this;
			}
			length = 0f;
			for (int i = 1; i < path.Length; i++)
			{
				length += Vector3.Distance(path[i].transform.position, path[i - 1].transform.position);
			}
			this.targetPosition = targetPosition;
			if (building.WaitingFor == this)
			{
				CurrentState = UnitState.Walk;
			}
			return true;
		}
		return false;
	}

	public override bool Run(WayPoint pos2)
	{
		WayPoint start = currentPosition;
		path = WayPointsController.instance.GetShortestPath(start, pos2);
		if (path.Length > 1)
		{
			pos = 0f;
			length = 0f;
			for (int i = 1; i < path.Length; i++)
			{
				length += Vector3.Distance(path[i].transform.position, path[i - 1].transform.position);
			}
			targetPosition = pos2;
			CurrentState = UnitState.Walk;
			return true;
		}
		return false;
	}

	public virtual IEnumerator TargetRaeched()
	{
		Building[] connected = BuildingsController.instance.GetConnected(targetPosition);
		// Arrival is only handled when exactly one building is connected to the target. The cinema
		// command is built from the building type, level and point index.
		if (connected.Length > 1)
		{
			yield break;
		}
		if (connected.Length < 1)
		{
			yield break;
		}
		targetPosition = null;
		Building building = connected[0];
		if ((bool)building.Message)
		{
			building.Message = false;
		}
		bool isPlaying = CinemaController.instance.IsPlaying;
		string cmd = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("aerin_reached:", building.GetType()), ":"), building.Level.ToString()), ":"), building.ConnectedPoint.index.ToString());
		CinemaController.instance.Show(cmd);
		while (CinemaController.instance.IsPlaying)
		{
			yield return null;
		}
		// isPlaying was read before Show, so FirstAerinPass is set only when a cinema was already
		// running on arrival.
		if ((bool)(building as NeutralCitizen) && isPlaying)
		{
			((NeutralCitizen)(building as NeutralCitizen)).FirstAerinPass = true;
		}
		building.AerinReached();
	}

	public WayPoint currentPosition;

	public WayPoint targetPosition;

	/// <summary>
	/// segmentFrom and segmentTo are the ends of the segment currently being walked, set by
	/// UpdateState.
	/// </summary>
	private WayPoint segmentFrom;

	private WayPoint segmentTo;

	private UnitState _unitState;

	private Animation anim;

	private Animator animator;

	public WayPoint[] path;

	/// <summary>
	/// Distance walked along path in unscaled units; length is the sum of the segment distances.
	/// </summary>
	public float pos;

	public float length;

	/// <summary>
	/// The state to return to after Show; Undefined means the unit is not hidden.
	/// </summary>
	private UnitState tempState;
}
