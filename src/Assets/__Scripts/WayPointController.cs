/*
 * Finds routes over waypoint graphs for a controller shared through the static instance.
 * GetShortestPath relaxes edge lengths outward from the start and stores cost and predecessor in
 * each WayPoint's vertex. It then walks the predecessors back from the target.
 */
using System;

[Serializable]
public class WPControllerCapital : UnityEngine.MonoBehaviour
{
	[NonSerialized]
	public static WPControllerCapital instance;

	public WayPoint[] shortestPath;

	public virtual void Awake()
	{
		WPControllerCapital.instance = this;
	}

	public virtual WayPoint GetRandomPosition( WayPoint[] WayPoints )
	{
		// The index is the product truncated, so value 0.5 with 4 waypoints picks index 2.
		return  WayPoints[(int)(UnityEngine.Random.value * WayPoints.Length)];
	}

	public virtual WayPoint[] GetShortestPath( WayPoint[] WayPoints, WayPoint wp1, WayPoint wp2 )
	{
		 UnityScript.Lang.Array leftSide= new UnityScript.Lang.Array();

		for( int i = 0; i < WayPoints.Length; i++ )
		{
			// Only the start gets cost 0 and seeds the frontier; if wp1 is not in WayPoints the
			// frontier starts empty and nothing is searched.
			WayPoints[i].vertex.cost = System.Single.PositiveInfinity;
			WayPoints[i].vertex.previous = null;
			WayPoints[i].vertex.done = false;
			if( WayPoints[i] == wp1 )
			{
				WayPoints[i].vertex.cost = 0;
				leftSide.Add( WayPoints[i] );
			}
		}

		 UnityScript.Lang.Array visitedOnStep= new UnityScript.Lang.Array();
		 UnityScript.Lang.Array rightSide= new UnityScript.Lang.Array();

		while( leftSide.Count > 0 )
		{
			rightSide.Clear();
			visitedOnStep.Clear();

			foreach( WayPoint curr in leftSide )
			{
				foreach( WayPoint n in curr.ConnectedWayPoints )
				{
					if( n == null )
					{
						continue;
					}
					float d = UnityEngine.Vector2.Distance( curr.transform.position, n.transform.position );
					// Distance uses x and y only. A neighbor is queued again whenever its cost
					// drops, even after it has been expanded, so the lower cost spreads; otherwise
					// only unexpanded neighbors are queued.
					if( n.vertex.cost > curr.vertex.cost + d )
					{
						n.vertex.cost = curr.vertex.cost + d;
						n.vertex.previous = curr;
					}
					else if( n.vertex.done )
					{
						continue;
					}
					rightSide.Add( n );
				}

				curr.vertex.done = true;
				visitedOnStep.Add( curr );
			}

			foreach( WayPoint r in visitedOnStep )
			{
				leftSide.Remove( r );
			}

			foreach( WayPoint s in rightSide )
			{
				leftSide.Add( s );
			}
		}

		visitedOnStep.Clear();

		 for( WayPoint pp = wp2; pp != null; pp = pp.vertex.previous)
		{
			visitedOnStep.Add( pp );
		}

		 visitedOnStep.Reverse();

		// A target that was never reached, or that equals the start, gives a one-node chain and so
		// an empty array.
		return  visitedOnStep.Count >= 2 ? (WayPoint[]) visitedOnStep.ToBuiltin( typeof(WayPoint) ) : new WayPoint[] {};
	}
	public WPControllerCapital() {}
}
