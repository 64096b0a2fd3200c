/*
 * Show refuses while a cinemation plays and refuses names already shown. Otherwise it starts Play,
 * which saves the camera position and the map scale, puts every Unit into cinema mode, and each
 * frame starts the events whose start time has passed. Events run as their own coroutines or as
 * flags, and they share holdDialogue, withFade, actors and hidden with Play. End puts the saved
 * values back and stops all of this component's coroutines, so event coroutines still running when
 * the timeline ends are cut off. Clear resets everything and forgets which names were shown.
 */
using UnityEngine;
using System.Collections;

// The level's cinemations (<cinemations>): Show(name) plays the one of that name, once a level. Its events run on a
// timeline in seconds: cameraMove moves Camera.main and scales the map, dialogue opens Dialogue (the timeline waits
// for it unless autoSwitch), unitMove drives an actor copy of a unit (the real one hides meanwhile), fade ends the
// cinemation through a fade to black. While it plays the game stands (GameController) and the HUD is away.
[System.Serializable]
public class CinemaController : MonoBehaviour {
	
	[System.NonSerialized]
	public static CinemaController instance;
	
	public Cinemation[] cinemations = new Cinemation[0];
	/// <summary>
	/// This is the index of the cinemation NewCinema last added; playback does not read it.
	/// </summary>
	public int cinemationActive = 0;
	
	private bool _isPlaying = false;
	/// <summary>
	/// These are the names already played; Clear empties it, so a name plays only once until then.
	/// </summary>
	private UnityScript.Lang.Array shown = new UnityScript.Lang.Array();
	/// <summary>
	/// actors are the spawned copies, and hidden are the real units they stand for, which DelActors
	/// shows again.
	/// </summary>
	private UnityScript.Lang.Array actors = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array hidden = new UnityScript.Lang.Array();
	/// <summary>
	/// This snapshot is taken when Play starts, so End calls OutCinema on the same units it put
	/// into cinema mode.
	/// </summary>
	private Unit[] units = new Unit[0];
	private Cinemation current;
	private Vector3 camPos;
	private Vector3 mapScale;
	/// <summary>
	/// While this is true, the timeline clock stops.
	/// </summary>
	private bool holdDialogue = false;
	private bool withFade = false;
	
	public virtual void Awake () {
		instance = this;
	}
	
	public virtual bool IsPlaying {
		get { return _isPlaying; }
	}
	
	/// <summary>
	/// The array is rebuilt with the new entry, which is returned so the caller can fill its
	/// events.
	/// </summary>
	public virtual Cinemation AddCinema (string name, int length) {
		Cinemation c = new Cinemation();
		c.name = name;
		c.timeLength = length;
		c.cinema = new UnityScript.Lang.Array();
		UnityScript.Lang.Array list = (UnityScript.Lang.Array)(System.Array)cinemations;
		list.Add(c);
		cinemations = (Cinemation[])list.ToBuiltin(typeof(Cinemation));
		return c;
	}
	
	public virtual void NewCinema () {
		// With two cinemations already there, the new one is named cinema3 and gets Cinemation's
		// default length.
		AddCinema("cinema" + (cinemations.Length + 1), new Cinemation().timeLength);
		cinemationActive = cinemations.Length - 1;
	}
	
	public virtual void Clear () {
		// A playing cinemation is cut off: its coroutines stop and its actors go.
		if (_isPlaying){
			StopAllCoroutines();
			DelActors();
			_isPlaying = false;
		}
		cinemations = new Cinemation[0];
		cinemationActive = 0;
		shown.Clear();
	}
	
	public virtual bool IsThere (string name) {
		foreach (Cinemation c in cinemations) if (c.name == name)return true;
		return false;
	}
	
	public virtual void Show (string name) {
		// A request made while another cinemation plays is dropped, not queued; an unknown name
		// does nothing and is not marked shown.
		if (_isPlaying || shown.Contains(name))return;
		foreach (Cinemation c in cinemations){
			if (c.name != name)continue;
			// The name is marked before playing, so a cinemation cut off by Clear still counts as
			// shown until Clear empties the list.
			shown.Add(name);
			_isPlaying = true;
			StartCoroutine(Play(c));
			return;
		}
	}
	
	public virtual IEnumerator Play (Cinemation c) {
		current = c;
		// These values are saved for End to put back.
		camPos = Camera.main.transform.localPosition;
		mapScale = LevelController.instance.transform.localScale;
		holdDialogue = false;
		withFade = false;
		StartCoroutine(Cutscenes.instance.HideUI());
		units = (Unit[])FindObjectsOfType(typeof(Unit));
		foreach (Unit u in units)u.InCinema();
		
		CinemaEvent[] events = (CinemaEvent[])c.cinema.ToBuiltin(typeof(CinemaEvent));
		// started marks each event, so each event starts once at most.
		bool[] started = new bool[events.Length];
		float tmr = 0;
		while (true){
			for (int i=0;i<events.Length;i++){
				// An event with start 0 fires on the first frame.
				if (started[i] || events[i].start > tmr)continue;
				started[i] = true;
				StartEvent(events[i]);
			}
			// The clock stays stopped until the dialogue closes.
			if (holdDialogue && !Dialogue.instance.IsShown())holdDialogue = false;
			if (!holdDialogue){
				// The end test comes after the events are started, so with timeLength 3 an event
				// starting at 3 still fires; events starting later than the last tmr never fire.
				if (tmr >= c.timeLength)break;
				tmr += Time.deltaTime;
			}
			yield return null;
		}
		
		// With a fade event, End runs as the fade's callback; without one, it runs at once.
		if (withFade)fade.instance.StartCoroutine(fade.instance.In(new Callback(End)));
		else End();
	}
	
	public virtual void StartEvent (CinemaEvent e) {
		// An event of any other type does nothing.
		if (e.type == cinemaTypes.cameraMove)StartCoroutine(CameraMove(e));
		else if (e.type == cinemaTypes.dialogue){
			Dialogue.instance.CinemaShow(e.dialogueText);
			// An auto-switching dialogue leaves the clock running.
			if (!e.dialogueAutoSwitch)holdDialogue = true;
		} else if (e.type == cinemaTypes.unitMove)StartCoroutine(UnitMove(e));
		else if (e.type == cinemaTypes.fade)withFade = true;
	}
	
	public virtual IEnumerator CameraMove (CinemaEvent e) {
		Transform cam = Camera.main.transform;
		Transform map = LevelController.instance.transform;
		float tmr = 0;
		while (true){
			// k is the share of the event's length that has passed, and a length of 0 jumps to the
			// end. The position is eased by SmoothStep, so with length 2 and tmr 0.5, k is 0.25
			// and the camera is 0.15625 of the way; the scale moves linearly.
			float k = e.length > 0 ? Mathf.Clamp(tmr / e.length, 0, 1) : 1;
			Vector2 p = Vector2.Lerp(e.camStartPos, e.camEndPos, Mathf.SmoothStep(0, 1, k));
			cam.localPosition = new Vector3(p.x, p.y, cam.localPosition.z);
			float s = Mathf.Lerp(e.camStartScale, e.camEndScale, k);
			// The map's z scale stays the one saved when Play started.
			map.localScale = new Vector3(s, s, mapScale.z);
			// The last frame sets the end values exactly before the coroutine stops.
			if (k >= 1)yield break;
			tmr += Time.deltaTime;
			yield return null;
		}
	}
	
	public virtual IEnumerator UnitMove (CinemaEvent e) {
		Unit actor = GetActor(e.unitType);
		yield return null;	// a new actor sets itself up (Start) on its first frame
		// For stay the actor is placed and its standing pose set; for go it is placed and this
		// coroutine waits for Run2 without holding the timeline. anim sets a state number, and
		// rotate turns the model's yaw over the event's length.
		if (e.unitAnimType == unitAnimTypes.stay){
			Place(actor, WayPointsController.instance.GetByIndex(e.unitStartWP));
			actor.UpdateStay();
		} else if (e.unitAnimType == unitAnimTypes.go){
			Place(actor, WayPointsController.instance.GetByIndex(e.unitStartWP));
			yield return StartCoroutine(actor.Run2(WayPointsController.instance.GetByIndex(e.unitEndWP)));
		} else if (e.unitAnimType == unitAnimTypes.anim){
			ActorState(actor, e.unitAnimation);
		} else if (e.unitAnimType == unitAnimTypes.rotate){
			Transform model = actor.transform.FindChild("ModelHolder");
			float tmr = 0;
			while (true){
				float k = e.length > 0 ? Mathf.Clamp(tmr / e.length, 0, 1) : 1;
				model.localEulerAngles = new Vector3(0, Mathf.Lerp(e.unitRotateFrom, e.unitRotateTo, k), 0);
				if (k >= 1)yield break;
				tmr += Time.deltaTime;
				yield return null;
			}
		}
	}
	
	// the actor of that kind: a copy of the unit (named "..._actor", so it skips the unit's own set-up)
	public virtual Unit GetActor (unitTypes type) {
		// Actors are matched by name, so a cinemation has one actor per kind and reuses it across
		// events.
		foreach (Unit a in actors) if (a.name == type + "_actor")return a;
		UnitsController uc = UnitsController.instance;
		GameObject prefab = null;
		System.Type unitType = typeof(Unit);
		Unit real = null;
		// Only aerin, mirtessa and gryphon have a real unit to hide. worker and mortess actors
		// come from prefabs, and any other kind loads Prefabs/Actors/<type> from Resources.
		if (type == unitTypes.aerin){ prefab = uc.aerin_prefab; unitType = typeof(Aerin); real = uc.MyAerin; }
		else if (type == unitTypes.mirtessa){ prefab = uc.mirtessa_prefab; unitType = typeof(Mirtessa); real = uc.MyMirtessa; }
		else if (type == unitTypes.gryphon){ prefab = uc.gryphon_prefab; unitType = typeof(Gryphon); real = uc.MyGryphon; }
		else if (type == unitTypes.worker){ prefab = uc.worker_prefab; unitType = typeof(Worker); }
		else if (type == unitTypes.mortess){ prefab = Cutscenes.instance.mortess; unitType = typeof(Mortessa); }
		else prefab = (GameObject)Resources.Load("Prefabs/Actors/" + type, typeof(GameObject));
		
		GameObject ob = (GameObject)Instantiate(prefab);
		ob.name = type + "_actor";
		ob.transform.parent = uc.transform;
		Unit actor = ob.GetComponent(unitType) as Unit;
		// If the prefab has no component of that type, one is added.
		if (!actor)actor = (Unit)ob.AddComponent(unitType);
		// Mortessa waits hidden until she is given something to do
		if (actor as Mortessa)((Mortessa)actor).CurrentState = Mortessa.UnitState.Idle;
		// The real unit is hidden and recorded so DelActors can show it again.
		if (real){
			real.Hide();
			hidden.Add(real);
		}
		actors.Add(actor);
		return actor;
	}
	
	public virtual void Place (Unit u, WayPoint wp) {
		// currentPosition is set only for these four types, so their own movement starts from wp;
		// any other actor is only moved.
		if (u as Aerin)((Aerin)u).currentPosition = wp;
		else if (u as Mirtessa)((Mirtessa)u).currentPosition = wp;
		else if (u as Mortessa)((Mortessa)u).currentPosition = wp;
		else if (u as Worker)((Worker)u).currentPosition = wp;
		u.transform.position = wp.transform.position;
	}
	
	// "animation" is the number of the unit's state (its UnitState) or, for the other actors, of its animation
	public virtual void ActorState (Unit u, int n) {
		// The number is cast to that unit's enum, so 2 on Aerin becomes Aerin.UnitState value 2;
		// other actors play the animation anim2.
		if (u as Aerin)((Aerin)u).CurrentState = (Aerin.UnitState)n;
		else if (u as Mirtessa)((Mirtessa)u).CurrentState = (Mirtessa.UnitState)n;
		else if (u as Mortessa)((Mortessa)u).CurrentState = (Mortessa.UnitState)n;
		else if (u as Worker)((Worker)u).CurrentState = (Worker.UnitState)n;
		else if (u as Gryphon)((Gryphon)u).CurrentState = (Gryphon.UnitState)n;
		else {
			Animator animator = (Animator)u.GetComponentInChildren(typeof(Animator));
			if (animator)animator.Play("anim" + n);
		}
	}
	
	public virtual void DelActors () {
		// Destroyed objects test false in Unity, so units already gone are skipped.
		foreach (Unit a in actors) if (a)Destroy(a.gameObject);
		actors.Clear();
		foreach (Unit u in hidden) if (u)u.Show();
		hidden.Clear();
	}
	
	// the end: the camera and the units as they were, the HUD back, then the tutorial's and the tasks' turn
	public virtual void End () {
		// This stops event coroutines still running, such as a camera move longer than the
		// timeline, before the saved camera and map values are put back.
		StopAllCoroutines();
		Camera.main.transform.localPosition = camPos;
		LevelController.instance.transform.localScale = mapScale;
		DelActors();
		foreach (Unit u in units) if (u)u.OutCinema();
		_isPlaying = false;
		StartCoroutine(Cutscenes.instance.ShowUI());
		// For level L01 and cinemation cinema1, the tutorial gets L01:cutscene_end:cinema1.
		Tutorial.instance.CinemaEvent(LevelController.instance.LevelName + ":cutscene_end:" + current.name);
		Tasks.instance.PreCheckWin(null);
	}
}
