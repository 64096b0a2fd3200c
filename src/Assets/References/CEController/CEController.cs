/*
 * Runs an extras screen that is shown as the first child of this object and split into sub-pages
 * under "back". Awake binds click, hover and drag callbacks by child path. Start builds thumbnail
 * grids from the streaming assets folder and labels the guide buttons. btnSelect switches pages
 * and records the choice in currentPage, which Update reads to route the mouse wheel. Update also
 * keeps the clip camera's viewport over the current frame sprite. Unlock progress is held in bool
 * arrays that Reset sizes, BookClick fills and the page setup methods read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class CEController : MonoBehaviour{
	/// <summary>
	/// The highlight sprite now fading in; btnAnimation keeps looping only while this still refers
	/// to its sprite, so a new hover or btnOut ends the previous loop.
	/// </summary>
	private tk2dSprite btnAnim;
	/// <summary>
	/// One flag per morph object, counted by SetupMorph in groups of four: index i belongs to group
	/// i/4, so index 9 counts toward group 2, labelled m3.
	/// </summary>
	public bool[] MorphObjects = new bool[0];
	/// <summary>
	/// Fifty flags shown by SetupCollectables as a 10 by 5 grid; BookClick sets indexes 0-39 for
	/// one kind of level name and 40 and up for level names eight characters long.
	/// </summary>
	public bool[] CollectObjects = new bool[0];
	/// <summary>
	/// Sized to 70 entries by Reset.
	/// </summary>
	public bool[] Leafs = new bool[0];
	[System.NonSerialized]
	public static CEController instance;
	private Texture2D[] wpTextures = new Texture2D[0];
	/// <summary>
	/// Full path of the image last opened by wpClick; wpSet, caSave_wp and caSave read it, so they
	/// depend on wpClick having run first.
	/// </summary>
	private string imagePath;
	private dragable collectablesSlider;
	private Transform collectablesPin;
	private  Transform collectablesScroll;
	/// <summary>
	/// Camera found under /2D/cam_scroll; Update sets its viewport to the current frame's
	/// rectangle.
	/// </summary>
	private tk2dCamera clipCam;
	/// <summary>
	/// Set only when the collectables or guide page opens, and kept afterwards; Update skips the
	/// viewport step while it is null.
	/// </summary>
	private tk2dSlicedSprite frame;
	/// <summary>
	/// Rotation direction for the encyclopedia unit: -1 left, 1 right, 0 stops
	/// EncyclopedyRotateAnim.
	/// </summary>
	private int unitRotating = 0;
	/// <summary>
	/// One-based name of the child shown under back/encyclopedy/content.
	/// </summary>
	private int unitId = 1;
	private Transform unit;
	private dragable guideMenuSlider;
	private Transform guideMenuPin;
	private Transform guideMenuScroll;
	private dragable guideContentSlider;
	private Transform guideContentPin;
	private Transform guideContentScroll;
	private tk2dTextMesh guideContentTxt;
	private tk2dTextMesh btnGuideSelect;
	/// <summary>
	/// Parsed from a guide button's name: 0 is the tips entry, 1-40 ordinary levels, above 40 the
	/// extra levels offset by 40.
	/// </summary>
	private int selectedGuideLevel = 0;

	private bool CEopened = false;
	/// <summary>
	/// Tells Close whether to reopen the main menu.
	/// </summary>
	private bool openFromMenu;
	/// <summary>
	/// Chooses which scroll list reacts to the mouse wheel in Update.
	/// </summary>
	private Pages currentPage = Pages.Menu;

	private Transform back;

	public void OnDeserialized()
	{
	}

	/// <summary>
	/// Every lookup uses a fixed child path, so a renamed or missing child makes the GetComponent
	/// call on a null transform throw here.
	/// </summary>
	public void Awake()
	{
		instance = this;
		clipCam = (tk2dCamera)GameObject.Find("/2D").transform.FindChild("cam_scroll").GetComponent(typeof(tk2dCamera));

		// Reset replaces the progress arrays, so any values given to them in the editor are
		// dropped.
		Reset();

		clickable clickScript = null;

		back = transform.FindChild("back");

		clickScript = (clickable)transform.FindChild("back/ui/btnBack").GetComponent(typeof(clickable));
		clickScript.OnClick = delegate { btnBack(); };

		clickScript = (clickable)transform.FindChild("back/wallpaper/big/btnSet").GetComponent(typeof(clickable));
		clickScript.OnClick = delegate { wpSet(); };

		clickScript = (clickable)transform.FindChild("back/wallpaper/big/btnSave").GetComponent(typeof(clickable));
		clickScript.OnClick = delegate { caSave_wp(); };

		clickScript = (clickable)transform.FindChild("back/conceptart/big/btnSave").GetComponent(typeof(clickable));
		clickScript.OnClick = delegate { caSave(); };

		// Includes inactive buttons; each button's name later picks the sub-page in btnSelect.
		foreach(clickable c0 in transform.FindChild("back/main").GetComponentsInChildren(typeof(clickable), true))
		{
			clickScript = c0;
			clickScript.OnClick = btnSelect;
			clickScript.OnIn = btnIn;
			clickScript.OnOut = delegate { btnOut(); };
		}

		collectablesSlider = (dragable)transform.FindChild("back/collectables/slider").GetComponent(typeof(dragable));
		collectablesSlider.OnDrag = collectablesDrag;
		collectablesPin = collectablesSlider.transform.FindChild("pin");
		collectablesScroll = transform.FindChild("back/collectables/root");

		clickScript = (clickable)transform.FindChild("back/encyclopedy/ui/rotateLeft").GetComponent(typeof(clickable));
		clickScript.OnDown = delegate { btnEncyclopedyRotateLeftDown(); };
		clickScript.OnUp = delegate { btnEncyclopedyRotateUp(); };

		clickScript = (clickable)transform.FindChild("back/encyclopedy/ui/rotateRight").GetComponent(typeof(clickable));
		clickScript.OnDown = delegate { btnEncyclopedyRotateRightDown(); };
		clickScript.OnUp = delegate { btnEncyclopedyRotateUp(); };

		clickScript = (clickable)transform.FindChild("back/encyclopedy/ui/next").GetComponent(typeof(clickable));
		clickScript.OnClick = delegate { btnEncyclopedyNext(); };

		clickScript = (clickable)transform.FindChild("back/encyclopedy/ui/prev").GetComponent(typeof(clickable));
		clickScript.OnClick = delegate { btnEncyclopedyPrev(); };

		guideMenuSlider = (dragable)transform.FindChild("back/guide/sliderMenu").GetComponent(typeof(dragable));
		guideMenuSlider.OnDrag = guideMenuDrag;
		guideMenuPin = guideMenuSlider.transform.FindChild("pin");
		guideMenuScroll = transform.FindChild("back/guide/menu");

		guideContentSlider = (dragable)transform.FindChild("back/guide/sliderContent").GetComponent(typeof(dragable));
		guideContentSlider.OnDrag = guideContentDrag;
		guideContentPin = guideContentSlider.transform.FindChild("pin");
		guideContentScroll = transform.FindChild("back/guide/content");
		guideContentTxt = (tk2dTextMesh)transform.FindChild("back/guide/content/txt").GetComponent(typeof(tk2dTextMesh));

		// Guide buttons are named by number; btnGuideClick parses that name as the level.
		foreach(clickable c1 in transform.FindChild("back/guide/menu").GetComponentsInChildren(typeof(clickable), true))
		{
			clickScript = c1;
			clickScript.OnClick = btnGuideClick;
			clickScript.OnIn = btnGuideIn;
			clickScript.OnOut = delegate { btnGuideOut(); };
		}
	}

	/// <summary>
	/// With the CE game mode off the object is deactivated and nothing else is built.
	/// </summary>
	public void Start()
	{
		if (!GameModes.instance.CE)
			active = false;
		else
		{
			foreach(tk2dTextMesh textMesh in GetComponentsInChildren(typeof(tk2dTextMesh), true))
			{
				if (iUI.instance.Language == Language_js.Japanese)
					textMesh.font = iUI.instance.jpfont;
				// Only texts that begin with "UI.CE." are treated as keys and replaced with the
				// localized string.
				if (textMesh.text.IndexOf("UI.CE.") == 0)
					textMesh.text = LanguageManager_js.GetText(textMesh.text);
			}

			Vector2 dimension;
			// Nine slots in a 3 by 3 grid, filled row by row from the top left.
			Vector2[] positions = new Vector2[]{
					new Vector2(-294, 150),
					new Vector2(3, 150),
					new Vector2(300, 150),
					new Vector2(-294, -20),
					new Vector2(3, -20),
					new Vector2(300, -20),
					new Vector2(-294, -190),
					new Vector2(3, -190),
					new Vector2(300, -190)
				};

			GameObject re = null;
			Texture2D buff = null;
			FileStream fileStream = null;
			BinaryReader binReader = null;
			byte[] iconData = null;
			int i = 1;
			dimension = new Vector2(289, 163);

			// Loads 1mini.jpg to 9mini.jpg in order; the first file that fails to open or load
			// throws and ends the loop, so if 4mini.jpg is missing only 1 to 3 appear.
			while (i < 10)
			{
				try
				{
					fileStream = new FileStream(Application.streamingAssetsPath + "/CE/wallpaper/" + i.ToString() + "mini.jpg", FileMode.Open, FileAccess.Read, FileShare.Read);
					binReader	= new BinaryReader(fileStream);
					// Reads at most 10,000,000 bytes, so any longer file is cut off at that
					// length.
					iconData = binReader.ReadBytes(10000000);
	
					// The 1 by 1 size is only a placeholder, because LoadImage resizes the texture
					// to the decoded image.
					buff = new Texture2D(1, 1);
					buff.LoadImage(iconData);
	
					// The sprite takes a fixed 289 by 163 region from the texture origin, anchored
					// at its centre.
					re = tk2dSprite.CreateFromTexture(buff, tk2dSpriteCollectionSize.ForTk2dCamera(), new Rect(0, 0, dimension.x, dimension.y), dimension/2);
					re.transform.parent = transform.FindChild("back/wallpaper/root");
	
					re.transform.localPosition = positions[i-1];
					// wpClick takes the third character of this name as the image number, so "wp3"
					// opens image 3; this works only for single-digit numbers.
					re.name = "wp" + i.ToString();
					re.layer = LayerMask.NameToLayer("GUI");
					re.AddComponent(typeof(BoxCollider));
					((clickable)re.AddComponent(typeof(clickable))).OnClick = wpClick;
					i++;
				}
				catch(System.Exception)
				{
					buff = null;
					break;
				}
			}

			// Concept art uses a 3 by 2 grid of six slots with the same stop-at-first-failure
			// rule.
			dimension = new Vector2(260, 146);
			positions = new Vector2[]{
					new Vector2(-290, 90),
					new Vector2(0, 90),
					new Vector2(290, 90),
					new Vector2(-290, -90),
					new Vector2(0, -90),
					new Vector2(290, -90)
			};

			i = 1;
			while (i < 7)
			{
				try
				{
					fileStream = new FileStream(Application.streamingAssetsPath + "/CE/conceptart/" + i.ToString() + "mini.jpg", FileMode.Open, FileAccess.Read, FileShare.Read);
					binReader	= new BinaryReader(fileStream);
					iconData = binReader.ReadBytes(10000000);
	
					buff = new Texture2D(1, 1);
					buff.LoadImage(iconData);
	
					re = tk2dSprite.CreateFromTexture(buff, tk2dSpriteCollectionSize.ForTk2dCamera(), new Rect(0, 0, dimension.x, dimension.y), dimension/2);
					re.transform.parent = transform.FindChild("back/conceptart/root");
	
					re.transform.localPosition = positions[i-1];
					re.name = "ca" + i.ToString();
					re.layer = LayerMask.NameToLayer("GUI");
					// These thumbnails also open through wpClick, which tells the two pages apart
					// by the thumbnail's grandparent name.
					re.AddComponent(typeof(BoxCollider));
					((clickable)re.AddComponent(typeof(clickable))).OnClick = wpClick;
					i++;
				}
				catch (System.Exception)
				{
					buff = null;
					break;
				}
			}
			
			SetupGuideButtons();
		}
	}

	/// <summary>
	/// 24 morph flags make six groups of four, and 50 collectables make the 10 by 5 grid.
	/// </summary>
	public void Reset()
	{
		MorphObjects = new bool[24];
		CollectObjects = new bool[50];
		Leafs = new bool[70];
	}

	public bool IsOpened
	{
		get {return CEopened;}
	}

	/// <summary>
	/// Marks the screen as opened from the menu, so Close returns to the main menu.
	/// </summary>
	public void Open ()
	{
		transform.GetChild(0).active = true;
		CEopened = true;
		openFromMenu = true;
	}

	public void OpenFromGameplay()
	{
		transform.GetChild(0).active = true;
		CEopened = true;
		openFromMenu = false;
	}

	/// <summary>
	/// Hides the screen; the main menu is reopened only when Open, not OpenFromGameplay, was the
	/// last call.
	/// </summary>
	public void Close()
	{
		transform.GetChild(0).active = false;
		CEopened = false;
		if (openFromMenu)
			MenuController.instance.Open();
	}

	/// <summary>
	/// If a sub-page was visible, returns to the main list; otherwise the main list was showing, so
	/// the screen fades and Close runs as the fade's callback.
	/// </summary>
	public void btnBack()
	{
		if (HideAllMenus())
		{
			transform.FindChild("back/main").active = true;
			currentPage = Pages.Menu;
		}
		else
			StartCoroutine(fade.instance.In(Close));
	}

	/// <summary>
	/// Hides all six sub-pages whatever their state and returns true if at least one of them was
	/// active; the main list is not among them.
	/// </summary>
	public bool HideAllMenus()
	{
		bool re = false;
		string[] names = new string[]{"wallpaper", "conceptart", "morph", "collectables", "encyclopedy", "guide"};
		for(int i = 0; i < names.Length; i++)
		{
			Transform go = transform.FindChild("back/" + names[i]);
			if (go.active)
				re = true;
			go.active = false;
		}
		return re;
	}

	public void btnIn(GameObject ob)
	{
		// Each main button needs a child named "hl" holding the highlight sprite.
		StartCoroutine(btnAnimation((tk2dSprite)ob.transform.FindChild("hl").GetComponent(typeof(tk2dSprite))));
	}

	/// <summary>
	/// Starts the highlight at alpha 0 and raises it by 4 per second up to 0.5, which takes 0.125
	/// seconds.
	/// </summary>
	public IEnumerator btnAnimation(tk2dSprite spr)
	{
		btnAnim = spr;
		btnAnim.color = new Color(btnAnim.color.r, btnAnim.color.g, btnAnim.color.b, 0);
		btnAnim.active = true;
		// The loop ends on the frame after btnAnim is cleared by btnOut or replaced by another
		// hover.
		while(spr == btnAnim)
		{
			spr.color = new Color(spr.color.r, spr.color.g, spr.color.b, Mathf.Clamp(spr.color.a + Time.deltaTime*4, 0, 0.5f));
			yield return null;
		}
	}

	public void btnOut()
	{
		if (!btnAnim)
			return ;
		btnAnim.active = false;
		btnAnim = null;
	}

	/// <summary>
	/// The clicked button's name must match a child of "back"; the wallpaper and concept art pages
	/// are only shown and need no setup.
	/// </summary>
	public void btnSelect(GameObject ob)
	{
		btnOut();
		HideAllMenus();

		transform.FindChild("back/main").active = false;
		transform.FindChild("back/" + ob.name).active = true;
		currentPage = Pages.Menu;

		switch (ob.name)
		{
			case "morph":
				currentPage = Pages.Morph;
				SetupMorph();
				break;

			case "collectables":
				currentPage = Pages.Collectables;
				// Update uses this frame to set the clip camera's viewport.
				frame = (tk2dSlicedSprite)transform.FindChild("back/collectables/clip").GetComponent(typeof(tk2dSlicedSprite));
				SetupCollectables();
				break;

			case "encyclopedy":
				currentPage = Pages.Encyclopedy;
				EncyclopedyUpdate();
				break;

			case "guide":
				currentPage = Pages.Guide;
				frame = (tk2dSlicedSprite)transform.FindChild("back/guide/clip").GetComponent(typeof(tk2dSlicedSprite));
				SetupGuide();
				break;
		}
	}

	/// <summary>
	/// The page is the thumbnail's grandparent name ("wallpaper" or "conceptart"); wallpapers come
	/// from the "_" subfolder when the camera aspect is 1.5 or less, so a 4:3 screen (1.33) uses it
	/// and 16:9 (1.78) does not.
	/// </summary>
	public void wpClick(GameObject ob)
	{
		string page = ob.transform.parent.parent.name;
		Vector2 screenSize = new Vector2(1366, 768);
		FileStream fileStream = null;
		BinaryReader binReader = null;
		byte[] iconData = null;
		Texture2D buff = null;
		string t = page == "conceptart" ? "/" :
			(
				Camera.mainCamera.aspect > 1.5f ? "/" : "/_/"
			);
		try
		{
			// For example, thumbnail "wp3" on a 16:9 screen gives
			// streamingAssets/CE/wallpaper/3.jpg.
			imagePath = Application.streamingAssetsPath + "/CE/" + page + t + ob.name.Substring(2, 1) + ".jpg";
			fileStream = new FileStream(imagePath, FileMode.Open, FileAccess.Read, FileShare.Read);
			fileStream.Seek(0, SeekOrigin.Begin);
			binReader	= new BinaryReader(fileStream);
			iconData = binReader.ReadBytes(10000000);

			buff = new Texture2D(1, 1);
			buff.LoadImage(iconData);
		}
		catch (System.Exception)
		{
			buff = null;
		}

		// Reaches the not-found branch only after an exception, because a Texture2D tests false
		// only when it is null.
		if (!buff)
			print(page + " not found");
		else
		{
			Vector2 size = new Vector2(buff.width, buff.height);
			GameObject re = tk2dSprite.CreateFromTexture(buff, tk2dSpriteCollectionSize.ForTk2dCamera(), new Rect(0, 0, size.x, size.y), size/2);
			re.transform.parent = transform.FindChild("back/" + page + "/big");

			re.transform.localPosition = new Vector3(0, 0, 0);
			re.transform.localScale = Vector3.one;

			re.name = "wp";
			re.layer = LayerMask.NameToLayer("GUI");
			
			// Scales the image so its height fills 768 units; a 1080-pixel-high image gets
			// 768/1080, about 0.711.
			float scale = screenSize.y/size.y;
			((tk2dSprite)re.GetComponent(typeof(tk2dSprite))).scale = new Vector2(scale, scale);
	
			// Clicking the enlarged image calls wallpaperClose.
			re.AddComponent(typeof(BoxCollider));
			((clickable)re.AddComponent(typeof(clickable))).OnClick = wallpaperClose;
	
			transform.FindChild("back/" + page + "/big").active = true;
		}
	}

	/// <summary>
	/// ob is the enlarged sprite under page/big, so its grandparent names the page whose big view
	/// is hidden.
	/// </summary>
	public void wallpaperClose(GameObject ob)
	{
		string page = ob.transform.parent.parent.name;
		Destroy(ob);
		transform.FindChild("back/" + page + "/big").active = false;
	}

	/// <summary>
	/// Writes the image as a BMP to the temp folder and sets it as the desktop wallpaper with Fill
	/// style; any failure is only printed.
	/// </summary>
	public void wpSet()
	{
		print("set wallpaper");
		FileStream fileStream = null;
		try
		{
			fileStream = new FileStream(imagePath, FileMode.Open, FileAccess.Read, FileShare.Read);
			System.Drawing.Image s = System.Drawing.Image.FromStream(fileStream);
			string tempPath = Path.Combine(Path.GetTempPath(), "wallpaper.bmp");
			s.Save(tempPath, System.Drawing.Imaging.ImageFormat.Bmp);
			Wallpaper.Set(tempPath, Wallpaper.Style.Fill);
		}
		catch (System.Exception)
		{
			print("can't set wallpaper");
		}
	}

	public void caSave_wp()
	{
		print("save wallpaper");
		// Takes the character just before ".jpg", so ".../3.jpg" gives "3" for the saved file's
		// name.
		string code = imagePath.Substring(imagePath.Length - 5, 1);
		FileStream fileStream = new FileStream(imagePath, FileMode.Open, FileAccess.Read, FileShare.Read);
		BinaryReader binReader	= new BinaryReader(fileStream);
		byte[] iconData = binReader.ReadBytes(10000000);

		// FileMode.Create replaces any earlier saved copy with the same number.
		FileStream filestream = File.Open(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + "/Elven_Legend_3_Wallpaper_" + code + ".jpg", FileMode.Create);
		BinaryWriter binwriter = new BinaryWriter(filestream);
		binwriter.Write(iconData);
		filestream.Close();
		iUI.instance.ShowNotification("UI.WallpaperSave");
	}

	public void caSave()
	{
		print("save concept art");
		string code = imagePath.Substring(imagePath.Length - 5, 1);
		FileStream fileStream = new FileStream(imagePath, FileMode.Open, FileAccess.Read, FileShare.Read);
		BinaryReader binReader	= new BinaryReader(fileStream);
		byte[] iconData = binReader.ReadBytes(10000000);

		FileStream filestream = File.Open(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + "/Elven_Legend_3_ConceptArt_" + code + ".jpg", FileMode.Create);
		BinaryWriter binwriter = new BinaryWriter(filestream);
		binwriter.Write(iconData);
		filestream.Close();
		iUI.instance.ShowNotification("UI.ConceptartSave");
	}

	/// <summary>
	/// Valid indexes are 1 to 24; an out-of-range index is only printed, and a valid one starts the
	/// object's Delete coroutine without touching MorphObjects.
	/// </summary>
	public void MorphClick (CEMorph ob)
	{
		if (ob.index < 1 || ob.index > 24)
			print("индекс вне диапазона: " + ob.index);
		else
			StartCoroutine(ob.Delete());
	}

	/// <summary>
	/// Counts set flags per group and writes "count/4" labels; flags at 0, 1 and 5 give ms[0]=2 and
	/// ms[1]=1, so m1 shows "2/4" and m2 "1/4".
	/// </summary>
	public void SetupMorph()
	{
		int i;

		int[] ms = new int[6];

		for(i = 0; i < MorphObjects.Length; i++)
			if (MorphObjects[i])
				ms[(int)(i/4)]++;

		Transform page = transform.FindChild("back/morph");
		tk2dTextMesh text;
		for(i = 0; i < 6; i++)
		{
			// Each label is the first child of the objects m1 to m6.
			text = (tk2dTextMesh)page.FindChild("m" + (i+1).ToString()).GetChild(0).GetComponent(typeof(tk2dTextMesh));
			text.text = ms[i].ToString() + "/4";
			text.Commit();
		}
	}

	/// <summary>
	/// The pin follows the mouse height, clamped to local -430..-20 (a 410-unit track), and the
	/// list scrolls 0 to 920 in proportion; a pin at -225 gives 205/410*920 = 460.
	/// </summary>
	public void collectablesDrag(Vector2 v)
	{
		float y = iUI.instance.camUI.ScreenToWorldPoint(Input.mousePosition).y;

		{ var pos = collectablesPin.position; pos.y = y; collectablesPin.position = pos; };
		{ var pos = collectablesPin.localPosition; pos.y = Mathf.Clamp(collectablesPin.localPosition.y, -430, -20); collectablesPin.localPosition = pos; };

		float p = -(collectablesPin.localPosition.y + 20)/410*920;

		{ var pos = collectablesScroll.localPosition; pos.y = p; collectablesScroll.localPosition = pos; };
	}

	public void Update()
	{
		if (!CEopened)
			return;
	
		// Scales the screen by Screen.height/768, so a 1080-pixel-high window gives about 1.406.
		float scale = 1/(768f/Screen.height);
		back.localScale = new Vector3(scale, scale, 1);

		float m = Input.GetAxis("Mouse ScrollWheel");

		if(m != 0)
		{
			if (currentPage == Pages.Collectables)
			{
				// One unit of wheel movement shifts the pin 50 world units; clamping and the
				// 410-to-920 mapping then match collectablesDrag.
				float p = collectablesPin.position.y + m*50;
				{ var pos = collectablesPin.position; pos.y = p; collectablesPin.position = pos; };
				float p1 = Mathf.Clamp(collectablesPin.localPosition.y, -430, -20);
				{ var pos = collectablesPin.localPosition; pos.y = p1; collectablesPin.localPosition = pos; };

				float o = -(collectablesPin.localPosition.y + 20)/410*920;
				{ var pos = collectablesScroll.localPosition; pos.y = o; collectablesScroll.localPosition = pos; };
			}
			else if (currentPage == Pages.Guide)
			{
				// A cursor left of x 525 scrolls the level menu; anywhere else scrolls the guide
				// content.
				if (cursor.pos().x < 525)
				{
					float p = guideMenuPin.position.y + m*50;
					{ var pos = guideMenuPin.position; pos.y = p; guideMenuPin.position = pos; };
					float p1 = Mathf.Clamp(guideMenuPin.localPosition.y, -550, -20);
					{ var pos = guideMenuPin.localPosition; pos.y = p1; guideMenuPin.localPosition = pos; };
	
					// The menu track of 530 units (-550..-20) maps to 2000 units of scrolling.
					float o = -(guideMenuPin.localPosition.y + 20)/530*2000;
					{ var pos = guideMenuScroll.localPosition; pos.y = o; guideMenuScroll.localPosition = pos; };
				}
				else
				{
					float p = guideContentPin.position.y + m*50;
					{ var pos = guideContentPin.position; pos.y = p; guideContentPin.position = pos; };
					float p1 = Mathf.Clamp(guideContentPin.localPosition.y, -430, -20);
					{ var pos = guideContentPin.localPosition; pos.y = p1; guideContentPin.localPosition = pos; };
	
					// The scroll range is how far the text reaches below its start, its offset
					// plus its height, minus 530; the content starts from a scroll position of
					// 250.
					float y = Mathf.Abs(guideContentTxt.transform.localPosition.y) + Mathf.Abs(guideContentTxt.renderer.bounds.extents.y*2) - 530;
					float o = 250 + -(guideContentPin.localPosition.y + 20)/410*y;
					{ var pos = guideContentScroll.localPosition; pos.y = o; guideContentScroll.localPosition = pos; };
				}
			}
		}

		if (!frame)
			return ;
		float ratioX = 1/(Screen.width/1366.0f);
		float ratioY = 1/(Screen.height/768.0f);
		// The frame size is multiplied by Screen.height/768; at 1080 pixels, a 600-unit frame
		// becomes about 844.
		Vector2 srsize = frame.dimensions/ratioY;
		float srx = frame.transform.position.x;
		float sry = frame.transform.position.y;

		int off = 20;
		float w = srsize.x - off;
		float h = srsize.y - off;
		// The viewport is centred on the frame and inset by 10 on each side, because the 20-unit
		// offset is split between opposite edges.
		clipCam.viewportRegion = new Vector4(-srsize.x/2 + srx + off/2, -srsize.y/2 + sry + off/2, w, h);
	}

	/// <summary>
	/// The level number is taken from the last two characters of the level name; names eight
	/// characters long add 40, so "07" fills index 6, or 46 with the offset. A parse failure or bad
	/// index is ignored, and the book is deleted either way.
	/// </summary>
	public void BookClick (CEBook ob)
	{
		int num = 0;
		bool isHC;

		try
		{
			isHC = LevelController.instance.LevelName.Length == 8;
			num = UnityBuiltins.parseInt(LevelController.instance.LevelName.Substring(LevelController.instance.LevelName.Length - 2, 2));
			CollectObjects[(isHC ? 40 : 0) + num - 1] = true;
		}
		catch(System.Exception)
		{
		}

		StartCoroutine(ob.Delete());
	}

	/// <summary>
	/// Child i+1/j+1 matches flag i*5+j, so row 3, column 2 is flag 11; the first child, shown only
	/// while the flag is false, marks an item not yet collected.
	/// </summary>
	public void SetupCollectables()
	{
		Transform c;
		tk2dSprite s;
		for (int i = 0; i < 10; i ++)
		{
			for (int j = 0; j < 5; j ++)
			{
				c = transform.FindChild("back/collectables/root/" + (i + 1) + "/" + (j + 1));
				s = (tk2dSprite)c.GetComponent(typeof(tk2dSprite));
				s.SetSprite(CollectObjects[i * 5 + j] ? "collectables_open" : "collectables_closed");
				c.GetChild(0).active = !CollectObjects[i * 5 + j];
			}
		}
	}

	/// <summary>
	/// Turns the unit's parent about y at 100 degrees per second in the current direction until
	/// btnEncyclopedyRotateUp sets unitRotating to 0.
	/// </summary>
	public IEnumerator EncyclopedyRotateAnim()
	{
		while(unitRotating != 0)
		{
			unit.parent.Rotate(0, Time.deltaTime*100*unitRotating, 0);
			yield return null;
		}
	}

	public void btnEncyclopedyRotateLeftDown() {
		unitRotating = -1;
		StartCoroutine(EncyclopedyRotateAnim());
	}

	public void btnEncyclopedyRotateRightDown() {
		unitRotating = 1;
		StartCoroutine(EncyclopedyRotateAnim());
	}

	public void btnEncyclopedyRotateUp() => unitRotating = 0;

	/// <summary>
	/// Wraps from the last unit back to 1.
	/// </summary>
	public void btnEncyclopedyNext() {
		unitId++;
		if (unitId > transform.FindChild("back/encyclopedy/content").GetChildCount())
			unitId = 1;
		EncyclopedyUpdate();
	}

	/// <summary>
	/// Wraps from unit 1 to the last child.
	/// </summary>
	public void btnEncyclopedyPrev() {
		unitId--;
		if (unitId == 0)
			unitId = transform.FindChild("back/encyclopedy/content").GetChildCount();
		EncyclopedyUpdate();
	}

	/// <summary>
	/// Hides the previous unit, shows the new one and resets the shared parent's rotation, so each
	/// unit starts unrotated; the name and info keys are built from unitId.
	/// </summary>
	public void EncyclopedyUpdate()
	{
		if (unit)
			unit.active = false;
		unit = transform.FindChild("back/encyclopedy/content/" + unitId);
		unit.active = true;

		tk2dTextMesh t;

		Quaternion q = unit.parent.localRotation;
		{ var angles = Vector3.zero; q.eulerAngles = angles; unit.parent.localRotation = q; };

		t = null;
		t = (tk2dTextMesh)transform.FindChild("back/encyclopedy/ui/name").GetComponent(typeof(tk2dTextMesh));
		t.text = LanguageManager_js.GetText("UI.CE.unit" + unitId + "name");
		t.Commit();

		t = (tk2dTextMesh)transform.FindChild("back/encyclopedy/ui/info").GetComponent(typeof(tk2dTextMesh));
		t.text = LanguageManager_js.GetText("UI.CE.unit" + unitId + "info");
		t.Commit();
	}

	public void guideMenuDrag(Vector2 v)
	{
		float y = iUI.instance.camUI.ScreenToWorldPoint(Input.mousePosition).y;

		{ var pos = guideMenuPin.position; pos.y = y; guideMenuPin.position = pos; };
		{ var pos = guideMenuPin.localPosition; pos.y = Mathf.Clamp(guideMenuPin.localPosition.y, -550, -20); guideMenuPin.localPosition = pos; };

		// Same pin-to-scroll mapping as the wheel path in Update: 530 units of track give 2000 of
		// scroll.
		float p = -(guideMenuPin.localPosition.y + 20)/530*2000;

		{ var pos = guideMenuScroll.localPosition; pos.y = p; guideMenuScroll.localPosition = pos; };
	}

	public void guideContentDrag(Vector2 v)
	{
		float ratio = 768f/Screen.height;

		float y = iUI.instance.camUI.ScreenToWorldPoint(Input.mousePosition).y;
		{ var pos = guideContentPin.position; pos.y = y; guideContentPin.position = pos; };
		{ var pos = guideContentPin.localPosition; pos.y = Mathf.Clamp(guideContentPin.localPosition.y, -430, -20); guideContentPin.localPosition = pos; };

		// Scales the text's rendered height by 768/Screen.height, then subtracts the 530 visible
		// units to get how far the content can scroll.
		float pb = Mathf.Abs(guideContentTxt.transform.localPosition.y) + Mathf.Abs(guideContentTxt.renderer.bounds.extents.y*2)*ratio - 530;
		float o = 250 + -(guideContentPin.localPosition.y + 20)/410*pb;

		{ var pos = guideContentScroll.localPosition; pos.y = o; guideContentScroll.localPosition = pos; };
	}

	/// <summary>
	/// Remembers the text of the hovered guide button.
	/// </summary>
	public void btnGuideIn(GameObject ob)
	{
		btnGuideSelect = (tk2dTextMesh)ob.transform.FindChild("text").GetComponent(typeof(tk2dTextMesh));
	}

	public void btnGuideOut()
	{
		if (!btnGuideSelect)
			return ;
		btnGuideSelect = null;
	}

	/// <summary>
	/// The button's name must be a number; it selects the level whose guide is then loaded.
	/// </summary>
	public void btnGuideClick(GameObject ob)
	{
		selectedGuideLevel = UnityBuiltins.parseInt(ob.name);
		SetupGuide();
	}

	/// <summary>
	/// Highlights the selected button in yellow and replaces the guide image and text. A missing
	/// img file leaves no picture, but the text still updates, and the scroll is reset to the top
	/// (pin at -20, content at 250).
	/// </summary>
	public void SetupGuide()
	{
		string s = selectedGuideLevel.ToString();
		foreach(tk2dTextMesh rt in transform.FindChild("back/guide/menu").GetComponentsInChildren(typeof(tk2dTextMesh), true))
			rt.color = (s == rt.transform.parent.name) ? Color.yellow : Color.white;

		Transform t00 = transform.FindChild("back/guide/content/i/img");
		if (t00)
		{
			Destroy(t00.gameObject);
			// Also destroys the sprite collection object that the old image sprite refers to, so
			// repeated reloads do not keep old collections.
			Destroy(((tk2dSprite)t00.GetComponent(typeof(tk2dSprite))).Collection.gameObject);
		}
		Vector2 dimension = new Vector2(578, 324);

		GameObject re = null;
		Texture2D buff = null;
		FileStream fileStream = null;
		BinaryReader binReader = null;
		byte[] iconData = null;
		try
		{
			fileStream = new FileStream(Application.streamingAssetsPath + "/CE/guide/img" + selectedGuideLevel.ToString() + ".jpg", FileMode.Open, FileAccess.Read, FileShare.Read);
			binReader = new BinaryReader(fileStream);
			iconData = binReader.ReadBytes(10000000);

			buff = new Texture2D(1, 1);
			buff.LoadImage(iconData);

			re = tk2dSprite.CreateFromTexture(buff, tk2dSpriteCollectionSize.ForTk2dCamera(), new Rect(0, 0, dimension.x, dimension.y), dimension/2);
			re.transform.parent = transform.FindChild("back/guide/content/i");

			re.transform.localPosition = Vector3.zero;
			re.transform.localScale = Vector3.one;
			re.name = "img";
			// Placed on the "scroll" layer, not the "GUI" layer used by the thumbnails.
			re.layer = LayerMask.NameToLayer("scroll");
		}
		catch (System.Exception)
		{
			buff = null;
		}

		tk2dTextMesh t;
		t = (tk2dTextMesh)transform.FindChild("back/guide/content/txt").GetComponent(typeof(tk2dTextMesh));
		t.text = LanguageManager_js.GetText("UI.CE.GUIDE.txt" + selectedGuideLevel);
		t.Commit();

		{ var pos = guideContentPin.localPosition; pos.y = -20; guideContentPin.localPosition = pos; };
		{ var pos = guideContentScroll.localPosition; pos.y = 250; guideContentScroll.localPosition = pos; };
	}

	/// <summary>
	/// Labels guide buttons by the number in their parent's name: 0 gets the tips text, 1-40 "level
	/// n", and anything higher "CE level n-40", so 43 reads as CE level 3.
	/// </summary>
	public void SetupGuideButtons()
	{
		foreach(tk2dTextMesh rt in transform.FindChild("back/guide/menu").GetComponentsInChildren(typeof(tk2dTextMesh), true))
		{
			int n = UnityBuiltins.parseInt(rt.transform.parent.name);
			if (n == 0)
				rt.text = LanguageManager_js.GetText("CE.Guide.Tips");
			else if (n <= 40)
				rt.text = LanguageManager_js.GetText("UI.level") + n;
			else
				rt.text = "CE " + LanguageManager_js.GetText("UI.level") + (n - 40);
		}
	}

	public void Main() {}
}
