/*
 * Drives the in-level tutorial overlay. Each Show step finds its target buildings in
 * BuildingsController and points arrows at them through SetupClickPosition. It then fills the two
 * text meshes with localized strings, places and opens windowTutorial, and fills holes, which
 * AnimHoles turns into an animated shader mask that lasts until that window closes. Shared state
 * ties the steps together. current names the active step, and Close reads it to chain
 * ShowL39_1→2→3 and ShowL10ce_1→2. BuildingClick, installed as clickManager's AfterClick, closes
 * the window on a click outside this object. Awake publishes instance, and Start needs
 * windowTutorial.instance to exist already.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Tutorial : MonoBehaviour
{
	/// <summary>
	/// Describes one cut-out in the hole mask. The constructor sets s to zero, and AnimHoles reads
	/// only coord and r.
	/// </summary>
	[System.Serializable]
	public struct Hole
	{
		/// <summary>
		/// Sent as the x and y of the material's _CenterN vector; z and w are written as zero.
		/// </summary>
		public Vector2 coord;
		/// <summary>
		/// AnimHoles writes this to _RadiusN after multiplying by four, so 0.07 becomes 0.28.
		/// </summary>
		public float r;
		public float s;
		public Hole(Vector2 _c, float _r) { coord = _c; r = _r; s = 0.0f; }
	}

	/// <summary>
	/// Set in Awake; if several instances awaken, the last one wins.
	/// </summary>
	static public Tutorial instance;

	/// <summary>
	/// The clickable child named "click". Its active flag also keeps ArrowAnim running, and
	/// clearing it makes ArrowAnim hide the arrows.
	/// </summary>
	clickable click;
	/// <summary>
	/// MouseIn forwards to this building only when it is set.
	/// </summary>
	Building click_building;
	/// <summary>
	/// The two text meshes inside windowTutorial's content. Every step assigns both and then calls
	/// Commit so the new text is shown.
	/// </summary>
	tk2dTextMesh text1, text2;

	/// <summary>
	/// Makes ShowL01_3 run only once; Reset clears it.
	/// </summary>
	public bool ShowL01_3_show;

	/// <summary>
	/// Starts empty, so AnimHoles writes no centers until a step replaces the array. Steps assign a
	/// fresh array instead of editing entries.
	/// </summary>
	public Hole[] holes = new Hole[0];

	/// <summary>
	/// The name of the active step, or "" after Reset. Close compares it to pick the next chained
	/// step.
	/// </summary>
	public string current;

	/// <summary>
	/// SetupClickPosition fills these from index 0, one per building, so a call needs at least as
	/// many arrows as buildings. ArrowAnim hides indices 0 to 4, so the array needs at least five
	/// elements.
	/// </summary>
	public Transform[] arrows; //arrows placed on the spot

	/// <summary>
	/// Returns a new array holding first and then second; neither input is changed. The Show steps
	/// use it to grow a list one building at a time, e.g. [] + [a] gives [a], then [a] + [b] gives
	/// [a, b].
	/// </summary>
	static T[] AddArrays<T>(T[] first, T[] second)
	{
		T[] result = new T[first.Length + second.Length];
		System.Array.Copy(first, result, first.Length);
		System.Array.Copy(second, 0, result, first.Length, second.Length);
		return result;
	}

	/// <summary>
	/// Publishes the singleton in Awake so that other components' Start methods can already reach
	/// it.
	/// </summary>
	public virtual void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Caches the click child and the two text meshes under windowTutorial, then calls Reset so the
	/// overlay starts hidden.
	/// </summary>
	public virtual void Start()
	{
		click = (clickable)transform.FindChild("click").GetComponent(typeof(clickable));
		text1 = (tk2dTextMesh)windowTutorial.instance.transform.FindChild("window/content/text1").GetComponent(typeof(tk2dTextMesh));
		text2 = (tk2dTextMesh)windowTutorial.instance.transform.FindChild("window/content/text2").GetComponent(typeof(tk2dTextMesh));
		Reset();
	}

	/// <summary>
	/// Has no storage of its own; it reads and writes iUI.instance.tutShow.
	/// </summary>
	public bool show {
		get {
			return iUI.instance.tutShow;
		}
		set {
			iUI.instance.tutShow = value;
		}
	}

	
	/// <summary>
	/// Also forwards to iUI, here to tutDontshowagain. Close reads it to stop the chain of steps.
	/// </summary>
	public bool dontshowagain {
		get {
			return iUI.instance.tutDontshowagain;
		}
		set {
			iUI.instance.tutDontshowagain = value;
		}
	}

	/// <summary>
	/// True only in the opened state, so a window that is still opening or closing counts as not
	/// shown. BuildingClick relies on this.
	/// </summary>
	public bool IsShown()
	{
		return windowTutorial.instance.windowState == WindowState.opened;
	}

	/// <summary>
	/// Hides windowTutorial's first child and the click object, restores the iUI flags to show and
	/// ask again, and clears the step name and the ShowL01_3 guard.
	/// </summary>
	public virtual void Reset()
	{
		windowTutorial.instance.transform.GetChild(0).active = false;
		transform.FindChild("click").active = false;
		this.show = true;
		this.dontshowagain = false;
		current = "";
		ShowL01_3_show = false;
		windowTutorial.instance.Check();
	}

	/// <summary>
	/// The checks run in order. If dontshowagain is set, only show is cleared and the window is
	/// left as it is. Otherwise the L39 and L10ce steps go straight to their next step, which calls
	/// Show again, so the window is not hidden between them. Any other step hides the window if it
	/// is open.
	/// </summary>
	public virtual void Close()
	{
		// Deactivating click first lets any running ArrowAnim leave its loop and hide the arrows.
		// A chained next step turns it back on through SetupClickPosition.
		click.active = false;
		if (dontshowagain) show = false;
		else
		if (current == "ShowL39_1") ShowL39_2();
		else
		if (current == "ShowL39_2") ShowL39_3();
		else
		if (current == "ShowL10ce_1") ShowL10ce_2();
		else
		if (windowTutorial.instance.windowState == WindowState.opened)
		{
			windowTutorial.instance.Hide();
			click.active = false;
		}
	}

	public virtual void SetupClickPosition(Building b)
	{
		// Wraps one building in an array and uses the array overload.
		SetupClickPosition(new Building[] { b });
	}
	
	/// <summary>
	/// Activates click and sets its local z rotation to 0 while keeping x and y. It then places one
	/// arrow over each building and starts a new ArrowAnim. Each call starts another ArrowAnim, and
	/// all of them run while click stays active.
	/// </summary>
	public virtual void SetupClickPosition(Building[] b)
	{
		click.active = true;
		
		// ArrowAnim overwrites this local position on its next frame.
		click.transform.localPosition = new Vector3(0, 0, -1);
		
		float index = 0;
		Quaternion rotation = click.transform.localRotation;
		Vector3 euler = rotation.eulerAngles;
		euler.z = index;
		rotation.eulerAngles = euler;
		click.transform.localRotation = rotation;
		
		// An empty array places no arrows, but click is still activated and ArrowAnim still
		// starts.
		for (int i = 0; i < b.Length; i++)
		{
			// The building's ColliderCenter goes from the main camera to screen space, then from
			// screen space into the UI camera's world, so the arrow sits over the building on the
			// UI layer.
			Vector3 position = Camera.main.WorldToScreenPoint(b[i].ColliderCenter);
			arrows[i].transform.position = iUI.instance.camUI.ScreenToWorldPoint(position);
			// Sets local z to 0 so the arrow lies on its parent's plane, whatever depth
			// ScreenToWorldPoint returned.
			float offset_z = 0.0f;
			Vector3 local = arrows[i].transform.localPosition;
			local.z = offset_z;
			arrows[i].transform.localPosition = local;
			arrows[i].active = true;
		}
		
		StartCoroutine(ArrowAnim());
	}

	/// <summary>
	/// For targets that are already UI objects: the transform's world position is copied straight
	/// to arrows[0], with no camera conversion.
	/// </summary>
	public virtual void SetupClickPosition(Transform b)
	{
		click.active = true;
		
		click.transform.localPosition = new Vector3(0, 0, -1);
		
		float index = 0;
		Quaternion rotation = click.transform.localRotation;
		Vector3 euler = rotation.eulerAngles;
		euler.z = index;
		rotation.eulerAngles = euler;
		click.transform.localRotation = rotation;
		
		arrows[0].transform.position = b.position;
		float offset_z = 0.0f;
		Vector3 local = arrows[0].transform.localPosition;
		local.z = offset_z;
		arrows[0].transform.localPosition = local;
		arrows[0].active = true;
		
		StartCoroutine(ArrowAnim());
	}

	public virtual void ShowCapital()
	{
		// Any click after this reaches BuildingClick, which closes the window and unregisters
		// itself.
		clickManager.instance.AfterClick = BuildingClick;
		text1.text = LanguageManager_js.GetText("Tutorial.Capital1");
		text2.text = LanguageManager_js.GetText("Tutorial.Capital2");
		text1.Commit();
		text2.Commit();
		windowTutorial.instance.transform.localPosition = new Vector3(0, 0, -1);
		windowTutorial.instance.Show();
		// Runs on windowTutorial's own object, so the wait is tied to that component rather than
		// this one.
		windowTutorial.instance.StartCoroutine(WaitForEnterCapitalName());
	}

	/// <summary>
	/// Checks once per frame until the tutorial window is fully closed, then opens the capital
	/// naming prompt.
	/// </summary>
	public virtual IEnumerator WaitForEnterCapitalName()
	{
		while (windowTutorial.instance.windowState != WindowState.closed)
			yield return null;
		EnterCapitalName();
	}

	public virtual void EnterCapitalName()
	{
		windowNewPlayer.instance.ShowCapital();
	}

	/// <summary>
	/// Uses only the first RFood found, because of the break. If none exists, nothing happens and
	/// current keeps its old value.
	/// </summary>
	public virtual void ShowL01_1() //food
	{
		for (int i = 0; i < BuildingsController.instance.Buildings.Length; i++)
		if (BuildingsController.instance.Buildings[i] is RFood)
		{
			clickManager.instance.AfterClick = BuildingClick;
			SetupClickPosition(BuildingsController.instance.Buildings[i]);
			text1.text = LanguageManager_js.GetText("Tutorial.L01_1_1");
			text2.text = LanguageManager_js.GetText("Tutorial.L01_1_2");
			text1.Commit();
			text2.Commit();
			current = "ShowL01_1";
			windowTutorial.instance.FadeClick = null;
			// The window offset is in 768-pixel-high units scaled to the current height. At 1080
			// the factor is 1.40625, so (-70, -75) becomes about (-98.4, -105.5), while z stays
			// -1.
			windowTutorial.instance.transform.localPosition = new Vector3(-70, -75, -1) * Screen.height / 768.0f;
			windowTutorial.instance.Show();
			holes = new Hole[]{new Hole(new Vector2(0.69f, 0.44f), 0.07f)};
			StartCoroutine(AnimHoles());
			break;
		}
	}

	/// <summary>
	/// Waits one frame, turns on the hole object and zeroes radii 1 to 4. It then writes one center
	/// and radius per entry of holes and fades the mask in. The fade holds while windowTutorial is
	/// not closed, then fades out and deactivates the hole. Because sharedMaterial is edited, the
	/// changes apply to every renderer that uses that material.
	/// </summary>
	public virtual IEnumerator AnimHoles()
	{
		yield return null;
		int i;
		Transform hole = transform.FindChild("hole");
		Material mat = hole.renderer.sharedMaterial;
		hole.active = true;
		mat.SetFloat("_Radius1",0);
		mat.SetFloat("_Radius2",0);
		mat.SetFloat("_Radius3",0);
		mat.SetFloat("_Radius4",0);
		float scale;
		
		for (i = 0; i < holes.Length; i++)
		{
			// Property names are built from the index, so i = 0 writes _Center1 and _Radius1.
			mat.SetVector("_Center" + (i+1), new Vector4(holes[i].coord.x, holes[i].coord.y,0,0));
			mat.SetFloat("_Radius" + (i+1), holes[i].r * 4.0f);
		}
		float tmr = 0.0f;
		while (windowTutorial.instance.windowState != WindowState.closed)
		{
			// tmr rises by 2 per second and is clamped at 0.5. The alpha sin(tmr·π/2) therefore
			// tops out at sin(π/4) ≈ 0.707 after 0.25 s.
			tmr = Mathf.Clamp(tmr + Time.deltaTime * 2.0f, 0.0f, 0.5f);
			float sin = Mathf.Sin(tmr * Mathf.PI / 2.0f);
			// Makes the edge shape wobble between 0.35 and 0.45 at 10 radians per second of real
			// time, so it keeps moving when the time scale is zero.
			float sin2 = Mathf.Sin(Time.realtimeSinceStartup * 10) * 0.05f;
			for (i = 0; i < holes.Length; i++)
				mat.SetFloat("_Shape" + (i+1), 0.4f + sin2);
			mat.SetColor("_Color", new Color(0,0,0,sin));
			// The scale is recomputed every frame so the mask follows changes in screen height; a
			// height of 768 gives 1366.
			scale = 1366 * (Screen.height / 768.0f);
			hole.localScale = new UnityEngine.Vector3(scale, scale, 1);
			yield return null;
		}

		float time_begin = Time2.realtimeSinceStartup;
		// Runs the same curve in reverse, so fading out from the 0.5 cap takes about 0.25 s.
		while (tmr > 0)
		{
			tmr = Mathf.Clamp(tmr - (Time.deltaTime * 2), 0.0f, 0.5f);
			float sin = Mathf.Sin(tmr * Mathf.PI / 2.0f);
			mat.SetColor("_Color", new Color(0,0,0,sin));
			scale = 1366 * (Screen.height / 768.0f);
			hole.localScale = new UnityEngine.Vector3(scale, scale, 1);
			yield return null;
		}
		hole.active = false;
	}

	/// <summary>
	/// Same pattern as ShowL01_1, aimed at the first Renewable building.
	/// </summary>
	public virtual void ShowL01_2() //renewable
	{
		for (int i = 0; i < BuildingsController.instance.Buildings.Length; i++)
		if (BuildingsController.instance.Buildings[i] is Renewable)
		{
			clickManager.instance.AfterClick = BuildingClick;
			SetupClickPosition(BuildingsController.instance.Buildings[i]);
			text1.text = LanguageManager_js.GetText("Tutorial.L01_2_1");
			text2.text = LanguageManager_js.GetText("Tutorial.L01_2_2");
			text1.Commit();
			text2.Commit();
			current = "ShowL01_2";
			windowTutorial.instance.FadeClick = null;
			windowTutorial.instance.transform.localPosition = new Vector3(25, -155, -1) * Screen.height / 768.0f;
			windowTutorial.instance.Show();
			holes = new Hole[]{new Hole(new Vector2(0.28f, 0.4f), 0.07f)};
			StartCoroutine(AnimHoles());
			break;
		}
	}

	/// <summary>
	/// Points an arrow at every BlockerBigCrystall. It uses three mask holes when exactly three are
	/// found and two otherwise, e.g. four crystals still give two holes.
	/// </summary>
	public virtual void ShowL01_3()
	{
		if (ShowL01_3_show) return;
		ShowL01_3_show = true;
		Building[] buildings = new Building[0];
		for (int i = 0; i < BuildingsController.instance.Buildings.Length; i++)
		if(BuildingsController.instance.Buildings[i] is BlockerBigCrystall)
			buildings = AddArrays(buildings, new Building[]{BuildingsController.instance.Buildings[i]});
		clickManager.instance.AfterClick = BuildingClick;
		text1.text = LanguageManager_js.GetText("Tutorial.L01_3_1");
		text2.text = LanguageManager_js.GetText("Tutorial.L01_3_2");
		text1.Commit();
		text2.Commit();
		current = "ShowL01_3";
		windowTutorial.instance.FadeClick = null;
		windowTutorial.instance.transform.localPosition = new Vector3(-95, -40, -1) * Screen.height / 768.0f;
		windowTutorial.instance.Show();
		SetupClickPosition(buildings);
		if (buildings.Length == 3)
			holes = new Hole[]{new Hole(new Vector2(0.19f, 0.52f), 0.07f), new Hole(new Vector2(0.44f, 0.62f), 0.07f), new Hole(new Vector2(0.66f, 0.32f), 0.07f)};
		else
			holes = new Hole[]{new Hole(new Vector2(0.19f, 0.52f), 0.07f), new Hole(new Vector2(0.44f, 0.62f), 0.07f)};
		StartCoroutine(AnimHoles());
	}

	/// <summary>
	/// current is set before the early return, so Close treats this step through its default branch
	/// even when the step is skipped because BonusController's tutorialSpeedUp is set.
	/// </summary>
	public virtual void ShowL01_4()
	{
		current = "ShowL01_4";
		if (BonusController.instance.tutorialSpeedUp) return;
		// Targets the first child of the bonus panel's fill bar, a UI transform, so the Transform
		// overload is used.
		Transform obj = iUI.instance.transform.FindChild("root/bonus_panel/back/fill").GetChild(0);
		clickManager.instance.AfterClick = BuildingClick;
		click.transform.position = obj.position;
		SetupClickPosition(obj);
		Vector3 clickPosition = click.transform.localPosition;
		clickPosition.z = -1;
		click.transform.localPosition = clickPosition;
		// click is a child of this object, and BuildingClick ignores clicks on this object's
		// children. This handler is therefore how clicking the marker ends the step. The hover
		// handlers are cleared.
		click.OnClick = _ => Close();
		click.OnIn = null;
		click.OnOut = null;
		text1.text = LanguageManager_js.GetText("Tutorial.L01_4_1");
		text2.text = LanguageManager_js.GetText("Tutorial.L01_4_2");
		text1.Commit();
		text2.Commit();
		windowTutorial.instance.FadeClick = null;
		windowTutorial.instance.transform.localPosition = new Vector3(0, -160, -1) * Screen.height / 768.0f;
		windowTutorial.instance.Show();
		holes = new Hole[]{new Hole(new Vector2(0.5f, 0.248f), 0.05f)};
		StartCoroutine(AnimHoles());
	}

	/// <summary>
	/// Collects the active tk2dSprite children named "hl" under the given buildings. While
	/// windowTutorial is not closed, their alpha pulses from 0 to 1 at 10 radians per second. When
	/// it closes, the alpha is set to 0.
	/// </summary>
	public virtual IEnumerator AnimHighlight(Building[] buildings)
	{
		SkinnedMeshRenderer skm = null;
		tk2dSprite spr = null;
		SpriteRenderer spr2 = null;
		Component[] tmp = null;
		Component[] skms = new Component[0];
		tk2dSprite[] sprites = new tk2dSprite[0];
		Component[] sprites2 = new Component[0];
		for (int i = 0; i < buildings.Length; i++)
		{
			tmp = buildings[i].transform.GetComponentsInChildren(typeof(tk2dSprite));
			if (tmp != null)
			foreach (tk2dSprite sp in tmp)
			{
				spr = sp;
				if (spr.name == "hl")
					sprites = AddArrays(sprites, new tk2dSprite[]{spr});
			}
		}
		yield return null;
		
		while (windowTutorial.instance.windowState != WindowState.closed)
		{
			// Maps sine from -1..1 to 0..1; e.g. a sine of -0.4 gives alpha 0.3.
			float sin = 0.5f + Mathf.Sin(Time.realtimeSinceStartup * 10) * 0.5f;
			if (sprites.Length > 0)
			foreach (object s in sprites)
			{
				spr = (tk2dSprite)s;
				
				float alpha = sin;
				Color color = spr.color;
				alpha = sin;
				color.a = alpha;
				spr.color = color;
			}
			yield return null;
		}
		
		foreach (object s in sprites)
		{
			spr = (tk2dSprite)s;
			
			int alpha = 0;
			Color color = spr.color;
			alpha = 0;
			color.a = alpha;
			spr.color = color;
		}
	}

	/// <summary>
	/// Aims at the first NeutralMagicGates only.
	/// </summary>
	public virtual void ShowL01_5()
	{
		for (int i = 0; i < BuildingsController.instance.Buildings.Length; i++)
		if (BuildingsController.instance.Buildings[i] is NeutralMagicGates)
		{
			clickManager.instance.AfterClick = BuildingClick;
			SetupClickPosition(BuildingsController.instance.Buildings[i]);
			text1.text = LanguageManager_js.GetText("Tutorial.L01_5_1");
			text2.text = LanguageManager_js.GetText("Tutorial.L01_5_2");
			text1.Commit();
			text2.Commit();
			current = "ShowL01_5";
			windowTutorial.instance.FadeClick = null;
			windowTutorial.instance.transform.localPosition = new Vector3(-100, -130, -1) * Screen.height / 768.0f;
			windowTutorial.instance.Show();
			holes = new Hole[]{new Hole(new Vector2(0.25f, 0.65f), 0.06f)};
			StartCoroutine(AnimHoles());
			break;
		}
	}

	/// <summary>
	/// Has no arrows. It highlights the resources panel through AnimPanel and cuts two larger holes
	/// of radius 0.09. FadeClick is given Close here, where some steps give null.
	/// </summary>
	public virtual void ShowL02_1()
	{
		clickManager.instance.AfterClick = BuildingClick;
		text1.text = LanguageManager_js.GetText("Tutorial.L02_1_1");
		text2.text = LanguageManager_js.GetText("Tutorial.L02_1_2");
		text1.Commit();
		text2.Commit();
		current = "ShowL02_1";
		windowTutorial.instance.FadeClick = new System.Action(Close);
		windowTutorial.instance.transform.localPosition = new Vector3(0, 120, -1) * Screen.height / 768.0f;
		windowTutorial.instance.Show();
		StartCoroutine(AnimPanel());
		holes = new Hole[]{new Hole(new Vector2(0.35f, 0.75f), 0.09f), new Hole(new Vector2(0.65f, 0.75f), 0.09f)};
		StartCoroutine(AnimHoles());
	}

	/// <summary>
	/// &amp;&amp; binds tighter than ||, so the test picks Renewable buildings on connected point
	/// 36 or BlockerPit buildings on point 7.
	/// </summary>
	public virtual void ShowL02_a()
	{
		clickManager.instance.AfterClick = BuildingClick;
		Building[] buildings = new Building[0];
		for (int i = 0; i < BuildingsController.instance.Buildings.Length; i++)
		if (BuildingsController.instance.Buildings[i] is Renewable && BuildingsController.instance.Buildings[i].ConnectedPoint.index == 36
		 || BuildingsController.instance.Buildings[i] is BlockerPit && BuildingsController.instance.Buildings[i].ConnectedPoint.index == 7)
			buildings = AddArrays(buildings, new Building[]{BuildingsController.instance.Buildings[i]});
		SetupClickPosition(buildings);
		text1.text = LanguageManager_js.GetText("Tutorial.L02_a_1");
		text2.text = LanguageManager_js.GetText("Tutorial.L02_a_2");
		text1.Commit();
		text2.Commit();
		current = "ShowL02_a";
		windowTutorial.instance.FadeClick = new System.Action(Close);
		windowTutorial.instance.transform.localPosition = new Vector3(110, -245, -1) * Screen.height / 768.0f;
		windowTutorial.instance.Show();
		holes = new Hole[]{new Hole(new Vector2(0.62f, 0.51f), 0.07f), new Hole(new Vector2(0.52f, 0.45f), 0.07f)};
		StartCoroutine(AnimHoles());
	}

	/// <summary>
	/// Finds deorHL under the parent's resources panel, including inactive sprites, and pulses
	/// their alpha at 4 radians per second, a period of about 1.57 s. When the window closes it
	/// zeroes the alpha and hides the node.
	/// </summary>
	public virtual IEnumerator AnimPanel()
	{
		yield return null;
		tk2dBaseSprite spr = null;
		Transform hl = transform.parent.FindChild("resources_panel/back/deorHL");
		Component[] hls = hl.GetComponentsInChildren(typeof(tk2dBaseSprite), true);
		hl.active = true;
		
		while (windowTutorial.instance.windowState != WindowState.closed)
		{
			float sin = 0.5f + Mathf.Sin(Time.realtimeSinceStartup * 4) * 0.5f;
			foreach (object s in hls)
			{
				spr = (tk2dBaseSprite)s;
				float alpha = sin;
				Color color = spr.color;
				alpha = sin;
				color.a = alpha;
				spr.color = color;
			}
			yield return null;
		}
		foreach (object s in hls)
		{
			spr = (tk2dBaseSprite)s;
			int alpha = 0;
			Color color = spr.color;
			alpha = 0;
			color.a = alpha;
			spr.color = color;
		}
		hl.active = false;
	}

	/// <summary>
	/// This is a coroutine, so the caller must start it with StartCoroutine. It first waits for
	/// windowInfo to close, then shows the step for all ItemStaff1/2/3 buildings. It always uses
	/// three holes, whatever number of items is found.
	/// </summary>
	public virtual IEnumerator ShowL02_2()
	{
		while (windowInfo.instance.windowState != WindowState.closed)
			yield return null;
		Building[] buildings = new Building[0];
		for (int i = 0; i < BuildingsController.instance.Buildings.Length; i++)
		if (BuildingsController.instance.Buildings[i] is ItemStaff1
		 || BuildingsController.instance.Buildings[i] is ItemStaff2
		 || BuildingsController.instance.Buildings[i] is ItemStaff3)
			buildings = AddArrays(buildings, new Building[]{BuildingsController.instance.Buildings[i]});
		clickManager.instance.AfterClick = BuildingClick;
		text1.text = LanguageManager_js.GetText("Tutorial.L02_2_1");
		text2.text = LanguageManager_js.GetText("Tutorial.L02_2_2");
		text1.Commit();
		text2.Commit();
		current = "ShowL02_2";
		windowTutorial.instance.FadeClick = null;
		windowTutorial.instance.transform.localPosition = new Vector3(0, 0, -1) * Screen.height / 768.0f;
		windowTutorial.instance.Show();
		SetupClickPosition(buildings);
		holes = new Hole[]{new Hole(new Vector2(0.18f, 0.62f), 0.07f), new Hole(new Vector2(0.71f, 0.68f), 0.07f), new Hole(new Vector2(0.21f, 0.32f), 0.07f)};
		StartCoroutine(AnimHoles());
	}

	/// <summary>
	/// Shows text only: it places no arrows and no holes.
	/// </summary>
	public virtual void ShowL02_3()
	{
		Transform obj = Inventory.instance.transform;
		clickManager.instance.AfterClick = BuildingClick;
		clickManager.instance.AfterClick = BuildingClick;
		text1.text = LanguageManager_js.GetText("Tutorial.L02_3_1");
		text2.text = LanguageManager_js.GetText("Tutorial.L02_3_2");
		text1.Commit();
		text2.Commit();
		current = "ShowL02_3";
		windowTutorial.instance.FadeClick = null;
		windowTutorial.instance.transform.localPosition = new Vector3(0, 0, -1) * Screen.height / 768.0f;
		windowTutorial.instance.Show();
	}

	/// <summary>
	/// Waits for windowItemMulty to close, then points at the Inventory UI object and builds a
	/// single hole from the inventory's position.
	/// </summary>
	public virtual IEnumerator ShowL02_4()
	{
		while (windowItemMulty.instance.windowState != WindowState.closed)
			yield return null;
		Transform obj = Inventory.instance.transform;
		clickManager.instance.AfterClick = BuildingClick;
		click.transform.position = obj.position;
		SetupClickPosition(obj);
		Vector3 clickPosition = click.transform.localPosition;
		clickPosition.z = -1;
		click.transform.localPosition = clickPosition;
		clickManager.instance.AfterClick = BuildingClick;
		text1.text = LanguageManager_js.GetText("Tutorial.L02_4_1");
		text2.text = LanguageManager_js.GetText("Tutorial.L02_4_2");
		text1.Commit();
		text2.Commit();
		current = "ShowL02_4";
		windowTutorial.instance.FadeClick = null;
		windowTutorial.instance.transform.localPosition = new Vector3(0, 0, -1) * Screen.height / 768.0f;
		windowTutorial.instance.Show();
		// Moves the inventory position from the UI camera to the screen, then into the main
		// camera's world. The hole center is then x/1366 and (y+299)/1366; e.g. a world point
		// (683, 384) gives (0.5, 0.5).
		Vector3 screenPosition = iUI.instance.camUI.WorldToScreenPoint(Inventory.instance.transform.position);
		screenPosition = Camera.mainCamera.ScreenToWorldPoint(screenPosition);
		float x = screenPosition.x / 1366;
		float y = (screenPosition.y + 299) / 1366;
		holes = new Hole[]{new Hole(new Vector2(x,y), 0.07f)};
		StartCoroutine(AnimHoles());
	}

	/// <summary>
	/// Calls SetupClickPosition for every Farm without breaking. Each call rewrites arrows[0] and
	/// starts another ArrowAnim, so the last Farm found gets the arrow.
	/// </summary>
	public virtual void ShowL03_1()
	{
		for (int i = 0; i < BuildingsController.instance.Buildings.Length; i++)
		if (BuildingsController.instance.Buildings[i] is Farm)
			SetupClickPosition(BuildingsController.instance.Buildings[i]);
		clickManager.instance.AfterClick = BuildingClick;
		text1.text = LanguageManager_js.GetText("Tutorial.L03_1_1");
		text2.text = LanguageManager_js.GetText("Tutorial.L03_1_2");
		text1.Commit();
		text2.Commit();
		current = "ShowL03_1";
		windowTutorial.instance.FadeClick = null;
		windowTutorial.instance.transform.localPosition = new Vector3(245, -245, -1) * Screen.height / 768.0f;
		windowTutorial.instance.Show();
		holes = new Hole[]{new Hole(new Vector2(0.47f, 0.43f), 0.07f)};
		StartCoroutine(AnimHoles());
	}

	/// <summary>
	/// Shows text only, with no arrows or holes.
	/// </summary>
	public virtual void ShowL03_2()
	{
		clickManager.instance.AfterClick = BuildingClick;
		text1.text = LanguageManager_js.GetText("Tutorial.L03_2_1");
		text2.text = LanguageManager_js.GetText("Tutorial.L03_2_2");
		text1.Commit();
		text2.Commit();
		current = "ShowL03_2";
		windowTutorial.instance.FadeClick = null;
		windowTutorial.instance.transform.localPosition = new Vector3(245, -245, -1);
		windowTutorial.instance.Show();
	}

	/// <summary>
	/// Shows text only; the offset is scaled by screen height as in the other steps.
	/// </summary>
	public virtual void ShowL03_3()
	{
		clickManager.instance.AfterClick = BuildingClick;
		text1.text = LanguageManager_js.GetText("Tutorial.L03_3_1");
		text2.text = LanguageManager_js.GetText("Tutorial.L03_3_2");
		text1.Commit();
		text2.Commit();
		current = "ShowL03_3";
		windowTutorial.instance.FadeClick = null;
		windowTutorial.instance.transform.localPosition = new Vector3(245, -245, -1) * Screen.height / 768.0f;
		windowTutorial.instance.Show();
	}

	/// <summary>
	/// Points at the first MainBuilding. The rest of the step runs even if none exists, in which
	/// case click keeps its earlier state.
	/// </summary>
	public virtual void ShowL04_1()
	{
		for (int i = 0; i < BuildingsController.instance.Buildings.Length; i++)
		if (BuildingsController.instance.Buildings[i] is MainBuilding)
		{
			SetupClickPosition(BuildingsController.instance.Buildings[i]);
			break;
		}
		clickManager.instance.AfterClick = BuildingClick;
		text1.text = LanguageManager_js.GetText("Tutorial.L04_1_1");
		text2.text = LanguageManager_js.GetText("Tutorial.L04_1_2");
		text1.Commit();
		text2.Commit();
		current = "ShowL04_1";
		windowTutorial.instance.FadeClick = new System.Action(Close);
		windowTutorial.instance.transform.localPosition = new Vector3(0, -160, -1) * Screen.height / 768.0f;
		windowTutorial.instance.Show();
		holes = new Hole[]{new Hole(new Vector2(0.77f, 0.37f), 0.07f)};
		StartCoroutine(AnimHoles());
	}

	/// <summary>
	/// Like ShowL03_1, every NeutralFlowerBush rewrites arrows[0], so the last one found keeps the
	/// arrow.
	/// </summary>
	public virtual void ShowL04_2()
	{
		for (int i = 0; i < BuildingsController.instance.Buildings.Length; i++)
		if (BuildingsController.instance.Buildings[i] is NeutralFlowerBush)
			SetupClickPosition(BuildingsController.instance.Buildings[i]);
		clickManager.instance.AfterClick = BuildingClick;
		clickManager.instance.AfterClick = BuildingClick;
		text1.text = LanguageManager_js.GetText("Tutorial.L04_2_1");
		text2.text = LanguageManager_js.GetText("Tutorial.L04_2_2");
		text1.Commit();
		text2.Commit();
		current = "ShowL04_2";
		windowTutorial.instance.FadeClick = null;
		windowTutorial.instance.transform.localPosition = new Vector3(0, -80, -1) * Screen.height / 768.0f;
		windowTutorial.instance.Show();
		holes = new Hole[]{new Hole(new Vector2(0.44f, 0.61f), 0.07f)};
		StartCoroutine(AnimHoles());
	}

	/// <summary>
	/// Gathers BlockerMonster and Griffin buildings together, one arrow each, and uses three fixed
	/// holes.
	/// </summary>
	public virtual void ShowL05_1()
	{
		Building[] buildings = new Building[0];
		for (int i = 0; i < BuildingsController.instance.Buildings.Length; i++)
		if (BuildingsController.instance.Buildings[i] is BlockerMonster || BuildingsController.instance.Buildings[i] is Griffin)
			buildings = AddArrays(buildings, new Building[]{BuildingsController.instance.Buildings[i]});
		SetupClickPosition(buildings);
		clickManager.instance.AfterClick = BuildingClick;
		text1.text = LanguageManager_js.GetText("Tutorial.L05_1_1");
		text2.text = LanguageManager_js.GetText("Tutorial.L05_1_2");
		text1.Commit();
		text2.Commit();
		current = "ShowL05_1";
		windowTutorial.instance.FadeClick = new System.Action(Close);
		windowTutorial.instance.transform.localPosition = new Vector3(-190, 0, -1) * Screen.height / 768.0f;
		windowTutorial.instance.Show();
		holes = new Hole[]{new Hole(new Vector2(0.58f, 0.62f), 0.07f), new Hole(new Vector2(0.615f, 0.49f), 0.07f), new Hole(new Vector2(0.6f, 0.38f), 0.07f)};
		StartCoroutine(AnimHoles());
	}

	/// <summary>
	/// Points at the first NeutralPort only.
	/// </summary>
	public virtual void ShowL06_1()
	{
		for (int i = 0; i < BuildingsController.instance.Buildings.Length; i++)
		if (BuildingsController.instance.Buildings[i] is NeutralPort)
		{
			SetupClickPosition(BuildingsController.instance.Buildings[i]);
			break;
		}
		clickManager.instance.AfterClick = BuildingClick;
		text1.text = LanguageManager_js.GetText("Tutorial.L06_1_1");
		text2.text = LanguageManager_js.GetText("Tutorial.L06_1_2");
		text1.Commit();
		text2.Commit();
		current = "ShowL06_1";
		windowTutorial.instance.FadeClick = new System.Action(Close);
		windowTutorial.instance.transform.localPosition = new Vector3(0, -180, -1) * Screen.height / 768.0f;
		windowTutorial.instance.Show();
		holes = new Hole[]{new Hole(new Vector2(0.52f, 0.6f), 0.07f)};
		StartCoroutine(AnimHoles());
	}

	/// <summary>
	/// Points at the first Market only.
	/// </summary>
	public virtual void ShowL08_1()
	{
		for (int i = 0; i < BuildingsController.instance.Buildings.Length; i++)
		if (BuildingsController.instance.Buildings[i] is Market)
		{
			SetupClickPosition(BuildingsController.instance.Buildings[i]);
			break;
		}
		clickManager.instance.AfterClick = BuildingClick;
		text1.text = LanguageManager_js.GetText("Tutorial.L08_1_1");
		text2.text = LanguageManager_js.GetText("Tutorial.L08_1_2");
		text1.Commit();
		text2.Commit();
		current = "ShowL08_1";
		windowTutorial.instance.FadeClick = new System.Action(Close);
		windowTutorial.instance.transform.localPosition = new Vector3(140, -70, -1) * Screen.height / 768.0f;
		windowTutorial.instance.Show();
		holes = new Hole[]{new Hole(new Vector2(0.65f, 0.59f), 0.07f)};
		StartCoroutine(AnimHoles());
	}
	
	/// <summary>
	/// First step of the L39 chain: arrows on every NeutralWaterCatapult and four holes. Close
	/// moves on to ShowL39_2 instead of hiding the window.
	/// </summary>
	public virtual void ShowL39_1()
	{
		Building[] buildings = new Building[0];
		for (int i = 0; i < BuildingsController.instance.Buildings.Length; i++)
		if (BuildingsController.instance.Buildings[i] is NeutralWaterCatapult)
			buildings = AddArrays(buildings, new Building[]{BuildingsController.instance.Buildings[i]});
		SetupClickPosition(buildings);
		clickManager.instance.AfterClick = BuildingClick;
		text1.text = LanguageManager_js.GetText("Tutorial.L39_1_1");
		text2.text = LanguageManager_js.GetText("Tutorial.L39_1_2");
		text1.Commit();
		text2.Commit();
		current = "ShowL39_1";
		windowTutorial.instance.FadeClick = new System.Action(Close);
		windowTutorial.instance.transform.localPosition = new Vector3(0, -195, -1) * Screen.height / 768.0f;
		windowTutorial.instance.Show();
		holes = new Hole[]{new Hole(new Vector2(0.2f, 0.5f), 0.07f), new Hole(new Vector2(0.2f, 0.4f), 0.07f), new Hole(new Vector2(0.75f, 0.5f), 0.07f), new Hole(new Vector2(0.83f, 0.4f), 0.07f)};
		StartCoroutine(AnimHoles());
	}
	
	/// <summary>
	/// Middle step: points at the first NeutralMechanoHardRoots. Close continues with ShowL39_3.
	/// </summary>
	public virtual void ShowL39_2()
	{
		for (int i = 0; i < BuildingsController.instance.Buildings.Length; i++)
		if (BuildingsController.instance.Buildings[i] is NeutralMechanoHardRoots)
		{
			SetupClickPosition(BuildingsController.instance.Buildings[i]);
			break;
		}
		clickManager.instance.AfterClick = BuildingClick;
		text1.text = LanguageManager_js.GetText("Tutorial.L39_2_1");
		text2.text = LanguageManager_js.GetText("Tutorial.L39_2_2");
		text1.Commit();
		text2.Commit();
		current = "ShowL39_2";
		windowTutorial.instance.FadeClick = new System.Action(Close);
		windowTutorial.instance.transform.localPosition = new Vector3(0, -195, -1) * Screen.height / 768.0f;
		windowTutorial.instance.Show();
		holes = new Hole[]{new Hole(new Vector2(0.53f, 0.54f), 0.07f)};
		StartCoroutine(AnimHoles());
	}
	
	/// <summary>
	/// Last step of the chain: arrows on both kinds of building together, with five holes combining
	/// the previous two steps. Close has no branch for this name, so it simply hides the window.
	/// </summary>
	public virtual void ShowL39_3()
	{
		Building[] buildings = new Building[0];
		for (int i = 0; i < BuildingsController.instance.Buildings.Length; i++)
		if (BuildingsController.instance.Buildings[i] is NeutralWaterCatapult
		 || BuildingsController.instance.Buildings[i] is NeutralMechanoHardRoots)
			buildings = AddArrays(buildings, new Building[]{BuildingsController.instance.Buildings[i]});
		SetupClickPosition(buildings);
		clickManager.instance.AfterClick = BuildingClick;
		text1.text = LanguageManager_js.GetText("Tutorial.L39_3_1");
		text2.text = LanguageManager_js.GetText("Tutorial.L39_3_2");
		text1.Commit();
		text2.Commit();
		current = "ShowL39_3";
		windowTutorial.instance.FadeClick = new System.Action(Close);
		windowTutorial.instance.transform.localPosition = new Vector3(0, -195, -1) * Screen.height / 768.0f;
		windowTutorial.instance.Show();
		holes = new Hole[]{new Hole(new Vector2(0.2f, 0.5f), 0.07f), new Hole(new Vector2(0.2f, 0.4f), 0.07f),
			new Hole(new Vector2(0.75f, 0.5f), 0.07f), new Hole(new Vector2(0.83f, 0.4f), 0.07f), new Hole(new Vector2(0.53f, 0.54f), 0.07f)};
		StartCoroutine(AnimHoles());
	}
	
	/// <summary>
	/// First step of the L10ce pair: arrows on every NeutralCannon2. Close moves on to ShowL10ce_2.
	/// </summary>
	public virtual void ShowL10ce_1()
	{
		Building[] buildings = new Building[0];
		for (int i = 0; i < BuildingsController.instance.Buildings.Length; i++)
		if (BuildingsController.instance.Buildings[i] is NeutralCannon2)
			buildings = AddArrays(buildings, new Building[]{BuildingsController.instance.Buildings[i]});
		SetupClickPosition(buildings);
		clickManager.instance.AfterClick = BuildingClick;
		text1.text = LanguageManager_js.GetText("Tutorial.L10ce_1_1");
		text2.text = LanguageManager_js.GetText("Tutorial.L10ce_1_2");
		text1.Commit();
		text2.Commit();
		current = "ShowL10ce_1";
		windowTutorial.instance.FadeClick = new System.Action(Close);
		windowTutorial.instance.transform.localPosition = new Vector3(-210, -140, -1) * Screen.height / 768.0f;
		windowTutorial.instance.Show();
		holes = new Hole[]{new Hole(new Vector2(0.21f, 0.59f), 0.07f), new Hole(new Vector2(0.42f, 0.6f), 0.07f), new Hole(new Vector2(0.66f, 0.53f), 0.07f), new Hole(new Vector2(0.8f, 0.43f), 0.07f)};
		StartCoroutine(AnimHoles());
	}
	
	/// <summary>
	/// Second step of the pair: arrows on every NeutralCrakenAltarPlace. Close then takes its
	/// default branch.
	/// </summary>
	public virtual void ShowL10ce_2()
	{
		Building[] buildings = new Building[0];
		for (int i = 0; i < BuildingsController.instance.Buildings.Length; i++)
		if (BuildingsController.instance.Buildings[i] is NeutralCrakenAltarPlace)
			buildings = AddArrays(buildings, new Building[]{BuildingsController.instance.Buildings[i]});
		SetupClickPosition(buildings);
		clickManager.instance.AfterClick = BuildingClick;
		text1.text = LanguageManager_js.GetText("Tutorial.L10ce_2_1");
		text2.text = LanguageManager_js.GetText("Tutorial.L10ce_2_2");
		text1.Commit();
		text2.Commit();
		current = "ShowL10ce_2";
		windowTutorial.instance.FadeClick = new System.Action(Close);
		windowTutorial.instance.transform.localPosition = new Vector3(-280, 135, -1) * Screen.height / 768.0f;
		windowTutorial.instance.Show();
		holes = new Hole[]{new Hole(new Vector2(0.68f, 0.65f), 0.07f)};
		StartCoroutine(AnimHoles());
	}

	/// <summary>
	/// Forwards hover-in to click_building only when one is set.
	/// </summary>
	public virtual void MouseIn()
	{
		if (!click_building) return;
		click_building.MouseIn(click_building.gameObject);
	}

	/// <summary>
	/// Clears the UI selection and resets the cursor to the arrow.
	/// </summary>
	public virtual void MouseOut()
	{
		iUI.instance.Deselect();
		cursor.instance.ActiveCursor = cursor.CursorState.arrow;
	}

	/// <summary>
	/// Ignores clicks while the window is not fully opened and clicks on this overlay's own
	/// children. Any other click, or a null object, unregisters the handler, closes the window and
	/// hides click, which also ends ArrowAnim.
	/// </summary>
	public virtual void BuildingClick(GameObject ob)
	{
		if (!IsShown()) return;
		if (ob && ob.transform.IsChildOf(transform))
			return;
		clickManager.instance.AfterClick = null;
		windowTutorial.instance.Close();
		click.active = false;
	}

	/// <summary>
	/// While click is active, its local position swings between (45,45) and (90,90) at 10 radians
	/// per second; e.g. sin = 0.5 gives (67.5,67.5). When click turns inactive, the loop ends and
	/// arrows 0 to 4 are hidden.
	/// </summary>
	public virtual IEnumerator ArrowAnim()
	{
		tk2dSprite l = (tk2dSprite)transform.FindChild("click/light").GetComponent(typeof(tk2dSprite));
		while (click.active)
		{
			float sin = 0.5f + Mathf.Sin(Time.realtimeSinceStartup * 10) * 0.5f;
			click.transform.localPosition = Vector3.Lerp(new Vector3(45, 45, -1), new Vector3(90, 90, -1), sin);
			yield return null;
		}
		
		arrows[0].active = false;
		arrows[1].active = false;
		arrows[2].active = false;
		arrows[3].active = false;
		arrows[4].active = false;
	}

	/// <summary>
	/// Prints each cutscene command, then matches exact strings. Three stop events unlock creatures
	/// 1 to 3, two open item windows, and the L01 and L02 start events do nothing further.
	/// Unmatched commands are only printed.
	/// </summary>
	public virtual void CinemaEvent(string cmd)
	{
		print (cmd);
		if (cmd == "L11:cutscene_end:stop")
			windowCreature.instance.Unlock(1);
		else
		if (cmd == "L23:cutscene_end:stop")
			windowCreature.instance.Unlock(2);
		else
		if (cmd == "L32:cutscene_end:stop")
			windowCreature.instance.Unlock(3);
		else
		if (cmd == "el3ceL07:cutscene_end:stop")
			windowItem.instance.Show("map");
		else
		if (cmd == "el3ceL08:cutscene_end:stop")
			windowItem.instance.Show("amulet");
		else
		if (cmd == "L01:cutscene_end:start")
			return;
		else
		if (cmd == "L02:cutscene_end:start")
		{
		}
	}
}
