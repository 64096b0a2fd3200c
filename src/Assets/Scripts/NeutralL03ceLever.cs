/*
 * Lever that Aerin works for one second; its level is then raised and child "r" slides from its
 * first to its second position. When the slide ends, every building is scanned, and if no lever is
 * still at level 0, the door's OpenDoor coroutine is started.
 */
using UnityEngine;

[System.Serializable]
public class NeutralL03ceLever : Building, INeutral
{
	public NeutralL03ceLever () { }
	
	public override void Initialize()
	{
		this.AccessLevels = new int[] { 0, 1 };
	}
	
	public override void AerinReached()
	{
		base.AerinReached();
		var aerin = UnitsController.instance.MyAerin;
		aerin.CurrentState = Aerin.UnitState.Work;
		StartCoroutine(ReturnAfterWork());
	}
	
	public override System.Collections.IEnumerator ReturnAfterWork()
	{
		var tmr = 0.0f;
		while (tmr < 1)
		{
			tmr += Time.deltaTime;
			this.UpdateProgress(tmr / 1);
			yield return 0;
		}
		AerinFinished();
	}
	
	public override void AerinFinished()
	{
		base.AerinFinished();
		Level++;
		StartCoroutine(AnimLever());
	}
	
	public override void UpdateLevelState (){
		base.UpdateLevelState ();
		var poss = new Vector2[] {new Vector2(-17, 75), new Vector2(-3, 69) };
		var r = transform.FindChild("r");
		// Level selects the position: index 0 matches the start of AnimLever and index 1 its end.
		r.localPosition = poss[Level];
	}
	
	public virtual System.Collections.IEnumerator AnimLever()
	{
		var r = transform.FindChild("r");
		
		var tmr = 0.0f;
		while (tmr < 1)
		{
			// The doubled rate makes the slide take about half a second; at tmr 0.5, r sits at
			// (-10, 72).
			tmr += Time.deltaTime * 2;
			var vr = Mathf.Lerp(-17, -3, tmr);
			var vrp = r.localPosition; vrp.x = vr; r.localPosition = vrp;
			
			var vr2 = Mathf.Lerp(75, 69, tmr);
			var vrp2 = r.localPosition; vrp2.y = vr2; r.localPosition = vrp2;
			yield return 0;
		}
		// Level is raised a second time here, after AerinFinished already raised it.
		Level++;
		
		var levers = true;
		NeutralL03ceDoor door = null;
		
		foreach (var b in BuildingsController.instance.Buildings)
		{
			// The last door found is kept; any lever still at level 0 keeps the door shut.
			if (b as NeutralL03ceDoor) door = b as NeutralL03ceDoor;
			if (b as NeutralL03ceLever && b.Level == 0) levers = false;
		}
		if (levers)
			StartCoroutine(door.OpenDoor());
	}
	
	public override int TimeToUpgrade () { return 3; }
	public override int[] NeedToUpgrade () { return new int[]{ 0, 20, 0, 20 }; }
}
