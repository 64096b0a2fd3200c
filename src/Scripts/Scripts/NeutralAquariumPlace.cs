/*
 * Moves a NeutralAquarium wagon along waypoints to this place. TryReach finds the wagon, refuses
 * it unless it is idle and somewhere else, and stores the shortest path; Run then drives the wagon
 * along that path, reports arrival and frees it. The wagon's state works as a lock: 0 means free
 * and Run holds it at 1 while moving.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class NeutralAquariumPlace : Building, INeutral
{
    public NeutralAquarium wagon;
    public WayPoint[] path;

    public tk2dSprite spr;

    public override void Start() { base.Start(); }

    public override void Initialize()
    {
        this.Level = 0;
        AccessLevels = new int[] { 0, 1 };
        // Anim loops forever, so it ends only with this component or object.
        StartCoroutine(Anim());
    }

    public virtual System.Collections.IEnumerator Anim()
    {
        spr = (this.transform.FindChild("img").GetComponent(typeof(tk2dSprite))) as tk2dSprite;
        while (true) {
            // Scale swings 0.8 ± 0.05, from 0.75 to 0.85, on real time, while the 20 degrees per
            // second spin uses scaled deltaTime.
            float scale = 0.8f + Mathf.Sin(Time.realtimeSinceStartup*5) * 0.05f;
            spr.scale = new Vector3(scale, scale, 1);
            spr.transform.Rotate(0, 0, Time.deltaTime * 20);
            yield return null;
        }
    }

	public override int[] NeedToUpgrade () {
        return new int[] { 0, 0, 0, 0 };
	}
	public override Building.ReachableType TryReach() {
        CursorState = cursor.CursorState.arrow;
        Building.ReachableType f = Building.ReachableType.notaccessable;
        if (wagon==null) wagon = FindObjectOfType(typeof(NeutralAquarium)) as NeutralAquarium;
        if (wagon == null) return f;
        if (wagon.state != 0) return f;
        if (wagon.ConnectedPoint == this.ConnectedPoint) return f;
        // Run reads this path and the cached wagon, so it depends on a prior TryReach.
        path = WayPointsController.instance.GetShortestPath(wagon.ConnectedPoint, this.ConnectedPoint);
        if (path.Length < 2) { f = ReachableType.nopath; return f; }

        return ReachableType.reachable;
	}

    public virtual System.Collections.IEnumerator Run()
    {
        wagon.state = 1;
        
        float length = 0;
        // Route length is summed once; pos advances along it at 80 units per second.
        for (int i = 1; i < path.Length; i++) length += Vector3.Distance(path[i].transform.position, path[i - 1].transform.position);
        Transform model = wagon.transform.FindChild("ModelHolder");
        float pos = 0;
        WayPoint segmentFrom = null;
        WayPoint segmentTo = null;

        (wagon.GetComponentInChildren(typeof(Animator)) as Animator).Play("move");
        while (true)
        {
            pos += Time.deltaTime*80;
            pos = Mathf.Clamp(pos, 0, length);
            if (pos == length) break;
            Vector2 p1  = new Vector2();
            Vector2 p2 = new Vector2();
            
            float l = 0;
            // l sums segment lengths; the break skips the increment, so l stays at the start of
            // the segment that holds pos.
            for (int i = 1; i < path.Length; l += Vector2.Distance(path[i].transform.position, path[i-1].transform.position), i++) {
                if (pos>l && pos<l+Vector2.Distance(path[i].transform.position, path[i-1].transform.position)) {
                    WayPoint prevFrom = segmentFrom;
                    WayPoint prevTo = segmentTo;
                    segmentFrom = path[i-1];
                    segmentTo = path[i];
                    p1 = path[i-1].transform.position;
                    p2 = path[i].transform.position;
                    break;
                }
            }
            // If pos lies in no segment, p1 and p2 stay zero and the move ends here.
            if (p1 == p2) break;

            float dt = pos - l;            
            // Example: l 200, pos 250, segment length 100 gives dt 50, placing the wagon halfway.
            wagon.transform.position = Vector2.Lerp(p1, p2, dt/Vector2.Distance(p1,p2));
            wagon.transform.localPosition = new Vector3(wagon.transform.localPosition.x, wagon.transform.localPosition.y, 0);

            float a1 = model.localEulerAngles.y;
            float a2 = axiTools.Angle(p1, p2);
            // Angles are unwrapped so the turn takes the short way: 350 and 10 differ by 340, so
            // a1 becomes -10 and the lerp runs from -10 to 10.
            if (Mathf.Abs(a1 - a2) > 180)
            {
                if (a1 == Mathf.Max(a1, a2)) { a1 -= 360; } else { a2 -= 360; }
            }
            float ang = Mathf.Lerp(a1,a2,Time.deltaTime*10);
            model.localEulerAngles = new Vector3(0, ang, 0);

            yield return null;
        }
        (wagon.GetComponentInChildren(typeof(Animator)) as Animator).Play("idle");
        // The wagon now sits at this place's point, so TryReach here refuses it until it moves on.
        wagon.ConnectedPoint = this.ConnectedPoint;

        string cmd = "wagon_reached:" + this.ConnectedPoint.index.ToString();
        CinemaController.instance.Show(cmd);
        Tasks.instance.CheckEvent(this.GetType() + ":REACHED:" + this.ConnectedPoint.index.ToString());
        // State returns to 0 only after the events are sent.
        wagon.state = 0; 
        if (this.ConnectedPoint.index == 32) Achievements.instance.CheckFamily();
    }
}
