using UnityEngine;

// The goals of the level. The game reports what happens with CheckEvent: "<Type>:LEVEL:<n>[:ALL]",
// "<Type>:DELETE[:ALL]", "<Type>:REACHED:<wp>", "PICKUP:<id>", "RTree|RFood|RCrystall|RWater:COLLECT:<amount>".
// A task is done when "<building>:<condition>" is such an event (COLLECT:<n>: at least n); all done -> the victory.
[System.Serializable]
public class Tasks : MonoBehaviour {
	
	[System.NonSerialized]
	public static Tasks instance;
	
	private Task[] tasks = new Task[0];
	
	public virtual void Awake () {
		instance = this;
	}
	
	public virtual void Add (string building, string condition, string text) {
		Task task = new Task(building, condition, text);
		UnityScript.Lang.Array list = (UnityScript.Lang.Array)(System.Array)tasks;
		list.Add(task);
		tasks = (Task[])list.ToBuiltin(typeof(Task));
		AddIcons(task);
		UpdatePanel();
	}
	
	public virtual void Del (Task task) {
		UnityScript.Lang.Array list = (UnityScript.Lang.Array)(System.Array)tasks;
		list.Remove(task);
		tasks = (Task[])list.ToBuiltin(typeof(Task));
		UpdatePanel();
	}
	
	public virtual void Clear () {
		tasks = new Task[0];
		UpdatePanel();
	}
	
	public virtual Task GetTask (int i) {
		return tasks[i];
	}
	
	public virtual int GetTasksCount () {
		return tasks.Length;
	}
	
	// true when the event completes a task (the building then takes its task mark off)
	public virtual bool CheckEvent (string e) {
		// while a level loads its buildings and resources are set up, nothing is achieved
		if (!iUI.instance.LevelLoaded)return false;
		bool completed = false;
		foreach (Task t in tasks){
			if (t.done || !Matches(t, e))continue;
			t.done = true;
			completed = true;
		}
		if (!completed)return false;
		bgMusic.inst.play("taskfinished");
		UpdatePanel();
		PreCheckWin(null);
		return true;
	}
	
	public virtual bool Matches (Task t, string e) {
		if (e == t.building + ":" + t.condition)return true;
		string collect = t.building + ":COLLECT:";
		int need, have;
		return t.condition.StartsWith("COLLECT:") && e.StartsWith(collect)
			&& int.TryParse(t.condition.Substring(8), out need) && int.TryParse(e.Substring(collect.Length), out have) && have >= need;
	}
	
	// all done: the units rejoice, then the win (UnitsController.Happy). Called again when a dialogue, a cutscene
	// or a cinemation that held it back ends (Dialogue.AnimClose, Cutscenes.IsPlaying, CinemaController).
	public virtual void PreCheckWin (object o) {
		if (!iUI.instance.LevelLoaded || tasks.Length == 0 || UnitsController.instance.AnimHappy)return;
		foreach (Task t in tasks) if (!t.done)return;
		if (Dialogue.instance.IsShown() || Cutscenes.instance.IsPlaying || CinemaController.instance.IsPlaying)return;
		CinemaController.instance.Show("stop");	// the level's closing cinemation, if it has one (Tutorial.CinemaEvent "<level>:cutscene_end:stop"): the win when it ends
		if (CinemaController.instance.IsPlaying)return;
		UnitsController.instance.AnimHappy = true;
	}
	
	// the task mark (iUI.icon_task) over each building a one-building task is about
	public virtual void AddIcons (Task task) {
		string[] c = task.condition.Split(':');
		int level = 0;
		if (!(c.Length == 2 && c[0] == "LEVEL" && int.TryParse(c[1], out level)) && task.condition != "DELETE")return;
		foreach (Building b in BuildingsController.instance.Buildings){
			if (b.GetType().ToString() != task.building || (c[0] == "LEVEL" && b.Level >= level))continue;
			Transform icons = b.transform.FindChild("icons");
			if (icons.FindChild("icon_task"))continue;
			GameObject ob = (GameObject)Instantiate(iUI.instance.icon_task);
			ob.name = "icon_task";
			ob.transform.parent = icons;
			ob.transform.localPosition = Vector3.zero;
			iUI.instance.IconRearrange(b);
		}
	}
	
	// the task list on screen (root/tasks/1..4: text, done mark)
	public virtual void UpdatePanel () {
		Transform panel = iUI.instance.transform.FindChild("root/tasks");
		for (int i=0;i<4;i++){
			Transform line = panel.FindChild((i+1).ToString());
			line.active = i < tasks.Length;
			if (i >= tasks.Length)continue;
			tk2dTextMesh txt = (tk2dTextMesh)line.FindChild("text").GetComponent(typeof(tk2dTextMesh));
			txt.text = LanguageManager_js.GetText(tasks[i].text);
			txt.Commit();
			line.FindChild("done").active = tasks[i].done;
		}
	}
}
