/*
 * Implements an altar spot that sends a single wagon object along the shortest waypoint route to
 * itself. TryReach refuses while Level is 0. Otherwise it looks the wagon up if needed, checks
 * that the wagon is idle (state 0) and not already docked here, and stores the route in path. Run
 * relies on that stored path. It moves the wagon segment by segment and turns its model toward
 * each segment. At the end it docks the wagon here, fires a cinema command and a task event, and
 * starts AnimAway on each NeutralCraken building. wagon.state is 1 during the trip, which makes
 * TryReach refuse a second trip.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralCrakenAltarPlace : Building, INeutral
{		
		/// <summary>
		/// Cached wagon; when empty, TryReach fills it with the first NeutralCrakenAltar found in
		/// the scene.
		/// </summary>
		public		NeutralCrakenAltar		wagon;		
		/// <summary>
		/// Route written by TryReach and walked by Run, so Run needs a successful TryReach first.
		/// </summary>
		public		WayPoint[]				path;
		
		public		tk2dSprite				spr;
			
		public override	void							Start				() 		{	
			base.Start();
		}
		public override	void							Initialize			()		{	
			// Starting at Level 0 keeps TryReach returning notaccessable until the level is
			// raised.
			Level = 0; AccessLevels = new int[]{0,1}; 
			StartCoroutine(Anim());
		}
		/// <summary>
		/// Endless idle loop: the sprite scale pulses between 0.75 and 0.85 (0.8 ± 0.05) and the
		/// sprite turns 20 degrees per second.
		/// </summary>
		public 	virtual	IEnumerator					Anim				() {
			spr 								= (tk2dSprite)transform.FindChild("img").GetComponent(typeof(tk2dSprite)); 
			while ( true ) { 
				float scale						= 0.8f + Mathf.Sin(Time.realtimeSinceStartup * 5) * 0.05f;
				spr.scale						= new Vector3(scale, scale, 1);
				spr.transform.Rotate(0, 0, Time.deltaTime * 20);
				yield return null;
			}
		}
		public	override	int[]							NeedToUpgrade		()		{	return	new int[4];				}
		public	override	ReachableType					TryReach			()		{	CursorState = cursor.CursorState.arrow; 	
														ReachableType	nopath 	= ReachableType.notaccessable;	
														if ( Level == 0 )									{	return	nopath;									}
														if ( !wagon 	)									{	wagon	= ((NeutralCrakenAltar)FindObjectOfType(typeof(NeutralCrakenAltar)));	}
														if ( !wagon 	)									{	return	nopath;	 								}
														if ( wagon.state != 0 )								{	return	nopath;									}
														// The wagon already stands at this altar, so there
														// is nowhere to go.
														if ( wagon.ConnectedPoint == this.ConnectedPoint )	{	return	nopath;									}
														path				= (WayPoint[])WayPointsController.instance.GetShortestPath(wagon.ConnectedPoint, this.ConnectedPoint);
														// With fewer than two waypoints there is no segment
														// to travel, which is reported as nopath rather than
														// notaccessable.
														if ( path.Length < 2 )								{	nopath	= ReachableType.nopath;								}
														else 												{	nopath	= ReachableType.reachable;								}
														return nopath;	}
		public	virtual	IEnumerator					Run					() {	wagon.state 				= 1;
														float	length		= 0;
														// Total route length is the sum of the distances
														// between consecutive waypoints.
														for (int n	= 1; n < path.Length; n++) {	length	+= Vector3.Distance(path[n].transform.position, path[n-1].transform.position);	}
														
														Transform	model	= wagon.transform.FindChild("ModelHolder");
														float		pos		= 0;
														WayPoint	segmentFrom	= null; WayPoint segmentTo	= null;
														((Animator)wagon.GetComponentInChildren(typeof(Animator))).Play("move");
																 
														while (true) { 						pos	+= Time.deltaTime * 80;
																							pos	 = Mathf.Clamp(pos, 0, length);
														if ( pos == length ){				break;	}
														Vector2	p1	= new Vector2();
														Vector2	p2	= new Vector2();														
														float l = 0; 
														// Finds the segment holding pos by accumulating
														// segment lengths in l. For example, with segments
														// of 100 and 50 and pos 120, the second segment
														// matches with l = 100, so dt = 20 and the lerp
														// factor is 20/50 = 0.4.
														for (int n = 1; n < path.Length; n ++) {
														if (		( pos  >		l) && 
																	( pos  <		l+Vector2.Distance (path[n].transform.position, path[n-1].transform.position) )		){
																	WayPoint	prevFrom	= segmentFrom;
																	WayPoint	prevTo	=	segmentTo;
																	segmentFrom	=	 path[n-1];
																	segmentTo	=	 path[n];
														p1	= 							 path[n-1].transform.position;
														p2	= 							 path[n].transform.position;
														break;
														}
														l 				+= 			 Vector2.Distance (path[n].transform.position, path[n-1].transform.position);
														}
														// If no segment strictly contains pos, p1 and p2 are
														// both left at zero and the movement ends here.
														if (p1 == p2){					break;	}
														float	dt			=			pos-l;			
														wagon.transform.position		= 		 Vector2.Lerp(p1, p2, (dt/Vector2.Distance(p1, p2)));
														// Setting position from a Vector2 can leave a
														// nonzero z, so the local z is forced back to 0.
														wagon.transform.localPosition	=		 new Vector3 ( wagon.transform.localPosition.x, wagon.transform.localPosition.y, 0);
																					float  	old				=	model.localEulerAngles.y;
																					float	newAngle		= 	axiTools.Angle(p1, p2);
				
																					// When the two angles differ by more than 180, the
																					// larger one is shifted down by 360 so the turn
																					// takes the short way. For example, old 350 and new
																					// 10 become -10 and 10.
																					if (!(Mathf.Abs(old-newAngle) <= 180)) { if (old == Mathf.Max(old, newAngle))  old-=360; else newAngle-=360; }
																					// Lerping by deltaTime*10 eases the model toward the
																					// heading instead of snapping to it.
																					float	angle			=  	Mathf.Lerp	(	old, 
																															newAngle, 
																															Time.deltaTime * 10);
														model.localEulerAngles		=		 new Vector3(0, angle, 0);
														yield return null;	}
														((Animator)wagon.GetComponentInChildren(typeof(Animator))).Play("idle");
														// Docking moves the wagon's ConnectedPoint here, so
														// TryReach on this altar now refuses.
														wagon.ConnectedPoint		=		 this.ConnectedPoint;
														
														string			cmd			=		"krakenaltar_reached:" + this.ConnectedPoint.index.ToString();
														CinemaController.instance.Show(cmd);
														Tasks.instance.CheckEvent(this.GetType() + ":REACHED:" + this.ConnectedPoint.index.ToString());
														// State returns to 0 only after the cinema command
														// and task event have been sent, which makes the
														// wagon available again.
														wagon.state					= 		 0;
														foreach ( Building  build in BuildingsController.instance.Buildings ) { if  ( build as NeutralCraken ) {		NeutralCraken craken = build as NeutralCraken;
																											StartCoroutine(craken.AnimAway());		}	}
														}
}
