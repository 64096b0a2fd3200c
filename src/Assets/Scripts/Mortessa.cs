/*
 * A flying unit that moves along a shortest waypoint path in the Fly state and plays an animation
 * for each state set. GoTo and Run build the path and total `length`, and each UpdateState call
 * advances `pos` until it reaches `length`. Reaching the end sets Idle and starts a coroutine that
 * plays a cinema command for the building at the target. Unlike a walker, it never hides, keeps
 * the local z at 0 and does not reserve buildings.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class Mortessa : Unit
{
    public enum UnitState
    {
        Undefined,
        Wait,
        Fly,
        Idle,
        Hand,
        Laugh,
        Spell,
        Talk
    }

    public WayPoint currentPosition;
    public WayPoint targetPosition;
    WayPoint segmentFrom, segmentTo;
    private UnitState _unitState = UnitState.Undefined;

    Animation anim;
    Animator animator;

    public WayPoint[] path;
    public float pos = 0f, length = 0f;
    
    public override void Awake() 
    {
        // The animator lives on the ModelHolder/mortessa child. Every instance starts in Wait,
        // which makes it inactive, and has no target.
        animator = ((transform.FindChild("ModelHolder/mortessa")).GetComponent(typeof(Animator))) as Animator;
        CurrentState = UnitState.Wait;
        targetPosition = null;
    }

    public virtual UnitState CurrentState
    {
        get
        {
            return _unitState;
        }

        set
        {
            // Setting the current state again does nothing, so the animation is not restarted.
            if (_unitState == value)
                return;

            Transform model = transform.FindChild("ModelHolder");
            // `active` is set for every new state; only Wait clears it again.
            active = true;
            if(value == UnitState.Hand) animator.Play("mortessa_rig|hand_gesture");
            else if(value == UnitState.Laugh) animator.Play("mortessa_rig|laugh");
            else if(value == UnitState.Idle) animator.Play("mortessa_rig|idle");
            else if(value == UnitState.Fly) animator.Play("mortessa_rig|idle");
            else if(value == UnitState.Spell) animator.Play("mortessa_rig|spell");
            else if(value == UnitState.Talk) animator.Play("mortessa_rig|talk");
            else if(value == UnitState.Wait) active = false;
            
            _unitState = value;
        }
    }

    public override void UpdateState()
    {
        if (CurrentState == UnitState.Fly)
        {
            int s = 1; // speed
            // pos grows by a fixed 250 per second and has no speed bonus.
            pos += Time.deltaTime * s * 250;

            pos = UnityEngine.Mathf.Clamp(pos, 0, length);

            // Here `a` is scaled after clamping. Example: pos 200 at level scale 0.5 gives a = 100
            // world units.
            float a = pos * LevelController.instance.transform.localScale.x;

            // Arrival is detected by pos equalling length after the clamp.
            if (pos == length)
            {
                CurrentState = UnitState.Idle;

                StartCoroutine(TargetRaeched());
            }
            else
            {
                Vector2 p1 = new Vector2(), p2 = new Vector2(); float h = 0;

                // Picks the segment whose cumulative span strictly contains a; h ends as the
                // length before it. Example: segments 30 and 40 with a = 50 give h = 30 and l =
                // 20. With no match, p1 and p2 stay zero and the step returns.
                for(int i=1; i<path.Length;i++)
                {
                    if(!(a>h && a<h+Vector2.Distance(path[i].transform.position, path[i-1].transform.position))) 
                    {
                        h += Vector2.Distance(path[i].transform.position, path[i-1].transform.position);
                        continue;
                    }

                    segmentFrom = path[i - 1];
                    segmentTo = path[i];

                    p1 = path[i-1].transform.position;
                    p2 = path[i].transform.position;

                    currentPosition = path[i];

                    break;
                }

                if(p1 == p2) return;

                float l = a - h;
                
                transform.position = Vector2.Lerp(p1, p2, l / Vector2.Distance(p1, p2));

                // Flight keeps the local z at 0 instead of following building heights.
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);

                Transform model = transform.FindChild("ModelHolder");
                // Eases the heading toward the segment direction by Time.deltaTime * 10 per call,
                // without the short-way wrap.
                float rot = Mathf.Lerp(model.localEulerAngles.y, axiTools.Angle(p1, p2), Time.deltaTime * 10);
                model.localEulerAngles = new Vector3(0, rot, 0);
                
            }
        }
        else if (CurrentState == UnitState.Idle)
        {
            // Idle snaps to currentPosition and faces 180 degrees on every call.
            transform.position = currentPosition.transform.position;
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
            transform.FindChild("ModelHolder").localEulerAngles = new Vector3(0, 180, 0);
        }
    }

    public override void UpdateStay()
    {
        transform.position = currentPosition.transform.position;
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
        transform.FindChild("ModelHolder").localEulerAngles = new Vector3(0, 180, 0);
    }

    public virtual void GoTo(WayPoint pos2)
    {
        WayPoint pos1 = currentPosition;
                
        path = WayPointsController.instance.GetShortestPath(pos1, pos2);

        // With a single-waypoint or empty path nothing changes except `path`.
        if (path.Length > 1)
        {
            pos = 0;
            length = 0;
            for (int i = 1; i < path.Length; i++)
                length += Vector3.Distance(path[i].transform.position, path[i - 1].transform.position);
            targetPosition = pos2;

            CurrentState = UnitState.Fly;
        }
    }

    public override bool Run(Building building)
    {
        WayPoint pos1 = currentPosition;
        WayPoint pos2 = building.ConnectedPoint;

        // A building with no connected waypoint cannot be a target.
        if (!pos2)
        {
            Debug.Log("Это здание ни к чему не привязано");
            return false;
        }
        
        // Mid-flight reroute: the new path starts at currentPosition, the end of the segment being
        // crossed.
        if (CurrentState == UnitState.Fly)
        {
            WayPoint[] pt = WayPointsController.instance.GetShortestPath(pos1, pos2);
            if (pt.Length ==  0)
            {
                Debug.Log("Сюда не пройти");
                return false;
            }

            // Unless the path's second waypoint is segmentFrom, segmentFrom is placed in front of
            // the joined path, and pos becomes the unit's 2D distance from the first waypoint.
            if(pt.Length > 1 && segmentFrom == pt[1])
            {}
            else pos1 = segmentFrom;

            pos = Vector2.Distance(pos1.transform.position, transform.position);

            path = (WayPoint[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(WayPoint), new WayPoint[] { pos1 }, pt);
        }
        else
        {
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
                Building[] bld = BuildingsController.instance.GetConnected(targetPosition);
                // Clears a reservation that this unit holds on the old target, but no new building
                // is reserved.
                if(bld.Length == 1 && bld[0].WaitingFor == this) bld[0].WaitingFor = null;
            }

            length = 0;
            for (int i = 1; i < path.Length; i++)
                length += Vector3.Distance(path[i].transform.position, path[i - 1].transform.position);

            targetPosition = pos2;

            // Fly is set even when the unit is already flying; the setter's equal-value return
            // keeps the animation running.
            CurrentState = UnitState.Fly;

            return true;
        }

        return false;
    }

    public virtual IEnumerator TargetRaeched()
    {
        Building[] buildings = BuildingsController.instance.GetConnected(targetPosition);

        // Exactly one building must be connected to the target; otherwise it logs and ends with
        // targetPosition still set.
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

        // Only plays the arrival cinema and waits for it to finish; the building is not notified.
        CinemaController.instance.Show("mortessa_reached:" + building.GetType() + ":" + building.Level + ":" + building.ConnectedPoint.index);
        while (CinemaController.instance.IsPlaying) yield return null;
    }
}
