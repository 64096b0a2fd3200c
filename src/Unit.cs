using System;
using System.Collections;
using UnityEngine;

// The base of every unit (Aerin, Mirtessa, Mortessa, CapitalUnit, Worker, Gryphon) and of the plain
// cinema actors. CurrentState, GoTo, TargetRaeched and the positions belong to each subclass.
[Serializable]
public class Unit : MonoBehaviour
{
	private bool hidden;

	public virtual void Awake()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void OnEnable()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void Show()
	{
		if (!hidden)
		{
			return;
		}
		hidden = false;
		active = true;
	}

	public virtual void Hide()
	{
		if (!active)
		{
			return;
		}
		hidden = true;
		active = false;
	}

	// a unit that is not walking needs nothing while a cinemation runs
	public virtual void InCinema()
	{
	}

	public virtual void OutCinema()
	{
	}

	// only the heroes have a spell
	public virtual void AnimSpellFX()
	{
	}

	// a unit without a walk of its own stays where it is
	public virtual void UpdateState()
	{
	}

	public virtual void UpdateStay()
	{
		Transform model = transform.FindChild("ModelHolder");
		if ((bool)model)
		{
			model.localEulerAngles = new Vector3(0f, 180f, 0f);
		}
	}

	public virtual bool Run(Building building)
	{
		return (bool)building.ConnectedPoint && Run(building.ConnectedPoint);
	}

	public virtual bool Run(WayPoint pos2)
	{
		if (!pos2)
		{
			return false;
		}
		StartCoroutine(Run2(pos2));
		return true;
	}

	// goes straight to the point (units without a waypoint walk, cinema actors)
	public virtual IEnumerator Run2(WayPoint pos2)
	{
		Vector2 from = transform.position;
		Vector2 to = pos2.transform.position;
		float length = Vector2.Distance(from, to);
		Transform model = transform.FindChild("ModelHolder");
		if ((bool)model && length > 0f)
		{
			model.localEulerAngles = new Vector3(0f, axiTools.Angle(from, to), 0f);
		}
		float pos = 0f;
		while (pos < length)
		{
			pos = Mathf.Clamp(pos + Time.deltaTime * 250f, 0f, length);
			Vector2 p = Vector2.Lerp(from, to, pos / length);
			transform.position = new Vector3(p.x, p.y, transform.position.z);
			yield return null;
		}
	}

	public virtual IEnumerator DelayGoTo()
	{
		yield return new WaitForSeconds(1f);
	}
}
