/*
 * Runs the briefing window shown before a level. Show locks clicks to this window, fills in the
 * briefing text, one numbered goal row per task and the level number and name in the header, then
 * shows the base window. The footer button calls Ok, which hides the window, plays level music,
 * unlocks clicks and unpauses the UI. BonusIn and BonusOut show and hide a shared info panel for a
 * given bonus object, so Start must have run first to find that panel.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using Object = UnityEngine.Object;
using Array = System.Array;


[Serializable]
public class windowBriffing : ui_window
{
	
	/// <summary>
	/// Set in Awake, so it points at the most recently awakened briefing window.
	/// </summary>
	[NonSerialized]
	public static windowBriffing instance;
	private Transform info;
	
	public override void Awake()
	{
		instance = this;
	}

	public override void Start()
	{
		((clickable)transform.FindChild("window/footer/button").GetComponent(typeof(clickable))).OnClick = _ => Ok();
		// The panel that BonusIn moves and fills, and BonusOut hides.
		info = transform.FindChild("window/content/info");
	}

	public override void Show()
	{
		// Matched by the Unlock in Hide.
		clickManager.instance.Lock(this.transform);
		string text = LanguageManager_js.GetText("Brif." + LevelController.instance.LevelName);
		tk2dTextMesh tk2dTextMesh = (tk2dTextMesh)this.transform.FindChild("window/content/brif_text").GetComponent(typeof(tk2dTextMesh));
		tk2dTextMesh.text = text;
		tk2dTextMesh.Commit();
		string text2 = string.Empty;
		int tasksCount = Tasks.instance.GetTasksCount();
		string text3 = LanguageManager_js.GetText("UI.Briffing.goalprefix");
		string[] array = new string[0];
		int i = default(int);
		// Each goal is the localized prefix with %d replaced by the 1-based index, so a prefix of
		// "%d. " gives "1. " for task 0.
		for (i = 0; i < tasksCount; i++)
		{
			text2 = text2 + text3.Replace("%d", (i + 1).ToString()) + LanguageManager_js.GetText(Tasks.instance.GetTask(i).text) + "\n";
			array = (string[])RuntimeServices.AddArrays(typeof(string), array, new string[1] { text3.Replace("%d", (i + 1).ToString()) + LanguageManager_js.GetText(Tasks.instance.GetTask(i).text) });
		}
		tk2dTextMesh tk2dTextMesh2 = null;
		Transform transform = this.transform.FindChild("window/content/goals_text");
		((Component)transform.FindChild("1")).active = 1 <= tasksCount;
		((Component)transform.FindChild("2")).active = 2 <= tasksCount;
		((Component)transform.FindChild("3")).active = 3 <= tasksCount;
		((Component)transform.FindChild("4")).active = 4 <= tasksCount;
		// Rows stack downward from y = -17, and each next row is lowered by its text's estimated
		// height (extents.y * 2). If the first row is 20 units tall, the second starts at -37.
		int num = -17;
		for (int i2 = 0; i2 < ((Array)array).Length; i2++)
		{
			// Rows are taken by child index, so the children's order must match the task order.
			Transform child = transform.GetChild(i2);
			int num2 = num;
			Vector3 localPosition = child.localPosition;
			float num3 = (localPosition.y = num2);
			Vector3 vector2 = (child.localPosition = localPosition);
			tk2dTextMesh2 = (tk2dTextMesh)((Component)child.GetChild(0)).GetComponent(typeof(tk2dTextMesh));
			tk2dTextMesh2.text = array[i2];
			tk2dTextMesh2.Commit();
			num = (int)((float)num - tk2dTextMesh2.GetEstimatedMeshBoundsForString(array[i2]).extents.y * 2f);
		}
		int num4 = -1;
		try
		{
			string levelName = LevelController.instance.LevelName;
			// The level number comes from the name's last two characters, so a name ending in "07"
			// gives 7. If this throws, the error is printed and num4 stays -1.
			num4 = UnityBuiltins.parseInt(levelName.Substring(levelName.Length - 2, 2));
		}
		catch (Exception o)
		{
			MonoBehaviour.print(o);
		}
		if (num4 != -1)
		{
			tk2dTextMesh2 = (tk2dTextMesh)((Component)this.transform.FindChild("window/header/text")).GetComponent(typeof(tk2dTextMesh));
			tk2dTextMesh2.text = LanguageManager_js.GetText("UI.level") + num4;
			tk2dTextMesh2.Commit();
			tk2dTextMesh2 = (tk2dTextMesh)((Component)this.transform.FindChild("window/header/name")).GetComponent(typeof(tk2dTextMesh));
			tk2dTextMesh2.text = LanguageManager_js.GetText("LevelName." + LevelController.instance.LevelName);
			tk2dTextMesh2.Commit();
		}
		else
		{
			// The header texts are left unchanged here.
			Debug.LogWarning("не форматный левел");
		}
		base.Show();
	}

	public override void Hide()
	{
		bgMusic.inst.play("level_start");
		clickManager.instance.Unlock();
		base.Hide();
		iUI.instance.UnPause();
	}

	public override void Ok()
	{
		Hide();
	}

	public virtual void BonusIn(GameObject ob)
	{
		tk2dTextMesh tk2dTextMesh = (tk2dTextMesh)((Component)info.FindChild("text")).GetComponent(typeof(tk2dTextMesh));
		// The object's name after its first three characters is parsed as a 1-based bonus index,
		// so a suffix of "2" reads Bonuses[1]. That bonus's Type then forms the localization key.
		string text = "bonus_info." + ((object)BonusController.instance.Bonuses[UnityBuiltins.parseInt(((Object)ob).name.Substring(3)) - 1].Type).ToString();
		tk2dTextMesh.text = LanguageManager_js.GetText(text);
		tk2dTextMesh.Commit();
		float x = ob.transform.position.x;
		Vector3 position = info.position;
		// Only x follows the bonus, and the panel keeps its own y and z.
		float z = (position.x = x);
		Vector3 vector2 = (info.position = position);
		((Component)info).active = true;
	}

	public virtual void BonusOut(GameObject ob)
	{
		((Component)info).active = false;
	}
}
