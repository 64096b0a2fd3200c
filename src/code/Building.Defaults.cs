using UnityEngine;
using System.Collections;

public partial class Building : UnityEngine.MonoBehaviour {
	
	private int _resourceType;
	/// <summary>
	/// This is kept as an object. TotalTime passes it to Convert.ToSingle, so any value set here
	/// must convert to a float or TotalTime throws.
	/// </summary>
	private object _genTime = Economics.renewable_generate_time;
	private int _amount;
	
	// ================ COST AND WORK TIME (INeutral, IBlocker)
	
	// a building that asks for nothing costs {0,0,0,0} (BuildingsController.GetBuildingCost)
	public virtual int[] NeedToUpgrade () {
		return new int[4];
	}
	
	// the work time most buildings set in Start (_timeToUpgrade = 4)
	public virtual int TimeToUpgrade () {
		return 4;
	}
	
	public virtual int[] NeedToRemove () {
		return new int[4];
	}
	
	public virtual int TimeToRemove () {
		return 4;
	}
	
	// ================ WORK: the unit works the building's time, the progress icon fills, then the unit's *Finished
	
	public virtual IEnumerator ReturnAfterWork (Worker worker) {
		// WorkerFinished is started as a coroutine of its own once the work time has run out.
		return Work(() => StartCoroutine(WorkerFinished(worker)));
	}
	
	public virtual IEnumerator ReturnAfterWork () {
		// Each test first rules out a missing or destroyed WaitingFor. When neither Mirtessa nor
		// the Gryphon is waiting, Aerin's finish runs.
		if (WaitingFor && WaitingFor == UnitsController.instance.MyMirtessa) return Work(MirtessaFinished);
		if (WaitingFor && WaitingFor == UnitsController.instance.MyGryphon) return Work(GryphonFinished);
		return Work(AerinFinished);
	}
	
	public virtual IEnumerator ReturnAfterWork_a () {
		return Work(AerinFinished);
	}
	
	public virtual IEnumerator ReturnAfterWork_h () {
		return Work(MirtessaFinished);
	}
	
	public virtual IEnumerator ReturnAfterWork_m () {
		return Work(MirtessaFinished);
	}
	
	// Aerin works here in that state (picks up, works) for the building's time, then AerinFinished
	protected void AerinWorks (Aerin.UnitState state) {
		UnitsController.instance.MyAerin.CurrentState = state;
		StartCoroutine(ReturnAfterWork());
	}
	
	private IEnumerator Work (System.Action finished) {
		// Blockers take the remove time and everything else takes the upgrade time. With a time of
		// 0 the loop is skipped and finished runs at once.
		float time = (this is IBlocker) ? TimeToRemove() : TimeToUpgrade();
		// The presence of an icons/icon_repair child chooses the build-progress display over the
		// plain one.
		bool build = transform.FindChild("icons/icon_repair");
		float tmr = 0;
		while (tmr < time) {
			tmr += Time.deltaTime;
			// The fraction grows from 0 toward 1, so 2 s into the default 4 s gives 0.5. The last
			// frame can pass slightly above 1, such as 4.02/4.
			if (build) UpdateBuildProgress(tmr / time);
			else UpdateProgress(tmr / time);
			yield return null;
		}
		finished();
	}
	
	// a worker repaired or upgraded it (as Well.WorkerFinished does): the worker goes on, the level rises and fades in
	protected IEnumerator Repaired (Worker worker) {
		WaitingFor = null;
		WaitASec(worker);
		Level++;
		StartCoroutine(AnimFade());
		BuildingsController.instance.UpdateSelect();
		// Level 1 right after the increment means a repair from level 0, and any higher level
		// counts as an upgrade.
		if (Level==1) {
			Achievements.instance.CheckRepairman();
		} else {
			Achievements.instance.CheckModernizer();
		}
		// Repaired has no yield, so all of the above runs at the call. The empty enumerator only
		// lets it be handed to StartCoroutine.
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}
	
	// ================ MARK: the check of a unit on its way here (as Building.MouseClick puts it), or the flag of a queued job (UnitsController)
	
	public virtual icon_check_anim CheckMark () {
		Transform cc = transform.FindChild("icon_check");
		// An existing check is reused, so repeated calls keep one per building.
		if (!cc) {
			cc = ((GameObject)Object.Instantiate(iUI.instance.icon_check)).transform;
			cc.name = "icon_check";
			cc.parent = transform;
			cc.position = new Vector3(SelectPos.center.x, SelectPos.center.y, -210);
		}
		return (icon_check_anim)cc.GetComponent(typeof(icon_check_anim));
	}
	
	// ================ LEVEL CHANGE: the previous level's sprites fade out while the new level's fade in
	
	public virtual IEnumerator AnimFade () {
		// Level must already be raised to 1 or more, because at level 0 the index -1 throws. The
		// old level is re-enabled for the fade and hidden after it.
		Transform oldLevel = ObjectLevels[Level - 1];
		oldLevel.gameObject.SetActive(true);
		yield return Fade(oldLevel, ObjectLevels[Level]);
		oldLevel.gameObject.SetActive(false);
	}
	
	// the sprites under one transform fade out in a second while those under the other (if any) fade in
	protected IEnumerator Fade (Transform fadingOut, Transform fadingIn) {
		// Inactive sprites are included so that a level which is switched off still gets its alpha
		// set.
		Component[] fadeOut = fadingOut.GetComponentsInChildren(typeof(tk2dSprite), true);
		Component[] fadeIn = fadingIn ? fadingIn.GetComponentsInChildren(typeof(tk2dSprite), true) : new Component[0];
		Component[] fadeOut_ = fadingOut.GetComponentsInChildren(typeof(SpriteRenderer), true);
		Component[] fadeIn_ = fadingIn ? fadingIn.GetComponentsInChildren(typeof(SpriteRenderer), true) : new Component[0];
		float tmr = 0f;
		// Alpha follows the timer: at tmr 0.25 the outgoing sprites are at 0.75 and the incoming
		// ones at 0.25. The last frame can leave them a little past 0 or 1.
		while (tmr < 1f) {
			tmr += Time.deltaTime;
			foreach (tk2dSprite spr in fadeOut) { Color c = spr.color; c.a = 1f - tmr; spr.color = c; }
			foreach (tk2dSprite spr in fadeIn) { Color c = spr.color; c.a = tmr; spr.color = c; }
			foreach (SpriteRenderer spr in fadeOut_) { Color c = spr.color; c.a = 1f - tmr; spr.color = c; }
			foreach (SpriteRenderer spr in fadeIn_) { Color c = spr.color; c.a = tmr; spr.color = c; }
			yield return null;
		}
	}
	
	// put out (BlockerFire, BlockerFire2): the flames stop and the whole building fades away
	protected IEnumerator DieDown () {
		// Without includeInactive, only active particle systems are stopped.
		foreach (ParticleSystem ps in GetComponentsInChildren(typeof(ParticleSystem))) ps.Stop();
		// Nothing fades in here, while every sprite under the building, inactive ones too, fades
		// out.
		return Fade(transform, null);
	}
	
	// the building's look at each level (as Well.Initialize sets it): its children of these names, from level 0; it
	// starts at level 0 and can rise to the last
	protected void SetLevels (params string[] names) {
		// For example, SetLevels("a", "b", "c") gives AccessLevels {0, 1, 2} and LevelMax 2. A
		// name with no such child leaves null at its index.
		AccessLevels = new int[names.Length];
		ObjectLevels = new Transform[names.Length];
		for (int i = 0; i < names.Length; i++) {
			AccessLevels[i] = i;
			ObjectLevels[i] = transform.FindChild(names[i]);
		}
		Level = 0;
		LevelMax = names.Length - 1;
	}
	
	// ================ RESOURCES (IResource, IResourceGenerator, IResourcePostament, IResourceStorage)
	// a building that is none of these gives nothing; type, generation time and stored amount are kept as set
	
	public virtual int[] ResourceGet () {
		return new int[4];
	}
	
	public virtual int ResourceForGet () {
		return 0;
	}
	
	public virtual float ResourceTime () {
		return 0f;
	}
	
	public virtual float TotalTime () {
		return System.Convert.ToSingle(genTime);
	}
	
	public virtual bool ResourceAvailable () {
		// With the defaults here ResourceForGet is 0, so this stays false unless a subclass
		// overrides it.
		return ResourceForGet() > 0 && ResourceTime() >= TotalTime();
	}
	
	public virtual int Resource () {
		return GetResourceType();
	}
	
	public virtual int GetResourceType () {
		return _resourceType;
	}
	
	public virtual void SetResourceType (int value) {
		_resourceType = value;
	}
	
	public virtual object genTime {
		get { return _genTime; }
		set { _genTime = value; }
	}
	
	public virtual int GetAmount () {
		return _amount;
	}
	
	public virtual void SetAmount (int value) {
		_amount = value;
	}
}
