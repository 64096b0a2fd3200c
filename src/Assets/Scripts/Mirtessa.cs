/*
 * A waypoint-walking unit whose state setter picks the animation, sets `active` and refreshes the
 * selection on the building from GetMirtessaPlace. GoTo and Run fetch a shortest path, sum its
 * segment lengths into `length` and switch to Walk. Each UpdateState call then advances `pos`
 * until it reaches `length`, which sets Idle and starts TargetRaeched. TargetRaeched plays a
 * cinema command and then calls the arrival building's MirtessaReached. Run reserves target
 * buildings through `WaitingFor`. Hide and Show park the unit at z -10000 and stash the prior
 * state in `tempState`, which also catches state changes made while hidden.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class Mirtessa : Unit
{

    public enum UnitState
    {
        Undefined,
        Wait,
        Walk,
        Happy,
        Heal,
        Pickup,
        GoBack,
        Idle,
        Hide
    }

    /// <summary>
    /// Updated while walking to the end waypoint of the segment being crossed, so standing states
    /// and the spell effect use it as the spot.
    /// </summary>
    public WayPoint currentPosition;
    public WayPoint targetPosition;
    /// <summary>
    /// The segment being crossed; Run uses segmentFrom to resume a reroute from mid-segment.
    /// </summary>
    WayPoint segmentFrom, segmentTo;
    private UnitState _unitState = UnitState.Undefined;    

    Animation anim;
    Animator animator;

    public WayPoint[] path;
    /// <summary>
    /// `pos` is the distance walked along `path` and `length` is the summed waypoint distances of
    /// that path; reaching `length` ends the walk.
    /// </summary>
    public float pos = 0f, length = 0f;

    public int grassBlocked = 0;

    /// <summary>
    /// The state to restore on Show; Undefined means nothing is stashed, and any other value makes
    /// the setter divert non-Hide states here.
    /// </summary>
    private UnitState tempState = UnitState.Undefined;

    public override void Start()
    {
        animator = ((transform.FindChild("ModelHolder/mortessa")).GetComponent(typeof(Animator))) as Animator;
        
        // Objects whose name contains "actor" keep their state at start; others begin in Wait with
        // no target.
        if (name.IndexOf("actor") == -1)
        {
            CurrentState = UnitState.Wait;
            targetPosition = null;
        }
	}

    public override void Show()
    {
        if (CurrentState != UnitState.Hide) return;

        // tempState is cleared before the restore, because the setter would otherwise divert the
        // restored value back into tempState.
        UnitState n = tempState;
        tempState = UnitState.Undefined;
        CurrentState = n;
    }

    public override void Hide()
    {
        // An inactive unit (Wait at a MirtessaPlace) is not hidden, and a second Hide while
        // stashed does nothing.
        if (!active) return;

        if (tempState != UnitState.Undefined) return;

        // Hide passes the setter's diversion check, so this stash and switch always take effect.
        tempState = CurrentState;
        CurrentState = UnitState.Hide;
    }

    public override void InCinema()
    {
        // While walking during a cinema, the model turns to 180 degrees and plays idle.
        if(CurrentState == UnitState.Walk || CurrentState == UnitState.GoBack)
        {
            Transform model = transform.FindChild("ModelHolder");

            model.localEulerAngles = new Vector3(0, 180, 0);

            animator.Play("rig|idle");
        }
    }

    public override void OutCinema()
    {
        if (CurrentState == UnitState.Walk || CurrentState == UnitState.GoBack)
        {
            // Passing through Undefined gets past the setter's equal-value early return, so the
            // same walking state is applied again.
            UnitState n = CurrentState;
            CurrentState = UnitState.Undefined;
            CurrentState = n;
        }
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
                return;

            // While hidden, a requested state only replaces the stash. Example: hidden while Walk,
            // then GoTo sets Idle, so tempState becomes Idle and Show restores Idle.
            if(tempState != UnitState.Undefined && value != UnitState.Hide)
            {
                tempState = value;
                return;
            }

            Building building;

            // Leaving Hide puts the local z back at 0.
            if(_unitState == UnitState.Hide)
            {
                 transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
            }

            // Hide returns early, skipping the animation, `active` and the building refresh.
            if(value == UnitState.Hide)
            {
                _unitState = value;
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -10000);
                return;
            }

            building = BuildingsController.instance.GetMirtessaPlace();
            Transform model = transform.FindChild("ModelHolder");
            // `active` stays true for every state except Wait at a MirtessaPlace.
            active = true;
            if(value == UnitState.Walk) animator.Play("mortessa_rig|idle");
            else if(value == UnitState.GoBack) animator.Play("mortessa_rig|idle");
            else if(value == UnitState.Idle) animator.Play("mortessa_rig|idle");
            else if(value == UnitState.Happy) animator.Play("mortessa_rig|idle");
            else if(value == UnitState.Pickup) animator.Play("mortessa_rig|idle");
            else if(value == UnitState.Heal)
            {
                animator.Play("mortessa_rig|spell");
                AnimSpellFX();
            }
            else if(value == UnitState.Wait)
            {
                // Waiting at a MirtessaPlace makes the unit inactive; waiting anywhere else turns
                // the model to 180 degrees.
                if(building as MirtessaPlace)
                    active = false;
                else
                    transform.FindChild("ModelHolder").localEulerAngles = new Vector3(0, 180, 0);
            }
            _unitState = value;

            // Only non-actor objects refresh the place's selection.
            if(name.IndexOf("actor") == -1)
                building.UpdateSelect();
        }
    }

    public override void AnimSpellFX()
    {
        // The effect spawns at currentPosition and is destroyed after 2.5 seconds; the spell sound
        // and the wizard achievement check follow.
        GameObject mirtessa_fx_m = Instantiate(UnitsController.instance.fx_mirtessa) as GameObject;
        mirtessa_fx_m.transform.position = currentPosition.transform.position;
        Destroy(mirtessa_fx_m, 2.5f);

        bgMusic.inst.play("mirtessa_spell");
        Achievements.instance.CheckWizard();
    }

    public override void UpdateState()
    {
        if (CurrentState == UnitState.Walk || CurrentState == UnitState.GoBack)
        {
            int s = 1; // speed
            // pos grows by 250 per second, or 500 while the speed bonus is active.
            if (BonusController.instance.IsActiveBonus(BonusController.BonusType.speed)) s = 2;
            pos += Time.deltaTime * s * 250;
            // `a` is pos scaled by the level's x scale, so it can be compared with the world
            // distances between waypoints. Example: pos 100 at scale 0.5 gives a = 50.
            float a = pos * LevelController.instance.transform.localScale.x;

            // Clamping makes pos equal length exactly on the step that overshoots, which ends the
            // walk.
            pos = Mathf.Clamp(pos, 0, length);

            if (pos == length)
            {
                CurrentState = UnitState.Idle;

                StartCoroutine(TargetRaeched());
            }
            else
            {
                                
                Vector2 p1 = new Vector2(), p2 = new Vector2(); float h1 = 0f, h2 = 0f; float h = 0;
                
                // Walks the segments, with h summing the lengths already passed, until a falls
                // strictly inside one. Example: segments 30 and 40 with a = 50 skip the first (h =
                // 30) and pick the second with l = 20. If no segment matches, as at a = 0 or
                // exactly on a joint, p1 and p2 stay zero and the step returns.
                for(int i=1; i<path.Length;i++)
                {
                    if(!(a>h && a<h+Vector2.Distance(path[i].transform.position, path[i-1].transform.position))) 
                    {
                        h += Vector2.Distance(path[i].transform.position, path[i-1].transform.position);
                        continue;
                    }
                    
                    segmentFrom = path[i-1];
                    segmentTo = path[i];

                    p1 = path[i-1].transform.position;
                    p2 = path[i].transform.position;

                    Building[] bld1 = BuildingsController.instance.GetConnected(segmentFrom);
                    Building[] bld2 = BuildingsController.instance.GetConnected(segmentTo);

                    // Each end's height is its first connected building's z minus 40, or -100 if
                    // no building is connected; the z is interpolated across the segment.
                    h1 = bld1.Length>0 ? bld1[0].transform.position.z - 40 : -100;
                    h2 = bld2.Length>0 ? bld2[0].transform.position.z - 40 : -100;
                    
                    currentPosition = path[i];

                    break;
                }

                if(p1 == p2) return;
                
                float l = a - h;

                // The fraction l over the segment length gives the point; in the example above, 20
                // / 40 = 0.5.
                transform.position = Vector2.Lerp(p1, p2, l / Vector2.Distance(p1, p2));

                float z_cord = Mathf.Lerp(h1, h2, l / Vector2.Distance(p1, p2));

                transform.position = new Vector3(transform.position.x, transform.position.y, z_cord);

                Transform model = transform.FindChild("ModelHolder");

                float fromRot = model.localEulerAngles.y;
                float toRot = axiTools.Angle(p1, p2);

                // Headings more than 180 degrees apart take 360 off the larger one so the turn
                // goes the short way. Example: from 350 to 10 becomes from -10 to 10.
                if(Mathf.Abs(fromRot - toRot) > 180)
                {
                    if(fromRot == Mathf.Max(fromRot, toRot)) fromRot -= 360;
                    else toRot -= 360;
                }

                // Eases toward the heading by a fraction of Time.deltaTime * 10 per call.
                float rot = Mathf.Lerp(fromRot, toRot, Time.deltaTime * 10);

                model.localEulerAngles = new Vector3(0, rot, 0);
            }
        }
        else if(CurrentState == UnitState.Idle || CurrentState == UnitState.Happy || CurrentState == UnitState.Heal)
        {
            // Standing states snap the unit to currentPosition at local z 0 on each call.
            transform.position = currentPosition.transform.position;
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
        }
    }

    public override void UpdateStay()
    {
        transform.position = currentPosition.transform.position;
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
        transform.FindChild("ModelHolder").localEulerAngles = new Vector3(0, 180, 0);
    }

    public virtual bool GoTo(WayPoint pos2)
    {
        WayPoint pos1 = currentPosition;
                        
        // Returns true only when the path has more than one waypoint; otherwise state, pos and
        // length are left as they were.
        path = WayPointsController.instance.GetShortestPath(pos1, pos2);

        if (path.Length > 1)
        {
            pos = 0;
            length = 0;
            for (int i = 1; i < path.Length; i++)
                length += Vector3.Distance(path[i].transform.position, path[i - 1].transform.position);
            targetPosition = pos2;
            
            // Heading to the level's WayOut starts as Idle, and DelayGoTo switches to Walk after
            // one second.
            if(pos2 == LevelController.instance.WayOut)
            {
                CurrentState = UnitState.Idle;
                StartCoroutine(DelayGoTo());
            }
            else CurrentState = UnitState.Walk;
        }

        return path.Length > 1;
    }

    public override IEnumerator DelayGoTo()
    {
        yield return new WaitForSeconds(1f);

        CurrentState = UnitState.Walk;
    }

    public override bool Run(Building building)
    {
        MirtessaPlace mp = BuildingsController.instance.GetMirtessaPlace() as MirtessaPlace;

        WayPoint pos1 = currentPosition;
        WayPoint pos2 = building.ConnectedPoint;

        if (!pos2)
        {
            Debug.Log("Это здание ни к чему не привязано");
            return false;
        }

        // Any existing reservation, even by this unit, rejects the run.
        if(building.WaitingFor != null)
        {
            Debug.Log("Это место уже занято");
            return false;
        }
                
        // Mid-walk reroute: the new path starts from currentPosition, the end of the segment being
        // crossed.
        if (CurrentState == UnitState.Walk || CurrentState == UnitState.GoBack)
        {
            WayPoint[] pt = WayPointsController.instance.GetShortestPath(pos1, pos2);
            if (pt.Length ==  0)
            {
                Debug.Log("Сюда не пройти");
                return false;
            }

            // If the new path's second waypoint is segmentFrom, the start stays at
            // currentPosition. Otherwise segmentFrom is put at the front of the joined path, and
            // pos becomes the unit's 2D distance from the first waypoint.
            if(pt.Length > 1 && segmentFrom == pt[1])
            {}
            else pos1 = segmentFrom;

            pos = Vector2.Distance(pos1.transform.position, transform.position);

            path = (WayPoint[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(WayPoint), new WayPoint[] { pos1 }, pt);
        }
        else
        {
            // When not walking, a fresh path starts at currentPosition with pos 0.
            pos = 0;
            path = WayPointsController.instance.GetShortestPath(pos1, pos2);

            if (path.Length == 0)
            {
                Debug.Log("Сюда не пройти");
                return false;
            }
        }

        if (path.Length > 1)
        {
            if(targetPosition)
            {
                // Releases the previous target's reservation when it has exactly one building and
                // that building was held by this unit.
                Building[] bld = BuildingsController.instance.GetConnected(targetPosition);
                if(bld.Length == 1 && bld[0].WaitingFor == this) bld[0].WaitingFor = null;
            }

            // MirtessaPlace is never reserved here.
            if (!(building as MirtessaPlace))
            {
                building.WaitingFor = this;                
            }

            length = 0;
            for (int i = 1; i < path.Length; i++)
                length += Vector3.Distance(path[i].transform.position, path[i - 1].transform.position);

            targetPosition = pos2;

            // Walk starts only if this unit holds the reservation. A run to a MirtessaPlace
            // therefore sets the path and target but starts Walk only if that place already names
            // this unit.
            if (building.WaitingFor == this)
                CurrentState = UnitState.Walk;

            return true;
        }
        
        return false;
    }

    public virtual IEnumerator TargetRaeched()
    {
        Building[] buildings = BuildingsController.instance.GetConnected(targetPosition);

        // A target with no building or several buildings logs and ends without clearing
        // targetPosition.
        if (buildings.Length > 1)
        {
            Debug.Log("Привязанных к точке зданий больше одного");
            yield break;
        }

        if (buildings.Length < 1)
        {
            Debug.Log("Нет привязанных к точке зданий");
            yield break;
        }

        targetPosition = null;

        Building building = buildings[0];

        // The command joins the building's type, level and waypoint index. MirtessaReached runs
        // only after the cinema stops playing.
        String cmd = "mortessa_reached:" + building.GetType() + ":" + building.Level + ":" + building.ConnectedPoint.index;
        CinemaController.instance.Show(cmd);
        while (CinemaController.instance.IsPlaying) yield return null;
        
        building.MirtessaReached();
    }
}
