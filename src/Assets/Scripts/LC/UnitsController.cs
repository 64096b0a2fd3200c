using UnityEngine;
using System.Collections;

// The level's units (workers and heroes), their per-frame update and the queue of jobs that wait for a free performer.
[System.Serializable]
public class UnitsController : MonoBehaviour {
	
	[System.NonSerialized]
	public static UnitsController instance;
	
	public GameObject fx_aerin;
	public GameObject fx_mirtessa;
	
	public GameObject aerin_prefab;
	public GameObject mirtessa_prefab;
	public GameObject gryphon_prefab;
	public GameObject worker_prefab;
	
	public Aerin MyAerin;
	public Mirtessa MyMirtessa;
	public Gryphon MyGryphon;
	public Worker[] Workers = new Worker[0];
	
	private Building[] buildingStack = new Building[0];
	// queued on a building that a unit was already bound to: the job after that unit's, paid when it is taken (TakeNextJob)
	private Building[] unpaid = new Building[0];
	private Worker handover;
	private bool _animHappy = false;
	private int happyRun = 0;
	
	public virtual void Awake () {
		instance = this;
	}
	
	// ================ UNITS
	
	public virtual void UpdateUnits () {
		MainBuilding mb = BuildingsController.instance.GetMainBuilding();
		if (mb && mb.ConnectedPoint){
			int amount = mb.WorkerAmount;
			// The worker bonus adds one worker while it is active.
			if (BonusController.instance.IsActiveBonus(BonusController.BonusType.worker))amount++;
			while (Workers.Length < amount)AddWorker(mb.ConnectedPoint);
			// Only a free worker is removed, one per update; busy ones stay until they come home.
			if (Workers.Length > amount){
				Worker w = GetFreeWorker();
				if (w)DelWorker(w);
			}
		}
		
		Worker free = GetFreeWorker();
		// No new job is handed out while everybody rejoices.
		if (free && !AnimHappy)TakeNextJob(free);
		
		if (MyAerin)MyAerin.UpdateState();
		if (MyMirtessa)MyMirtessa.UpdateState();
		if (MyGryphon)MyGryphon.UpdateState();
		// This loop keeps its own array, since adding or removing a worker replaces Workers with a
		// new one.
		Worker[] workers = Workers;
		for (int i=0;i<workers.Length;i++)workers[i].UpdateState();
	}
	
	public virtual Worker AddWorker (WayPoint wp) {
		Worker worker = NewUnit(worker_prefab, "worker", typeof(Worker)) as Worker;
		worker.currentPosition = wp;
		worker.transform.position = wp.transform.position;
		
		UnityScript.Lang.Array list = (UnityScript.Lang.Array)(System.Array)Workers;
		list.Add(worker);
		Workers = (Worker[])list.ToBuiltin(typeof(Worker));
		return worker;
	}
	
	public virtual void DelWorker (Worker worker) {
		UnityScript.Lang.Array list = (UnityScript.Lang.Array)(System.Array)Workers;
		list.Remove(worker);
		Workers = (Worker[])list.ToBuiltin(typeof(Worker));
		Destroy(worker.gameObject);
	}
	
	public virtual void DeleteAllWorkers () {
		for (int i=0;i<Workers.Length;i++)Destroy(Workers[i].gameObject);
		Workers = new Worker[0];
		// a new level: no queued jobs, no victory dance
		buildingStack = new Building[0];
		unpaid = new Building[0];
		_animHappy = false;
		// A Happy still waiting from the old level sees a different run and never calls Win.
		happyRun++;
	}
	
	// a worker at home; while a worker that just finished looks for the next queued job, that worker
	public virtual Worker GetFreeWorker () {
		// This is set only inside TakeNextJob, so CanRun measures the way from where that worker
		// stands.
		if (handover)return handover;
		foreach (Worker w in Workers) if (w.CurrentState == Worker.UnitState.Wait)return w;
		return null;
	}
	
	public virtual Unit NewUnit (GameObject prefab, string name, System.Type type) {
		GameObject ob = (GameObject)Instantiate(prefab);
		ob.name = name;
		ob.transform.parent = transform;
		ob.transform.localScale = new Vector3(1,1,1);
		return ob.GetComponent(type) as Unit;
	}
	
	public virtual void SetAerin (bool on) {
		if (!on){
			if (MyAerin)Destroy(MyAerin.gameObject);
			MyAerin = null;
			return;
		}
		if (MyAerin)return;
		MainBuilding mb = BuildingsController.instance.GetMainBuilding();
		MyAerin = NewUnit(aerin_prefab, "aerin", typeof(Aerin)) as Aerin;
		if (mb && mb.ConnectedPoint){
			MyAerin.currentPosition = mb.ConnectedPoint;
			MyAerin.transform.position = mb.ConnectedPoint.transform.position;
		}
	}
	
	public virtual void SetMirtessa (bool on) {
		if (!on){
			if (MyMirtessa)Destroy(MyMirtessa.gameObject);
			MyMirtessa = null;
			return;
		}
		if (MyMirtessa)return;
		Building place = BuildingsController.instance.GetMirtessaPlace();
		if (!place)return;
		MyMirtessa = NewUnit(mirtessa_prefab, "mirtessa", typeof(Mirtessa)) as Mirtessa;
		MyMirtessa.currentPosition = place.ConnectedPoint;
		MyMirtessa.transform.position = place.ConnectedPoint ? place.ConnectedPoint.transform.position : place.transform.position + place.Anchor;
	}
	
	public virtual void SetGryphon (bool on) {
		if (!on){
			if (MyGryphon)Destroy(MyGryphon.gameObject);
			MyGryphon = null;
			return;
		}
		Building place = BuildingsController.instance.GetGryphonPlace();
		if (!place)return;
		bool fly = BuildingsController.instance.gryphon_must_fly;
		if (!MyGryphon){
			MyGryphon = NewUnit(gryphon_prefab, "gryphon", typeof(Gryphon)) as Gryphon;
			// When it must fly, it appears at the pit and flies to the place.
			Building start = fly ? BuildingsController.instance.gryphon_pit : place;
			MyGryphon.transform.position = MyGryphon.PlaceOf(start);
		} else if (MyGryphon.CurrentState != Gryphon.UnitState.Idle) return;
		// from the pit to the repaired griffin
		if (fly){
			MyGryphon.CurrentState = Gryphon.UnitState.GoBack;
			MyGryphon.Run(place);
		}
	}
	
	public virtual void DelGryphon () {
		SetGryphon(false);
	}
	
	// ================ JOB QUEUE
	
	public virtual bool IsBuildingInStack (Building b) {
		foreach (Building s in buildingStack) if (s == b)return true;
		return false;
	}
	
	// the job is paid when it is queued: taken from the queue it runs as already paid (Building.TryReach, inUpStack).
	// One queued on a building that a unit is already bound to comes after that unit's job: its price is that of the job then.
	// The building shows a flag with its place in the queue (the flag sounds "queue").
	public virtual void buildingStackAdd (Building b) {
		// A building is queued only once, so it is never paid twice.
		if (IsBuildingInStack(b))return;
		UnityScript.Lang.Array list = null;
		// A unit is already bound to it, so it is paid when it is taken rather than now.
		if (b.WaitingFor){
			list = (UnityScript.Lang.Array)(System.Array)unpaid;
			list.Add(b);
			unpaid = (Building[])list.ToBuiltin(typeof(Building));
		} else BuildingsController.instance.TakeResourcesForUpgrade(b);
		list = (UnityScript.Lang.Array)(System.Array)buildingStack;
		list.Add(b);
		buildingStack = (Building[])list.ToBuiltin(typeof(Building));
		b.CheckMark().ToFlag();
		UpdateMarks();
		b.UpdateIcon();
	}
	
	// out of the queue, the flag becomes the check of the unit on its way there, or goes
	public virtual void buildingStackDel (Building b) {
		Unqueue(b);
		// Only a building that shows a flag has one to change.
		if (b && b.transform.FindChild("icon_check")){
			if (b.WaitingFor)b.CheckMark().ToCheck();
			else b.CheckMark().Destroy();
		}
		UpdateMarks();
		if (b)b.UpdateIcon();
	}
	
	private void Unqueue (Building b) {
		UnityScript.Lang.Array list = (UnityScript.Lang.Array)(System.Array)buildingStack;
		list.Remove(b);
		buildingStack = (Building[])list.ToBuiltin(typeof(Building));
		list = (UnityScript.Lang.Array)(System.Array)unpaid;
		list.Remove(b);
		unpaid = (Building[])list.ToBuiltin(typeof(Building));
	}
	
	// the numbers on the flags: the order in which the queued jobs will be taken
	public virtual void UpdateMarks () {
		int n = 0;
		// Destroyed buildings get no number, so the numbers have no gaps.
		foreach (Building b in buildingStack) if (b){
			n++;
			if (b.transform.FindChild("icon_check"))b.CheckMark().SetNum(n);
		}
	}
	
	public virtual Building buildingStackGet_aerin () {
		foreach (Building b in buildingStack) if (b && BuildingsController.instance.ForAerin(b))return b;
		return null;
	}
	
	public virtual Building buildingStackGet_mirtessa () {
		foreach (Building b in buildingStack) if (b && BuildingsController.instance.ForMirtessa(b))return b;
		return null;
	}
	
	public virtual Building buildingStackGet_gryphon () {
		foreach (Building b in buildingStack) if (b && BuildingsController.instance.ForGryphon(b))return b;
		return null;
	}
	
	public virtual Building buildingStackGet_worker () {
		foreach (Building b in buildingStack) if (WorkerJob(b))return b;
		return null;
	}
	
	private bool WorkerJob (Building b) {
		BuildingsController bc = BuildingsController.instance;
		// A job a hero can do never goes to a worker, even when ForWorker accepts it.
		return b && bc.ForWorker(b) && !bc.ForAerin(b) && !bc.ForMirtessa(b) && !bc.ForGryphon(b);
	}
	
	// the first queued worker job that can be done now goes to this worker: one that has just finished (Worker.WaitASec)
	// or one at home (UpdateUnits); like the heroes' queue (Building.MirtessaFinished) through the building's click
	public virtual bool TakeNextJob (Worker worker) {
		// Until the end of this call, GetFreeWorker answers with this worker.
		handover = worker;
		Building next = null;
		// A job with no way for workers is skipped rather than waited on, and a later one is
		// taken.
		foreach (Building b in buildingStack) if (WorkerJob(b) && CanRun(b, typeof(Worker))){ next = b; break; }
		if (!next){ handover = null; return false; }
		bool taken = next.TryReach() == Building.ReachableType.reachable;
		if (taken){
			// not paid yet: out of the queue, the click pays the price of what it does now (or is refused, as any click)
			if (System.Array.IndexOf(unpaid, next) != -1)Unqueue(next);
			Take(next);
		}
		handover = null;
		// This is true only when this worker is the one sent there.
		return taken && worker.targetPosition == next.ConnectedPoint;
	}
	
	// a queued job taken: its click sends the unit, and it leaves the queue
	public virtual void Take (Building next) {
		next.MouseClick(null);
		buildingStackDel(next);
	}
	
	// a way there exists for that kind of unit
	public virtual bool CanRun (Building b, System.Type type) {
		if (type == typeof(Gryphon)){
			Building place = BuildingsController.instance.GetGryphonPlace();
			// No way is looked up for the gryphon; it needs only a place above level 0.
			return MyGryphon && place && place.Level > 0;
		}
		WayPoint start = null;
		if (type == typeof(Aerin) && MyAerin)start = MyAerin.currentPosition;
		else if (type == typeof(Mirtessa) && MyMirtessa)start = MyMirtessa.currentPosition;
		else if (type == typeof(Worker)){
			Worker w = GetFreeWorker();
			MainBuilding mb = BuildingsController.instance.GetMainBuilding();
			if (w)start = w.currentPosition;
			else if (mb)start = mb.ConnectedPoint;
		}
		if (!start || !b.ConnectedPoint)return false;
		// A path of more than one point means a way exists; already standing there counts too.
		return start == b.ConnectedPoint || WayPointsController.instance.GetShortestPath(start, b.ConnectedPoint).Length > 1;
	}
	
	// ================ VICTORY
	
	public virtual bool AnimHappy {
		get { return _animHappy; }
		set {
			if (_animHappy == value)return;
			_animHappy = value;
			if (_animHappy)StartCoroutine(Happy());
		}
	}
	
	// everybody rejoices, then the winner window (Tasks.PreCheckWin starts it when all the tasks are done)
	public virtual IEnumerator Happy () {
		int run = happyRun;
		if (MyAerin)MyAerin.CurrentState = Aerin.UnitState.Happy;
		if (MyMirtessa)MyMirtessa.CurrentState = Mirtessa.UnitState.Happy;
		if (MyGryphon)MyGryphon.CurrentState = Gryphon.UnitState.Idle;
		// Workers at home keep waiting.
		foreach (Worker w in Workers) if (w.CurrentState != Worker.UnitState.Wait)w.CurrentState = Worker.UnitState.Happy;
		yield return new WaitForSeconds(3);
		// The winner window waits until dialogues, cutscenes and the listed windows are done.
		while (Dialogue.instance.IsShown() || Cutscenes.instance.IsPlaying || CinemaController.instance.IsPlaying || windowCreature.instance.windowState != WindowState.closed
			|| windowItem.instance.windowState != WindowState.closed || windowItem2.instance.windowState != WindowState.closed || windowItemMulty.instance.windowState != WindowState.closed) yield return null;
		// If the level was reset meanwhile (DeleteAllWorkers), there is no win.
		if (run != happyRun)yield break;
		GameController.instance.Win();
	}
}
