/*
 * Neutral building that Aerin picks up and that then walks to a place object found by PlaceType.
 * UpdateLeafs sets win from the Level of every such place found. Run takes the first waypoint
 * linked to a place and walks a shortest path to it at 80 units per second, turning the model
 * toward each segment. On arrival it reattaches to that waypoint, sends cinema and task events,
 * and sets Level to 1.
 */
using UnityEngine;
using System.Collections;
#pragma warning disable 219
#pragma warning disable 414

[System.Serializable]
public class BlockerOmar : Building ,INeutral {

	/// <summary>
	/// Set to 1 while Run is moving the building and back to 0 on arrival. The early exits in Run
	/// never change it.
	/// </summary>
	public int state=0;
	public bool  win = false;
	public WayPoint[] path=null;
	public BlockerOmar (){	
	}
	
	public override void  Start (){
		base.Start();
	}

	public override void  Initialize (){
		Model3d=true;
		Level=0;
		AccessLevels=new int[]{0 , 1};
	}

	// the places it waits for (NeutralSnail: the snail's)
	public virtual System.Type  PlaceType (){
		return typeof(NeutralOmarPlace);
	}

	public override void  UpdateState (){
		UpdateLeafs();
	}

	public virtual void  UpdateLeafs (){
		Building[]  allLeafs = (Building[])UnityEngine.Object.FindObjectsOfType(PlaceType());
		win = true;
		// win stays true when no places exist; a single place at Level 0 makes it false.
		foreach(Building up in allLeafs){
			
			if (up.Level == 0) win = false;
		}
	}

	public override void  AerinReached (){
		base.AerinReached();
		Aerin  a = UnitsController.instance.MyAerin;
		a.CurrentState = Aerin.UnitState.Pickup;
		StartCoroutine(ReturnAfterWork());
	}

	public override IEnumerator ReturnAfterWork (){
		yield return new WaitForSeconds(0.5f);
		AerinFinished();
	}

	public override void  AerinFinished (){
		base.AerinFinished();
		StartCoroutine(Run());
	}

		#pragma warning disable 162
	public virtual IEnumerator Run (){		
		Building  place = (Building)UnityEngine.Object.FindObjectOfType(PlaceType());
		if (!place)  {
			 print("** улитке некуда идти");
			yield break;
		}
		WayPoint  wp = ((WayPoint)place.ConnectedPoint.ConnectedWayPoints[0]);
		if (!wp)  {
			 print("** не правильная иерархия");
			yield break;
		}
		path = WayPointsController.instance.GetShortestPath(ConnectedPoint, wp);
		// A path with fewer than two points has no segment to walk.
		if (((WayPoint[])path).Length < 2)  {
			 print("** улитка не проедет");
			yield break;
		}
		state =1;
		float  length = 0;
		int i = 1;
		while (i < ((WayPoint[])path).Length) {
			// Example: segment lengths of 100 and 150 give a length of 250, so the walk takes
			// about 3.1 seconds at 80 units per second.
			length += Vector3.Distance(((WayPoint)path[i]).transform.position, ((WayPoint)path[i - 1]).transform.position);
			i++;
		};
		 Transform  model = transform.FindChild("ModelHolder");
		float  pos = 0;
		WayPoint  segmentFrom = null;
		WayPoint  segmentTo = null;
		((Animator)GetComponentInChildren(typeof(Animator))).Play("walk");
		while (true) {
			
			pos += UnityEngine.Time.deltaTime * 80;
			pos = Mathf.Clamp(pos, 0, length);
			if (pos == length) {
				break;		
			}
			Vector2  p1 = default(Vector2);
			Vector2  p2 = default(Vector2);
			float  l = 0;
			i = 1;
			while (i < ((WayPoint[])path).Length) {
				// Finds the segment with l < pos < l + its length, leaving l at that segment's
				// start. Example with segments 100 and 150 and pos 130: segment 1 fails, so l
				// becomes 100. Segment 2 matches, giving dt 30 and a lerp factor of 0.2.
				if (!(pos <= l) && !(pos >= l + Vector2.Distance(((WayPoint)path[i]).transform.position, ((WayPoint)path[i - 1]).transform.position)))  {
					WayPoint  prevFrom = segmentFrom;
					WayPoint  prevTo = segmentTo;
					segmentFrom = ((WayPoint)path[i - 1]);
					segmentTo = ((WayPoint)path[i]);
					p1 = ((Vector2)((WayPoint)path[i - 1]).transform.position);
					p2 = ((Vector2)((WayPoint)path[i]).transform.position);
				#pragma warning disable 162
					break;
				#pragma warning restore 162
				}
				l += Vector2.Distance(((WayPoint)path[i]).transform.position, ((WayPoint)path[i - 1]).transform.position);
				i++;
			};
			// p1 and p2 stay equal when no segment strictly contains pos, for example when pos
			// lands exactly on a boundary. In that case the walk ends.
			if (p1 == p2)  {
				break;
			}
			float  dt = pos - l;
			transform.position = ((Vector3)Vector2.Lerp(p1 , p2, dt / Vector2.Distance(p1 , p2)));
			Vector3 localPos = transform.localPosition;
			localPos.z = 0;
			transform.localPosition = localPos;
			 float  angleFrom = model.localEulerAngles.y;
			 float  angleTo = axiTools.Angle(p1 , p2);
			// If the angles are more than 180 apart, the larger one is reduced by 360 so the turn
			// takes the short way. For example, 350 and 10 become -10 and 10.
			if (!(Mathf.Abs(angleFrom - angleTo) <= 180))  {
				if (angleFrom == Mathf.Max(angleFrom, angleTo)) angleFrom -= 360; else angleTo -= 360;
			}
			// Eases the heading by a frame-rate-based fraction each frame instead of snapping to
			// it.
			float  ang = Mathf.Lerp(angleFrom, angleTo, UnityEngine.Time.deltaTime * 10);
			model.localEulerAngles = new Vector3(0, ang, 0);
			yield return null;
		}
		((Animator)GetComponentInChildren(typeof(Animator))).Play("idle");
		ConnectedPoint = wp;
		 // The cinema command and the task event both carry the destination waypoint's index.
		 string  cmd = "snail_reached:" + ConnectedPoint.index;
		CinemaController.instance.Show(cmd);
		Tasks.instance.CheckEvent(this.GetType() + ":REACHED:" + ConnectedPoint.index);
		state=0;
		Level=1;
	}
		#pragma warning restore 162
	/// <summary>
	/// Upgrading costs nothing in any of the four slots.
	/// </summary>
	public override int [] NeedToUpgrade (){
		return new int[]{0,0,0,0};
	}
}
