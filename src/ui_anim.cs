/*
 * Plays the game's UI feedback animations from a single scene-wide instance, mostly as coroutines.
 * These include a full-screen additive overlay that highlights a building, a pulsing pause label,
 * a sliding achievement banner, floating resource and gold popups above buildings, message markers
 * and a camera shake. Awake sets the instance, the root child and the popup stack list that the
 * later methods read. The pause coroutine started in Start also polls the screen size and rebuilds
 * the overlay when it changes. Concurrent resource popups over one building share stackposition so
 * that each new one appears higher than the last.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class UIAnim : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so the last instance to wake is the one other code reaches.
	/// </summary>
	[NonSerialized] public static UIAnim instance;
	public GameObject prefabResourceInc;
	public GameObject prefabGoldInc;
	public GameObject prefabGryphonAttackAdd;
	public GameObject prefabMessage;
	private int resIncAnimCount = 0;
	/// <summary>
	/// Holds one entry per live resource popup, namely the building it floats over; repeats are
	/// expected, since Count uses them as the stack depth.
	/// </summary>
	private UnityScript.Lang.Array stackposition;
	/// <summary>
	/// First child of this object; the achievement banner is looked up beneath it.
	/// </summary>
	private Transform root;

	/// <summary>
	/// Overlay quad owned here; it is invisible while its colour alpha is 0.
	/// </summary>
	private GameObject obBuildingsHL;
	
	public virtual void Awake()
	{
		instance = this;
		root = transform.GetChild(0);
		stackposition = new UnityScript.Lang.Array();
	}

	public virtual void Start()
	{
		InitBuildingsHL();
		StartCoroutine(PausePulseAnim());
	}

	public virtual void InitBuildingsHL()
	{
		GameObject buildingsHLContainerObj = new GameObject("!buildingsHL!");
		
		buildingsHLContainerObj.transform.parent = LevelController.instance.transform;
		buildingsHLContainerObj.transform.localPosition = new Vector3(0, 0, -70);
		
		// The mesh is built in screen pixels and scaled into a fixed 1366x768 space: at 683x384
		// the scale is 2,2, so the quad still spans 1366x768 units.
		float scalerW = 1366f / Screen.width;
		float scalerH = 768f / Screen.height;
		
		buildingsHLContainerObj.transform.localScale = new Vector3(scalerW, scalerH, 1);
		
		buildingsHLContainerObj.AddComponent<MeshFilter>();
		buildingsHLContainerObj.AddComponent<MeshRenderer>();
		axiTools.CreateMesh(buildingsHLContainerObj, Screen.width, Screen.height, 0, 0);

		Material buildingsHLMatObj = new Material(Shader.Find("tk2d/AdditiveVertexColor"));
		buildingsHLMatObj.mainTexture = ui_helper.instance.rtHL;
		buildingsHLContainerObj.renderer.material = buildingsHLMatObj;

		obBuildingsHL = buildingsHLContainerObj;
		
		axiTools.SetColor(obBuildingsHL, new Color(1, 1, 1, 0));
	}

	public virtual void ShowBuildingsHL(Building b)
	{
		// Moves the building's whole hierarchy onto the buildingsHL layer, shows the overlay at
		// alpha 0.25 and sets the overlay's z to one below the building's.
		axiTools.SetLayerRecursively(b.gameObject, LayerMask.NameToLayer("buildingsHL"));
		axiTools.SetColor(obBuildingsHL, new Color(1, 1, 1, 0.25f));
		float z = b.transform.position.z - 1;
		Vector3 p = obBuildingsHL.transform.position;
		p.z = z;
		obBuildingsHL.transform.position = p;
	}

	public virtual void HideBuildingsHL(Building b)
	{
		// Restores the Default layer whatever layer the building had before.
		axiTools.SetLayerRecursively(b.gameObject, LayerMask.NameToLayer("Default"));
		axiTools.SetColor(obBuildingsHL, new Color(1, 1, 1, 0));
	}

	public virtual IEnumerator PausePulseAnim()
	{
		// Uses realtimeSinceStartup so the label keeps animating while game time is stopped; the
		// scale swings between 0.98 and 1.02, and the alpha swings between 0.4 and 1 only while
		// the pause screen is open.
		Transform t = transform.FindChild("root/pause/text");
		tk2dTextMesh txt = (tk2dTextMesh)t.GetComponent(typeof(tk2dTextMesh));
		int scrW = Screen.width, scrH = Screen.height;

		while (true)
		{
			float scale = 1 + Mathf.Sin(Time.realtimeSinceStartup * 1.5f) * 0.02f;
			t.localScale = new Vector3(scale, scale, 1);

			if (iUI.instance.pauseStatus == iUI.PauseStatus.opened)
			{
				float alpha = 0.7f + Mathf.Sin(Time.realtimeSinceStartup * 2) * 0.3f;
				Color c = txt.color;
				c.a = alpha;
				txt.color = c;
			}
			
			// The screen size is compared every frame, so a resize rebuilds the overlay at the new
			// resolution.
			if (scrW != Screen.width || scrH != Screen.height)
			{
				scrW = Screen.width;
				scrH = Screen.height;
				
				ResolutionChanged();
			}
			
			yield return null;
		}
	}
	
	public virtual void ResolutionChanged()
	{
		// Destroy takes effect at the end of the frame, while the field is pointed at the new
		// overlay immediately.
		Destroy(obBuildingsHL);
		InitBuildingsHL();
		
		windowOptions.instance.ClearReg();
	}

	public virtual IEnumerator AchievementUnlock(string s, int level)
	{
		// The unlock is recorded before the Survey check, so survey mode still records it but
		// shows no banner.
		if (Achievements.instance.AchievementsBlock) yield break;

		Achievements.instance.AddUnlock(s);

		if (GameModes.instance.Survey) yield break;

		bgMusic.inst.play("achievement");
		
		Transform t = root.FindChild("achievement/info");
		
		string txtAchievement = LanguageManager_js.GetText("Achievements." + s);

		Component[] allTMs = t.FindChild("achievement_name").GetComponentsInChildren(typeof(tk2dTextMesh), true);
		foreach (Component comp in allTMs)
		{
			tk2dTextMesh tm1 = (tk2dTextMesh)comp;
			// For Japanese, the font is swapped before the text is set and committed.
			if (iUI.instance.Language == Language_js.Japanese)
			{
				tm1.font = iUI.instance.jpfont;
			}
			tm1.text = txtAchievement;
			tm1.Commit();
		}

		tk2dSprite spr = (tk2dSprite)root.FindChild("achievement/info/window/img").GetComponent(typeof(tk2dSprite));
		spr.SetSprite("el3_ach_" + s);

		// Slides in over about half a second (tmr gains twice Time2.deltaTime), with x eased from
		// 50 to -440, holds for about a second, then reverses out; SmoothStep clamps tmr, so
		// overshooting past 1 or 0 is harmless.
		float tmr = 0;
		while (tmr < 1)
		{
			tmr += Time2.deltaTime * 2;
			float x = Mathf.SmoothStep(50, -440, tmr);
			Vector3 p = t.localPosition;
			p.x = x;
			t.localPosition = p;
			yield return null;
		}

		tmr = 0;
		while (tmr < 1)
		{
			tmr += Time2.deltaTime;
			yield return null;
		}

		tmr = 1;
		while (tmr > 0)
		{
			tmr -= Time2.deltaTime * 2;
			float x = Mathf.SmoothStep(50, -440, tmr);
			Vector3 p = t.localPosition;
			p.x = x;
			t.localPosition = p;
			yield return null;
		}
	}

	/// <summary>
	/// Convenience entry that always spawns dropped pickups as well.
	/// </summary>
	public virtual void ResourceFly(bool inc, int resType, int amount, Building building)
	{
		StartCoroutine(ResourceFly(inc, resType, amount, building, true));
	}
	public virtual IEnumerator ResourceFly(bool inc, int resType, int amount, Building building, bool drop)
	{
		// A destroyed or missing building ends the coroutine before anything spawns.
		if (!building) yield break;

		tk2dBaseSprite img = null;

		if (drop)
		{
			// Spawns one pickup per unit of amount, so zero or a negative amount spawns none; each
			// is projected from the main camera into the UI camera and given local z equal to its
			// index.
			for (int i = 0; i < amount; i++)
			{
				Transform rd = (Instantiate(iUI.instance.ResDropped_Prefab) as GameObject).transform;
				Vector3 pos = building.SelectPos.center;
				pos = Camera.mainCamera.WorldToScreenPoint(pos);
				pos = iUI.instance.camUI.ScreenToWorldPoint(pos);
				rd.position = pos;
				Vector3 lp = rd.localPosition;
				lp.z = i;
				rd.localPosition = lp;
				((ResDropped)rd.GetComponent(typeof(ResDropped))).SetResource(resType);
			}
			
			bgMusic.inst.play("drop_resource");
		}

		GameObject ui = (GameObject)Instantiate(prefabResourceInc);
		ui.transform.parent = building.transform;
		// Count runs before this popup is added: the first popup sits at InfoPos, and with two
		// already live the next sits 100 units higher.
		ui.transform.position = building.InfoPos + new Vector3(0, Count(building) * 50, 0);
		
		ui.transform.localPosition = new Vector3(ui.transform.localPosition.x, ui.transform.localPosition.y, -200);
		
		stackposition.Add(building);

		tk2dTextMesh txt = (tk2dTextMesh)ui.transform.FindChild("num").GetComponent(typeof(tk2dTextMesh));
		txt.text = (!inc ? "-" : "+") + amount.ToString();
		txt.color = (!inc ? new Color(1, 0, 0, 1) : new Color(1, 1, 0, 1));
		txt.color2 = new Color(1, 0.5f, 0, 1);
		txt.Commit();

		// The first child of the number label gets the same text but keeps its own colours.
		txt = (tk2dTextMesh)txt.transform.GetChild(0).GetComponent(typeof(tk2dTextMesh));
		txt.text = (!inc ? "-" : "+") + amount.ToString();
		txt.Commit();

		img = (tk2dSprite)ui.transform.FindChild("img").GetComponent(typeof(tk2dSprite));
		// A resType outside 0 to 3 keeps the prefab's sprite.
		if (resType == 0) img.SetSprite("ui__winner_tree");
		else if (resType == 1) img.SetSprite("ui__winner_food");
		else if (resType == 2) img.SetSprite("ui__winner_crystals");
		else if (resType == 3) img.SetSprite("ui__winner_water");

		float tmr = 0;
		// Rises 20 local units per second for two seconds of scaled time, stopping early if the
		// popup is destroyed elsewhere, for example along with its parent building.
		while (tmr < 2 && ui)
		{
			tmr += Time.deltaTime;
			float py = ui.transform.localPosition.y + Time.deltaTime * 20;
			Vector3 p = ui.transform.localPosition;
			p.y = py;
			ui.transform.localPosition = p;
			yield return null;
		}

		if (ui) GameObject.Destroy(ui.gameObject);

		resIncAnimCount--;
		// Frees this popup's stack slot, so later popups over the building start lower.
		stackposition.Remove(building);
	}

	public virtual IEnumerator GoldFly(int amount, Building building)
	{
		if (!building) yield break;

		GameObject ui = (GameObject)Instantiate(prefabGoldInc);
		ui.transform.parent = building.transform;
		// Gold popups always sit 50 units up and are not counted in stackposition.
		ui.transform.position = building.InfoPos + new Vector3(0, 50, 0);
		
		ui.transform.localPosition = new Vector3(ui.transform.localPosition.x, ui.transform.localPosition.y, -200);

		tk2dTextMesh txt = (tk2dTextMesh)ui.transform.FindChild("num").GetComponent(typeof(tk2dTextMesh));
		txt.text = "+" + amount.ToString();
		txt.color = new Color(1, 1, 0, 1);
		txt.color2 = new Color(1, 0.5f, 0, 1);
		txt.Commit();

		txt = (tk2dTextMesh)txt.transform.GetChild(0).GetComponent(typeof(tk2dTextMesh));
		txt.text = "+" + amount.ToString();
		txt.Commit();

		float tmr = 0;
		while (tmr < 2 && ui)
		{
			tmr += Time.deltaTime;
			float py = ui.transform.localPosition.y + Time.deltaTime * 20;
			Vector3 p = ui.transform.localPosition;
			p.y = py;
			ui.transform.localPosition = p;
			yield return null;
		}

		if (ui) GameObject.Destroy(ui.gameObject);
	}

	public virtual int Count(Building b)
	{
		int r = 0;
		foreach (Building c in stackposition)
		{
			if (c == b) r++;
		}
		return r;
	}
	
	public virtual void MessageAdd(Building building)
	{
		if (!building) return;
		
		// Named "!Message" so that MessageDel can find it; FindChild returns one match, so each
		// added message needs its own delete.
		GameObject ui = (GameObject)Instantiate(prefabMessage);
		ui.transform.parent = building.transform;

		Vector3 p = building.InfoPos;
		Vector3 p1 = Camera.main.WorldToScreenPoint(p);
		ui.transform.position = Camera.main.ScreenToWorldPoint(p1);
		
		// World z is forced to -150 after the camera round trip.
		ui.transform.position = new Vector3(ui.transform.position.x, ui.transform.position.y, -150);
		
		ui.name = "!Message";
	}
	
	public virtual void MessageDel(Building building)
	{
		if (!building) return;

		Transform tr = building.transform.FindChild("!Message");
		if (tr) GameObject.Destroy(tr.gameObject);
	}
	
	public virtual IEnumerator L08FX()
	{
		(LevelController.instance.transform.FindChild("Map/level8/Duke_magic_effect_parent")).active = true;

		yield return new WaitForSeconds(1.75f);

		Transform t = Camera.mainCamera.transform;
		Vector2 from = new Vector2(0, 0), to = new Vector2(0, 0);
		float max = 0;
		float cnt = 0;
		float tmr = 0;
		float speed = 2f;
		// With speed 2, cnt grows at one per second of Time2 time, so the shake lasts about 3.14
		// seconds while its amplitude falls linearly from 20 to 0.
		while (cnt < 3.14f)
		{
			cnt += Time2.deltaTime * 2f / speed;
			max = 20 - cnt / 3.14f * 20;
			if (tmr < 1)
			{
				tmr += Time2.deltaTime * 30;
			}
			else
			{
				// About 30 times a second a new random target is chosen; from stays at the origin,
				// so each step eases out from zero toward that target.
				tmr -= 1;
				to = new Vector2(UnityEngine.Random.Range(-max, max), UnityEngine.Random.Range(-max, max));
			}
				
			t.localPosition = Vector2.Lerp(from, to, tmr);
			// Assigning a Vector2 zeroes z, so z is put back to -900 here and again when the shake
			// ends.
			t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, -900);
			yield return null;
		}
		t.localPosition = new Vector3(0, 0, -900);
	}
}
