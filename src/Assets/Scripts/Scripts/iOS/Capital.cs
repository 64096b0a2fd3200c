/*
 * Runs the capital screen, where the player spends gold leafs on 20 buildings shown four at a time
 * on five tabbed pages. Awake wires every clickable under the elements container to either the
 * page handlers or the building handlers. Hovering a building fills the cost tooltip and starts a
 * pulsing preview, and clicking it pays for the building and marks it built. PrepareCity then
 * redraws locks and building visibility from the builded and pageLocked arrays, which UnlockPage
 * and Reset also change. The screen is entered through OpenFromMenu or GameplayOpen and left
 * through MenuOpen and Close.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class Capital : MonoBehaviour {
	
	/// <summary>
	/// Singleton handle, assigned in Awake; the last Capital to wake wins.
	/// </summary>
	[System.NonSerialized]
	static public Capital instance;
	
	private Transform back, btnMenu, elements, arrow, cost;
	private bool sliding = false;
	private int selectedPage;
	/// <summary>
	/// Building prices in gold leafs, indexed by building number minus one, so img7 costs
	/// Elements[6] = 400.
	/// </summary>
	private int[] Elements = new int[] {700, 400, 610, 490,			// 4 - ползунок
										66, 75, 59, 400,			// 8 - мост
										172, 143, 185, 200,			// 12 - грифон
										250, 163, 202, 210,			// 16 - троль
										340, 205, 230, 400			// 20 - дракон
										};
		
	public bool wasOpened = false;
	public string CapitalName = string.Empty;
	/// <summary>
	/// One flag per building, indexed by building number minus one; PrepareCity and ElClick read
	/// it.
	/// </summary>
	public bool[] builded = new bool[20];
	/// <summary>
	/// One flag per page tab, indexed by page number minus one; only the first and last pages start
	/// open.
	/// </summary>
	public bool[] pageLocked = new bool[] { false, true, true, true, false };		// vv -- страницы зданий -- vv
	/// <summary>
	/// Building scene objects, indexed like builded; PrepareCity reads all 20 entries, so the array
	/// must hold at least that many.
	/// </summary>
	[DoNotSerialize] public GameObject[] links;
	/// <summary>
	/// Row p lists the zero-based building ids shown on page p+1, so page 1 shows img9, img13,
	/// img14 and img1.
	/// </summary>
	private int[][] pages = new int[][] {           // странички страниц ;)
		new int[] {  8, 12, 13,  0 },
		new int[] {  9, 14, 15,  1 },
		new int[] { 10, 16, 17,  2 },
		new int[] { 11, 18, 19,  3 },
		new int[] {  5,  6,  7,  4 } 
	};
	
	private bool capitalopened = false;
	/// <summary>
	/// Building currently under the pointer; Animate keeps pulsing only while this still points at
	/// its own building.
	/// </summary>
	private Transform animatedBuilding;
	/// <summary>
	/// Localized name of the prerequisite, written by IsNotDepended and read by ElIn to build the
	/// dependency line.
	/// </summary>
	private string dependedOf;
	
	public virtual void Awake() {
		instance = this;
		
		back = transform.FindChild("back");
		btnMenu = transform.FindChild("back/ui/btnMenu");
		
		clickable cl = null;
		elements = transform.FindChild("back/ui/elements");
		cost = transform.FindChild("back/ui/cost");
		
		foreach(clickable xcl in transform.FindChild("back/ui/elements").GetComponentsInChildren(typeof(clickable), true)) {
			cl = xcl;
			
			// Only five-character names starting with "page" (page1 to page5) become tabs; every
			// other clickable is treated as a building icon.
			if (cl.name.Length == 5 && cl.name.Substring(0, 4) == "page") {
				cl.OnIn = PageIn;
				cl.OnOut = PageOut;
				cl.OnClick = PageClick;
			} else {
				cl.OnIn = ElIn;
				cl.OnOut = delegate { ElOut(); };
				cl.OnClick = ElClick;
			}
		}
		
		((clickable)transform.FindChild("back/ui/Cheats/U010").GetComponent(typeof(clickable))).OnClick = CheatLeafs;
		((clickable)transform.FindChild("back/ui/Cheats/U100").GetComponent(typeof(clickable))).OnClick = CheatLeafs;
		((clickable)transform.FindChild("back/ui/Cheats/D010").GetComponent(typeof(clickable))).OnClick = CheatLeafs;
		((clickable)transform.FindChild("back/ui/Cheats/D100").GetComponent(typeof(clickable))).OnClick = CheatLeafs;
	}
	
	/// <summary>
	/// Buttons other than the four named ones add 0.
	/// </summary>
	public virtual void CheatLeafs(GameObject go) {
		int n = 0;
		switch(go.name) {
			case "U010": n = 10; break;
			case "U100": n = 100; break;
			case "D010": n = -10; break;
			case "D100": n = -100; break;
		}
		iUI.instance.IncGoldLeafs(n);
	}
	
	public virtual void SetCapitalName(string s) {
		CapitalName = s;
		
		tk2dTextMesh t = null;
		
		t = (tk2dTextMesh)transform.FindChild("back/ui/CapitalName").GetComponent(typeof(tk2dTextMesh));
		t.text = s;
		
		t = (tk2dTextMesh)t.transform.FindChild("s").GetComponent(typeof(tk2dTextMesh));
		t.text = s;
	}
	
	/// <summary>
	/// Runs for about a sixth of a second: tmr goes from 0.5 to 1, so the scale starts at 1.1 and
	/// eases back to 1, giving a quick pop.
	/// </summary>
	public virtual IEnumerator TextAccent(Transform t) {
		float tmr = 0.5f, scale;
		while(tmr < 1) {
			tmr += Time.deltaTime * 3;	// 1 / tmr - time
			scale = 1 + Mathf.Sin(tmr * Mathf.PI) * 0.1f;
			t.localScale = new Vector3(scale, scale, 1);
			yield return null;
		}
		t.localScale = Vector3.one;
	}
	
	/// <summary>
	/// n is a one-based building number, matching the digits in the img icon names.
	/// </summary>
	public virtual IEnumerator Animate(int n) {
		// n -- номер бдниг
		animatedBuilding = links[n - 1].transform;
		Transform animB = animatedBuilding;
		
		Component[] sprites = animB.GetComponentsInChildren(typeof(SpriteRenderer));
		Component[] sprites2 = animB.GetComponentsInChildren(typeof(tk2dBaseSprite));
		float tmr = 0;
		Color c;
		// Pulses alpha between 0.5 and 1 until the pointer leaves or the building gets built.
		while(animB == animatedBuilding && !builded[n - 1]) {
			// обычная анимация
			foreach(SpriteRenderer sr in sprites) {
				float ss = 0.75f + Mathf.Sin(Time.realtimeSinceStartup * 10) * 0.25f;
				c = sr.color;
				c.a = ss;
				sr.color = c;
			}
			foreach(tk2dBaseSprite sr in sprites2) {
				float ss = 0.75f + Mathf.Sin(Time.realtimeSinceStartup * 10) * 0.25f;
				c = sr.color;
				c.a = ss;
				sr.color = c;
			}
			yield return null;
		}
		
		// удаление анимации
		tmr = 0;
		// The fade only runs once another building or ElOut has replaced animatedBuilding;
		// re-hovering the same building stops it and a new Animate takes over.
		while(tmr < 1 && animatedBuilding != animB) {
			tmr += Time.deltaTime;
			foreach(SpriteRenderer sr in sprites) {
				c = sr.color;
				// Because tmr is raised before the lerp, the final frame uses a t of at least 1
				// and lands exactly on 1 for built or 0 for unbuilt.
				c.a = Mathf.Lerp(sr.color.a, builded[n - 1] ? 1 : 0, tmr);
				sr.color = c;
			}
			foreach(tk2dBaseSprite sr in sprites2) {
				c = sr.color;
				c.a = Mathf.Lerp(sr.color.a, builded[n - 1] ? 1 : 0, tmr);
				sr.color = c;
			}
			
			yield return null;
		}
	}
	
	public virtual void PrepareCity() {
		// проверяем страницы
		for(int i = 1; i <= 5; i ++) {
			Transform t = transform.FindChild("back/ui/elements/page" + i);
			// Lock icons live on the building icons, not on the tabs, so each of the page's four
			// imgs gets the page's lock state.
			for(int j = 0; j < pages[i-1].Length; j ++)
				t.parent.FindChild("img" + (pages[i-1][j] + 1) + "/lock").active = pageLocked[i-1];
		}
		
		// Unbuilt buildings are made fully transparent with animators and particles turned off;
		// built ones are shown fully.
		for(int i = 0; i < 20; i ++) {
			// проверяем строения
			Component[] cmps = links[i].GetComponentsInChildren(typeof(SpriteRenderer));
			foreach(SpriteRenderer sr in cmps) {
				Color c = sr.color;
				c.a = builded[i] == true ? 1 : 0;
				sr.color = c;
			}
			
			cmps = links[i].GetComponentsInChildren(typeof(tk2dBaseSprite));
			foreach(tk2dBaseSprite sr in cmps) {
				Color c = sr.color;
				c.a = builded[i] == true ? 1 : 0;
				sr.color = c;
			}
			
			cmps = links[i].GetComponentsInChildren(typeof(Animator));
			foreach(Animator sr in cmps) sr.enabled = builded[i];

			cmps = links[i].GetComponentsInChildren(typeof(ParticleSystem));
			foreach(ParticleSystem sr in cmps) sr.active = builded[i];
		}
		
		// Troll follows page index 1 and Griffin follows page index 2.
		transform.FindChild("back/map/WalkingUnits/units/Troll").active = !pageLocked[1];
		transform.FindChild("back/map/WalkingUnits/units/Griffin").active = !pageLocked[2];
	}
	
	public virtual void SetLeafs(int i) {
		tk2dTextMesh tm = (tk2dTextMesh)transform.FindChild("back/ui/leafs/text").GetComponent(typeof(tk2dTextMesh));
		tm.text = i.ToString();
		tm.Commit();
	}
	
	/// <summary>
	/// Takes a zero-based id; ids 12, 13 and 0 need id 8 built, 14, 15 and 1 need 9, 16, 17 and 2
	/// need 10, and 18, 19 and 3 need 11. Other ids, including 8 to 11 themselves, have no
	/// prerequisite.
	/// </summary>
	public virtual bool IsNotDepended(int n) {
		switch(n) {
			case 12:
			case 13:
			case 0:
				dependedOf = LanguageManager_js.GetText("Capital.element9");
				return builded[8];
			case 14:
			case 15:
			case 1:
				dependedOf = LanguageManager_js.GetText("Capital.element10");
				return builded[9];
			case 16:
			case 17:
			case 2:
				dependedOf = LanguageManager_js.GetText("Capital.element11");
				return builded[10];
			case 18:
			case 19:
			case 3:
				dependedOf = LanguageManager_js.GetText("Capital.element12");
				return builded[11];
		}
		
		return true;
	}
	
	/// <summary>
	/// Flashes a lock red and swells it to 1.2 and back over about 0.2 seconds.
	/// </summary>
	public virtual IEnumerator AnimLock(Transform t) {
		// меняем цвет
		tk2dBaseSprite spr = (tk2dBaseSprite)t.GetComponent(typeof(tk2dBaseSprite));
		spr.color = Color.red;
		// навешиваем анимацию
		float tmr = 0;
		while(tmr < 1) {
			tmr += Time.deltaTime * 5;	// 1 / tmr - time
			float scale = 1 + Mathf.Sin(tmr * Mathf.PI) * 0.2f;
			t.localScale = new Vector3(scale, scale, 1);
			yield return null;
		}
		
		spr.color = Color.white;
	}
	
	/// <summary>
	/// Returns false when the page is already open. Pages 0 and 4 start open, so once 1, 2 and 3
	/// are all open the Unity check runs.
	/// </summary>
	public virtual bool UnlockPage(int p) {
		if(pageLocked[p]) {
			pageLocked[p] = false;
			if(!pageLocked[1] && !pageLocked[2] && !pageLocked[3]) Achievements.instance.CheckUnity();
			return true;
		}
		
		return false;
	}
	
	public virtual void PageIn(GameObject ob) {
		Transform t = transform.FindChild("back/ui/elements/info");
		tk2dTextMesh tm = (tk2dTextMesh)t.GetChild(0).GetComponent(typeof(tk2dTextMesh));
		tm.text = LanguageManager_js.GetText("Capital." + ob.name);
		tm.Commit();
		t.active = true;
	}
	
	/// <summary>
	/// Works on the lock icon under the tab itself, separate from the building locks set in
	/// PrepareCity.
	/// </summary>
	public virtual void PageClick(GameObject ob) {
		// если страница закрыта
		Transform t = ob.transform.FindChild("lock");
		if(t.active) {
			// не нажимаем - анимируем замочек
			StartCoroutine(AnimLock(t));
		} else {
			// объединяем кнопку и хайлайтер
			selectedPage = int.Parse(ob.name.Substring(4));
			int prevPage = selectedPage;
			Transform trans = ob.transform.parent;
			Vector3 v;
			float pos = ob.transform.localPosition.x;
			v = trans.FindChild("pageHL").localPosition;	// что б не дергалось
			v.x = pos;
			trans.FindChild("pageHL").localPosition = v;
			
			int size;
			Transform bld;
			Vector2 v2;
			
			// The selected tab is drawn taller (78 against 70) with its image raised to 34.
			for(int i = 1; i <= 5; i++) {
				bld = trans.FindChild("page" + i);
				size = i == prevPage ? 78 : 70;
				v2 = ((tk2dSlicedSprite)bld.GetComponent(typeof(tk2dSlicedSprite))).dimensions;
				v2.y = size;
				((tk2dSlicedSprite)bld.GetComponent(typeof(tk2dSlicedSprite))).dimensions = v2;
				
				int pos3 = i == prevPage ? 34 : 30;
				v = bld.FindChild("img").localPosition;
				v.y = pos3;
				bld.FindChild("img").localPosition = v;
			}
			
			int n = 0;
			// First parks all 20 icons on the hidden row at y = -160.
			for(int i = 1; i <= 20; i++) {
				bld = trans.FindChild("img" + i);
				v = bld.localPosition;
				v.x = -168 + (i - 1) * 112;
				bld.localPosition = v;
				
				v = bld.localPosition;
				v.y = -160;
				bld.localPosition = v;
			}
			
			// Then lifts the page's four icons to y = 0 at x = -168, -56, 56 and 168.
			for(int i = 0; i < 4; i ++) {
				bld = trans.FindChild("img" + (pages[prevPage - 1][i] + 1));
				
				n ++;
				v = bld.localPosition;
				v.x = -168 + (n - 1) * 112;
				bld.localPosition = v;
				
				v = bld.localPosition;
				v.y = 0;
				bld.localPosition = v;
			}
		}
	}
	
	public virtual void PageOut(GameObject ob) {
		Transform t = transform.FindChild("back/ui/elements/info");
		t.active = false;
	}
	
	public virtual void ElIn(GameObject ob) {
		float pos = ob.transform.position.x;
		// Icon parents are named "img" plus the building number, so "img12" gives building 12 and
		// id 11.
		int building = int.Parse(ob.transform.parent.name.Substring(3));
		int id = building - 1;
		
		// Если здание уже построено, то нету смысла парить
		if(builded[id]) return;
		cost.active = true;
		
		// Устанавливаем позицию (в той же струке что и иконка)
		Vector3 v = cost.position;
		v.x = pos;
		cost.position = v;
		
		// Меняем слепок в соответствии с тем, закрыто или нет
		tk2dTextMesh name = (tk2dTextMesh)cost.FindChild("name").GetComponent(typeof(tk2dTextMesh));
		tk2dTextMesh tm = (tk2dTextMesh)cost.FindChild("cost").GetComponent(typeof(tk2dTextMesh));
		tk2dTextMesh tm_dep = (tk2dTextMesh)cost.FindChild("dep").GetComponent(typeof(tk2dTextMesh));
		
		Transform l = ob.transform.parent.FindChild("lock");
		
		tm.active = !l.active;	// видно только для открытых
		
		// With the price hidden on locked icons, the name line drops from -9 to -25 to take its
		// place.
		int ypos = !l.active ? -9 : -25;
		v = name.transform.localPosition;
		v.y = ypos;
		name.transform.localPosition = v;
		
		if(l.active) {
			tm.active = false;
			tm_dep.active = false;
			
			name.text = LanguageManager_js.GetText("Capital.friend" + selectedPage);
			name.color = Color.white;
			name.Commit();
			
			// Converts the text's world width into tooltip units using the inverse of the scale
			// applied in Update, plus 35 of padding; with extents.x of 50 at a 1536-pixel screen
			// this gives 100 × 0.5 + 35 = 85.
			float lenA = name.renderer.bounds.extents.x * 2 * (768 / (float)Screen.height) + 35;
			
			v = ((tk2dSlicedSprite)cost.GetComponent(typeof(tk2dSlicedSprite))).dimensions;
			v.x = lenA;
			((tk2dSlicedSprite)cost.GetComponent(typeof(tk2dSlicedSprite))).dimensions = v;
			
			int size = 78;
			v = ((tk2dSlicedSprite)cost.GetComponent(typeof(tk2dSlicedSprite))).dimensions;
			v.y = size;
			((tk2dSlicedSprite)cost.GetComponent(typeof(tk2dSlicedSprite))).dimensions = v;
			return;
		}
		
		tm.text = Elements[building - 1].ToString();
		// The price turns red when the player can't afford it.
		tm.color = Elements[building - 1] <= iUI.instance.GoldLeafs ? Color.white : Color.red;
		tm.Commit();
		
		bool isndep = IsNotDepended(building - 1);
		
		name.text = LanguageManager_js.GetText("Capital.element" + building);
		name.color = Color.white;
		name.Commit();
		
		float len = name.renderer.bounds.extents.x * 2 * (768 / (float)Screen.height) + 35;
		
		int len2 = 0;
		tm_dep.active = !isndep;
		if(tm_dep.active) {
			tm_dep.text = LanguageManager_js.GetText("Capital.DepOf") + dependedOf;
			tm_dep.Commit();
			
			len2 = (int)(tm_dep.renderer.bounds.extents.x * 2 * (768 / (float)Screen.height) + 35);
		}
		// The tooltip is as wide as the longer of the name and the dependency line.
		float lenMax = Mathf.Max(len, len2);
		
		v = ((tk2dSlicedSprite)cost.GetComponent(typeof(tk2dSlicedSprite))).dimensions;
		v.x = lenMax;
		((tk2dSlicedSprite)cost.GetComponent(typeof(tk2dSlicedSprite))).dimensions = v;
		
		// The extra dependency line raises the height from 78 to 100.
		int size2 = !isndep ? 100 : 78;
		v = ((tk2dSlicedSprite)cost.GetComponent(typeof(tk2dSlicedSprite))).dimensions;
		v.y = size2;
		((tk2dSlicedSprite)cost.GetComponent(typeof(tk2dSlicedSprite))).dimensions = v;
		
		StartCoroutine(Animate(building));
	}
	
	public virtual void ElClick(GameObject ob) {
		// Checks are ordered: already built does nothing, then the lock, price and prerequisite
		// each get their own shake, and only when all pass is the price paid.
		int idOfBuilding = int.Parse(ob.transform.parent.name.Substring(3)) - 1;
		
		// Построено?
		if(builded[idOfBuilding]) return;
		
		Transform t = ob.transform.parent.FindChild("lock");
		
		if(t.active) {
			// Закрыто, не парим
			StartCoroutine(AnimLock(t));
		} else if(Elements[idOfBuilding] > iUI.instance.GoldLeafs) {
			StartCoroutine(TextAccent(cost.FindChild("cost")));
		} else if(!IsNotDepended(idOfBuilding)) {
			StartCoroutine(TextAccent(cost.FindChild("dep")));
		} else {
			iUI.instance.DecGoldLeafs(Elements[idOfBuilding]);
			builded[idOfBuilding] = true;
			// Redrawing here is what makes the new building visible and starts its animators.
			PrepareCity();
			Achievements.instance.CheckCity();
		}
	}
	
	public virtual void ElOut() {
		cost.active = false;
		animatedBuilding = null;
	}
	
	public virtual void Start() {
		foreach(Component t1 in GetComponentsInChildren(typeof(tk2dTextMesh), true)) {
			// Japanese swaps the font on every text mesh, including inactive ones.
			if(iUI.instance.Language == Language_js.Japanese) ((tk2dTextMesh)t1).font = iUI.instance.jpfont;
			// Only texts whose placeholder starts with "UI." are treated as localization keys.
			if(((tk2dTextMesh)t1).text.IndexOf("UI.") == 0) {
				((tk2dTextMesh)t1).text = LanguageManager_js.GetText(((tk2dTextMesh)t1).text);
				((tk2dTextMesh)t1).Commit();
			}
		}
		
		Reset();
	}
	
	/// <summary>
	/// Shows page 1 first, then clears progress and sets the gold leafs to zero.
	/// </summary>
	public virtual void Reset() {
		wasOpened = false;
		CapitalName = string.Empty;
		
		PageClick(transform.FindChild("back/ui/elements/page1").gameObject);
		
		builded = new bool[20];
		pageLocked = new bool[] { false, true, true, true, false };
		
		iUI.instance.GoldLeafs = 0;
		iUI.instance.IncGoldLeafs(0);
	}

	public virtual void Update() {
		if(!capitalopened) return;

		// Scales the screen by Screen.height / 768, so a 1536-pixel-tall display doubles it.
		float sc = 1 / (768f / Screen.height);
		back.localScale = new Vector3(sc, sc, 1);
	}
	
	/// <summary>
	/// Rebinds the menu button each time the screen opens; the intro window is shown only on the
	/// first open since the last Reset.
	/// </summary>
	public virtual void OpenFromMenu() {
		capitalopened = true;
		
		((clickable)btnMenu.GetComponent(typeof(clickable))).OnClick = delegate { MenuOpen(); };
		
		transform.GetChild(0).active = true;
		PrepareCity();
		bgMusic.inst.play("el2_capital_theme", true);
		
		AnimEffects();
		
		if(!wasOpened) {
			if(Tutorial.instance.show) {
				Tutorial.instance.ShowCapital();
			} else {
				windowNewPlayer.instance.ShowCapital();
			}
		}
		
		SetCapitalName(CapitalName);
		wasOpened = true;
	}
	
	/// <summary>
	/// Does nothing while the tutorial is showing; otherwise it fades out before switching to the
	/// menu.
	/// </summary>
	public virtual void MenuOpen() {
		if(Tutorial.instance.IsShown()) return;
		
		StartCoroutine(fade.instance.In(_MenuOpen));
	}
	
	/// <summary>
	/// Tears down the running level and its UI before showing the capital.
	/// </summary>
	public virtual void GameplayOpen() {
		capitalopened = true;
		
		Loader.instance.Unload();
		LevelController.instance.Close();
		
		iUI.instance.Disable();
		iUI.instance.UnPause2();
		
		OpenFromMenu();
	}
	
	public virtual void _MenuOpen() {
		Close();
		MenuController.instance.Open();
	}
	
	/// <summary>
	/// Saves the user settings every time the screen is closed.
	/// </summary>
	public virtual void Close() {
		capitalopened = false;
		
		UserSettings.instance.Save();
		
		transform.GetChild(0).active = false;
		
		bgMusic.inst.stop("el2_capital_theme");
	}
	
	public virtual void AnimEffects() {
		
	}
}
