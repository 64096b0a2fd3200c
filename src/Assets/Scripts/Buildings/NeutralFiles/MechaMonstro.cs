/*
 * A three-waypoint walker that patrols between its anchor point and two free neighbours and plays
 * animation triggers and sounds as its state changes. InitPosition builds the waypoint list and
 * starts the first walk. UpdateState then moves the model along the computed path each frame, and
 * TargetRaeched chains the next leg or a punch on arrival. The punch and catapult coroutines take
 * HP away, and at zero the walker drops to Level 1. An Aerin visit runs a timed job, after which
 * the walker breaks and deletes itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = System.Array;

[Serializable]
public class MechaMonstro : Building, INeutral
{
[Serializable]
public enum UnitState
{
Undefined = 0,
Hit = 1,
Run = 2,
Stuck = 3,
Free = 4,
Down = 5,
Break = 6,
}

public WayPoint currentPosition;

public WayPoint targetPosition;

private WayPoint segmentFrom;

private WayPoint segmentTo;

/// <summary>
/// The setter compares against this value first, so assigning the same state again fires no
/// animation trigger; Undefined has no trigger at all.
/// </summary>
private UnitState _unitState = UnitState.Undefined;

/// <summary>
/// Sign selects which side waypoint comes next: 1 picks wps[1], -1 picks wps[2]; it flips each time
/// a side point is reached.
/// </summary>
private int direction = 1;

/// <summary>
/// Each full catapult volley in PrepearCatapults removes one point, so three volleys bring it down.
/// </summary>
private int HP = 3;

/// <summary>
/// Set while FistPunch rotates the model, which pauses movement in UpdateState.
/// </summary>
private bool turned;

public WayPoint[] path;

public float pos;

public float length;

public WayPoint[] wps;

public override void Awake()
{
base.Awake();
// With no target, an arrival in TargetRaeched is ignored until GoTo or Run sets one.
targetPosition = null;
}

public override void Initialize()
{
AccessLevels = new int[]{0, 1};
Level = 0;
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
Animator componentInChildren = (Animator)GetComponentInChildren(typeof(Animator));
_unitState = value;
if (_unitState == UnitState.Run)
{
componentInChildren.SetTrigger("run");
}
else if (_unitState == UnitState.Stuck)
{
componentInChildren.SetTrigger("hitstuck");
}
else if (_unitState == UnitState.Hit)
{
componentInChildren.SetTrigger("hit");
}
else if (_unitState == UnitState.Free)
{
componentInChildren.SetTrigger("free");
}
else if (_unitState == UnitState.Down)
{
componentInChildren.SetTrigger("down");
bgMusic.inst.play("mech_down");
}
else if (_unitState == UnitState.Break)
{
componentInChildren.SetTrigger("break");
bgMusic.inst.play("mech_destroy");
}
}
}

public override void LateInitialize()
{
base.LateInitialize();
if ((bool)ConnectedPoint)
{
InitPosition();
}
}

public override void ChangePosition()
{
if ((bool)ConnectedPoint)
{
InitPosition();
}
}

public virtual void InitPosition()
{
Building[] array = default(Building[]);
// wps[0] is always the anchor; only neighbours with no building attached are appended, so
// TargetRaeched's patrol works only when exactly two free neighbours exist.
wps = new WayPoint[0];
wps = ((WayPoint[])RuntimeServices.AddArrays(typeof(WayPoint), wps, new WayPoint[]{ConnectedPoint}));
int i = 0;
for (WayPoint[] connectedWayPoints = ConnectedPoint.ConnectedWayPoints; i < ((Array)connectedWayPoints).Length; i++)
{
array = BuildingsController.instance.GetConnected(connectedWayPoints[i]);
if (RuntimeServices.op_Equality(array, new object[0]))
{
wps = ((WayPoint[])RuntimeServices.AddArrays(typeof(WayPoint), wps, new WayPoint[]{connectedWayPoints[i]}));
}
}
currentPosition = ConnectedPoint;
// Needs at least one free neighbour, otherwise wps[1] is out of range.
GoTo(wps[1]);
}

public virtual IEnumerator Hit(WayPoint wp)
{
CurrentState = UnitState.Hit;
yield return new WaitForSeconds(3f);
GoTo(wp);
}

public virtual IEnumerator Stuck(WayPoint wp)
{
CurrentState = UnitState.Stuck;
yield return new WaitForSeconds(3f);
// The walker removes itself only when the checked Snop near each of the three patrol points is at
// Level 2.
if (SnopOnFire(wps[0]) && SnopOnFire(wps[1]) && SnopOnFire(wps[2]))
{
BuildingsController.instance.Delete(this);
}
else
{
GoTo(wp);
}
}

public override void UpdateState()
{
if (CurrentState == UnitState.Run && !turned)
{
int num = 1;
// Advances 40 units per second along the path, clamped so arrival is detected by exact equality
// with length.
pos += Time.deltaTime * (float)num * 40f;
pos = Mathf.Clamp(pos, 0f, length);
// pos is in path units; multiplying by the level's x scale converts it to the world distances
// summed by the segment search below.
float num2 = pos * LevelController.instance.transform.localScale.x;
if (pos == length)
{
TargetRaeched();
return;
}
Vector2 center = default(Vector2);
Vector2 target = default(Vector2);
float num3 = 0f;
for (int i = 1; i < ((Array)path).Length; i++)
{
// Finds the segment whose cumulative start num3 lies strictly before num2 and whose end lies
// strictly after it; after break, num3 is that segment's start distance.
if (!(num2 <= num3) && !(num2 >= num3 + Vector2.Distance(path[i].transform.position, path[i - 1].transform.position)))
{
segmentFrom = path[i - 1];
segmentTo = path[i];
center = path[i - 1].transform.position;
target = path[i].transform.position;
currentPosition = path[i];
break;
}
num3 += Vector2.Distance(path[i].transform.position, path[i - 1].transform.position);
}
// When no segment matched, center and target stay at zero and the step is skipped.
if (center == target)
{
return;
}
float num4 = num2 - num3;
transform.position = (Vector3)Vector2.Lerp(center, target, num4 / Vector2.Distance(center, target));
transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0f);
Transform transform2 = transform.FindChild("ModelHolder");
float y = transform2.localEulerAngles.y;
float num5 = axiTools.Angle(center, target);
// Unwraps the yaw so the lerp takes the short way: for y=350 and num5=10 the gap is 340, so y
// becomes -10 and the model turns 20 degrees instead of 340.
if (Mathf.Abs(y - num5) > 180f)
{
if (y == Mathf.Max(y, num5))
{
y -= 360f;
}
else
{
num5 -= 360f;
}
}
// Exponential smoothing toward the heading, not a fixed-time turn.
float y2 = Mathf.Lerp(y, num5, Time.deltaTime * 2f);
transform2.localEulerAngles = new Vector3(0f, y2, 0f);
}
else if (CurrentState != UnitState.Run && (bool)currentPosition)
{
// Idle states pin the walker to its current waypoint with z flattened to 0.
transform.position = currentPosition.transform.position;
transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0f);
}
}

public virtual void GoTo(WayPoint pos2)
{
WayPoint a = currentPosition;
// Path length is summed from consecutive waypoints; a path of one node or fewer means there is
// nothing to walk and only a log message is written.
path = WayPointsController.instance.GetShortestPath(a, pos2);
if (((Array)path).Length > 1)
{
pos = 0f;
length = 0f;
for (int i = 1; i < ((Array)path).Length; i++)
{
length += Vector3.Distance(path[i].transform.position, path[i - 1].transform.position);
}
targetPosition = pos2;
CurrentState = UnitState.Run;
}
else
{
Debug.Log((object)"Ледяной гигант не смог.");
}
}

/// <summary>
/// Redirects the walker to a building's waypoint, possibly mid-walk, and returns whether a new run
/// started.
/// </summary>
public virtual bool Run(Building building)
{
WayPoint currentPosition = this.currentPosition;
WayPoint connectedPoint = building.ConnectedPoint;
if (!connectedPoint)
{
Debug.Log((object)"Это здание ни к чему не привязано");
return false;
}
if (CurrentState == UnitState.Run)
{
WayPoint[] shortestPath = WayPointsController.instance.GetShortestPath(currentPosition, connectedPoint);
if (((Array)shortestPath).Length == 0)
{
Debug.Log((object)"Сюда не пройти");
return false;
}
// Unless the new route heads straight back through segmentFrom, the route starts from segmentFrom
// so the walker keeps its place on the segment it is on.
if (((Array)shortestPath).Length < 2 || !(segmentFrom == shortestPath[1]))
{
currentPosition = segmentFrom;
}
// pos becomes the distance already covered from the prepended start node, so movement resumes from
// the current spot instead of jumping.
pos = Vector2.Distance(currentPosition.transform.position, transform.position);
path = (WayPoint[])RuntimeServices.AddArrays(typeof(WayPoint), new WayPoint[]{currentPosition}, shortestPath);
}
else
{
pos = 0f;
path = WayPointsController.instance.GetShortestPath(currentPosition, connectedPoint);
if (((Array)path).Length == 0)
{
Debug.Log((object)"Сюда не пройти");
return false;
}
}
if (((Array)path).Length > 1)
{
if ((bool)targetPosition)
{
Building[] connected = BuildingsController.instance.GetConnected(targetPosition);
// Releases the old target's single building if it was waiting for this walker.
if (((Array)connected).Length == 1 && connected[0].WaitingFor == (UnityEngine.Object)this)
{
connected[0].WaitingFor = null;
}
}
length = 0f;
for (int i = 1; i < ((Array)path).Length; i++)
{
length += Vector3.Distance(path[i].transform.position, path[i - 1].transform.position);
}
targetPosition = connectedPoint;
CurrentState = UnitState.Run;
return true;
}
return false;
}

public virtual bool SnopOnFire(WayPoint w)
{
Building building = null;
Building[] array = default(Building[]);
int i = 0;
// Only the first building on each neighbour is checked, and the first NeutralSnop found decides
// the result; no Snop means false.
for (WayPoint[] connectedWayPoints = w.ConnectedWayPoints; i < ((Array)connectedWayPoints).Length; i++)
{
array = BuildingsController.instance.GetConnected(connectedWayPoints[i]);
if (!RuntimeServices.EqualityOperator(array, new object[0]))
{
building = array[0];
if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetTypeOf(building), typeof(NeutralSnop)))
{
return building.Level == 2;
}
}
}
return false;
}

public virtual IEnumerator PrepearCatapults()
{
Component[] cats = LevelController.instance.GetComponentsInChildren(typeof(NeutralWaterCatapult));
NeutralMechanoHardRoots hardRoots = (NeutralMechanoHardRoots)LevelController.instance.GetComponentInChildren(typeof(NeutralMechanoHardRoots));
int num = 0;
Component[] array = cats;
for (int num2 = ((Array)array).Length; num < num2; num++)
{
// Any catapult below Level 2 cancels the whole volley.
if (((NeutralWaterCatapult)array[num]).Level != 2)
{
yield break;
}
}
if (CurrentState == UnitState.Stuck)
{
int num3 = 0;
Component[] array2 = cats;
int num4 = ((Array)array2).Length;
while (num3 < num4)
{
((NeutralWaterCatapult)array2[num3]).Attack();
yield return new WaitForSeconds(0.5f);
// Catapults fire one after another, half a second apart.
num3 = (int)(checked((long)num3) + 1L);
}
((ParticleSystem)((Component)transform.FindChild("ModelHolder/Robot/MarinePelvis/MarineSpine1/MarineSpine2/MarineSpine3/MarineRibcage/Object001")).GetComponentInChildren(typeof(ParticleSystem))).Play();
yield return new WaitForSeconds(1.2f);
HP = checked(HP - 1);
if (HP == 0)
{
Level = 1;
CurrentState = UnitState.Down;
// At zero HP the hard roots are deleted, freeing the way.
BuildingsController.instance.Delete(hardRoots);
}
else
{
CurrentState = UnitState.Free;
yield return new WaitForSeconds(2f);
GoTo((direction == 1) ? wps[1] : wps[2]);
// Otherwise the roots are reset to Level 0 and fade, and the walker resumes its patrol toward the
// current side point.
hardRoots.Level = 0;
StartCoroutine_Auto(hardRoots.AnimFade1());
}
}
}

public virtual IEnumerator FistPunch(WayPoint wp)
{
NeutralMechanoHardRoots hardRoots = (NeutralMechanoHardRoots)LevelController.instance.GetComponentInChildren(typeof(NeutralMechanoHardRoots));
turned = true;
Transform model = transform.FindChild("ModelHolder");
float tmr2 = 0f;
float a1 = model.localEulerAngles.y;
int a2 = 180;
// Rotates the model to 180 degrees over about one second of accumulated frame time.
while (tmr2 < 1f)
{
tmr2 += Time.deltaTime;
float ang = Mathf.Lerp(a1, a2, tmr2);
model.localEulerAngles = new Vector3(0f, ang, 0f);
yield return null;
}
turned = false;
// Roots at Level 0 only stagger the walker; raised roots trap it and trigger the catapult
// sequence.
if (hardRoots.Level == 0)
{
CurrentState = UnitState.Hit;
yield return new WaitForSeconds(2f);
GoTo(wp);
}
else
{
CurrentState = UnitState.Stuck;
yield return new WaitForSeconds(2f);
StartCoroutine_Auto(PrepearCatapults());
}
}

public virtual void TargetRaeched()
{
if (!targetPosition)
{
return;
}
// Arriving at the anchor starts a punch toward the next side point; arriving at either side point
// reverses direction and heads back to the anchor.
if (((Array)wps).Length == 3)
{
if (targetPosition == wps[0])
{
StartCoroutine_Auto(FistPunch((direction == 1) ? wps[1] : wps[2]));
}
else if (targetPosition == wps[1])
{
direction *= -1;
GoTo(wps[0]);
}
else if (targetPosition == wps[2])
{
direction *= -1;
GoTo(wps[0]);
}
}
}

public override void AerinReached()
{
base.AerinReached();
Aerin myAerin = UnitsController.instance.MyAerin;
myAerin.CurrentState = Aerin.UnitState.Work;
StartCoroutine_Auto(ReturnAfterWork());
}

public virtual IEnumerator ReturnAfterWork()
{
float tmr = 0f;
// Reports progress as a 0 to 1 fraction over TimeToUpgrade seconds, then finishes the job.
while (tmr < (float)TimeToUpgrade())
{
tmr += Time.deltaTime;
UpdateProgress(tmr / (float)TimeToUpgrade());
yield return null;
}
AerinFinished();
}

public override void AerinFinished()
{
// Setting Break before deletion plays the break animation and destroy sound.
CurrentState = UnitState.Break;
base.AerinFinished();
BuildingsController.instance.Delete(this);
Achievements.instance.CheckMonster();
// The task event key is the runtime type name followed by ":DELETE".
if (Tasks.instance.CheckEvent(RuntimeServices.op_Addition(GetType(), ":DELETE")))
{
icon_task_anim icon_task_anim2 = (icon_task_anim)GetComponentInChildren(typeof(icon_task_anim));
if ((bool)icon_task_anim2)
{
StartCoroutine_Auto(icon_task_anim2.Delete());
}
}
}

public override int TimeToUpgrade()
{
return 4;
}

public override int[] NeedToUpgrade()
{
return new int[]{100, 100, 100, 0};
}
}
