/*
 * Wanders decorative capital units between random waypoints of their own unitpath. Each unit waits
 * for a random time while Idle, then asks WPControllerCapital for a path to a random point and
 * walks it. Once the walk is done it goes back to Idle with a new wait. The unit type, taken from
 * the object name, picks between legacy Animation clips for elves and Animator states for griffins
 * and trolls.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class CapitalUnit : Unit
{
	[Serializable]
	public enum UnitState
	{
		Walk = 0,
		Idle = 1
	}

	[Serializable]
	public enum UnitType
	{
		Elf = 0,
		Griffin = 1,
		Troll = 2
	}

	public CapitalUnit() 
	{ _unitState = UnitState.Idle; }

	public override void Awake()
	{
		targetPosition = null;
		// The first child of ModelHolder holds the model: animator is used by griffins and trolls,
		// anim by elves.
		animator = (Animator)transform.FindChild("ModelHolder").GetChild(0).GetComponent(typeof(Animator));
		anim = transform.FindChild("ModelHolder").GetChild(0).animation;
		// An object whose name matches none of these prefixes keeps the default Elf type.
		if (name.StartsWith("Elf"))
		{
			unitType = UnitType.Elf;
		}
		else if (name.StartsWith("Griffin"))
		{
			unitType = UnitType.Griffin;
		}
		else if (name.StartsWith("Troll"))
		{
			unitType = UnitType.Troll;
		}
	}

	public override void Start() 
	{ currentPosition = WPControllerCapital.instance.GetRandomPosition(unitpath); }

	public override void OnEnable()
	{
		if ((bool)WPControllerCapital.instance)
		{
			currentPosition = WPControllerCapital.instance.GetRandomPosition(unitpath);
		}
		// Each enable starts with a random wait of 0 to 4 seconds. Because the constructor already
		// sets Idle, this assignment plays no idle animation the first time.
		waitTmr = UnityEngine.Random.value * 4f;
		CurrentState = UnitState.Idle;
	}

	public virtual void TargetRaeched()
	{
		CurrentState = UnitState.Idle;
		waitTmr = UnityEngine.Random.value * 1f;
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
			// model is looked up on the first state change; Update rotates it while walking.
			if (!model)
			{
				model = transform.FindChild("ModelHolder");
			}
			if (value == UnitState.Walk)
			{
				UnitType unitType = this.unitType;
				if (unitType == UnitType.Elf)
				{
					anim.Play("Run");
					anim["Run"].speed = 1.5f;
				}
				else if (unitType == UnitType.Griffin)
				{
					animator.Play("rig|walk");
				}
				else if (unitType == UnitType.Troll)
				{
					animator.Play("run");
				}
			}
			else if (value == UnitState.Idle)
			{
				UnitType unitType2 = this.unitType;
				if (unitType2 == UnitType.Elf)
				{
					// Range with integer arguments excludes its upper bound, so the clip is Idle0,
					// Idle1 or Idle2.
					anim.Play(RuntimeServices.op_Addition("Idle", UnityEngine.Random.Range(0, 3).ToString()));
				}
				else if (unitType2 == UnitType.Griffin)
				{
					animator.Play("rig|idle");
				}
				else if (unitType2 == UnitType.Troll)
				{
					animator.Play("idle");
				}
			}
			_unitState = value;
		}
	}

	public override void Update()
	{
		if (CurrentState == UnitState.Walk)
		{
			int num = 1;
			// Walk speed is a fixed 50 units per second. The lookup that follows finds the current
			// segment the same way the hero does, and the local z is kept at 0.
			pos += UnityEngine.Time.deltaTime * (float)num * 50f;
			pos = Mathf.Clamp(pos, 0f, length);
			float num2 = pos * LevelController.instance.transform.localScale.x;
			if (pos == length)
			{
				CurrentState = UnitState.Idle;
				TargetRaeched();
				return;
			}
			Vector2 vector = default(Vector2);
			Vector2 vector2 = default(Vector2);
			float num3 = 0f;
			for (int i = 1; i < path.Length; i++)
			{
				if (num2 <= num3 || num2 >= num3 + Vector2.Distance(path[i].transform.position, path[i - 1].transform.position))
				{
					num3 += Vector2.Distance(path[i].transform.position, path[i - 1].transform.position);
					continue;
				}
				segmentFrom = path[i - 1];
				segmentTo = path[i];
				vector = path[i - 1].transform.position;
				vector2 = path[i].transform.position;
				currentPosition = path[i];
				break;
			}
			if (vector == vector2)
			{
				return;
			}
			float num4 = num2 - num3;
			base.transform.position = Vector2.Lerp(vector, vector2, num4 / Vector2.Distance(vector, vector2));
			int num5 = 0;
			Vector3 vector3 = transform.localPosition;
			float z;
			vector3.z = (float)(z = num5);
			Vector3 vector4;
			transform.localPosition = (vector4 = vector3);
			float num6 = model.localEulerAngles.y;
			float num7 = axiTools.Angle(vector, vector2);
			// The rotation takes the short way round: with angles 350 and 10, the 350 becomes -10
			// before the lerp.
			if (Mathf.Abs(num6 - num7) > 180f)
			{
				if (num6 == Mathf.Max(num6, num7))
				{
					num6 -= 360f;
				}
				else
				{
					num7 -= 360f;
				}
			}
			float y = (model.localEulerAngles = new Vector3(0f, Mathf.Lerp(num6, num7, UnityEngine.Time.deltaTime * 10f), 0f)).y;
			return;
		}
		if (CurrentState == UnitState.Idle)
		{
			base.transform.position = currentPosition.transform.position;
			int num8 = 0;
			Vector3 vector5 = transform.localPosition;
			float z;
			vector5.z = (float)(z = num8);
			Vector3 vector6;
			transform.localPosition = (vector6 = vector5);
			// When the wait runs out, a new random destination is chosen; if GoTo finds no path,
			// the unit stays Idle and tries again on the next frame.
			if (waitTmr <= 0f)
			{
				GoTo(WPControllerCapital.instance.GetRandomPosition(unitpath));
			}
			else
			{
				waitTmr -= UnityEngine.Time.deltaTime;
			}
		}
	}

	public virtual void GoTo(WayPoint pos2)
	{
		WayPoint start = currentPosition;
		// The path search is limited to this unit's unitpath.
		path = WPControllerCapital.instance.GetShortestPath(unitpath, start, pos2);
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
	}

	private UnitType unitType;

	public WayPoint currentPosition;

	public WayPoint targetPosition;

	private Transform model;

	private Animator animator;

	private Animation anim;

	private WayPoint segmentFrom;

	private WayPoint segmentTo;

	private UnitState _unitState;

	/// <summary>
	/// Seconds left before the next walk while Idle.
	/// </summary>
	private float waitTmr;

	public WayPoint[] path;

	public float pos;

	public float length;

	public WayPoint[] unitpath;
}
