/*
 * Plays a paged cutscene built from a prefab found in Resources by the name in selectedLevel, with
 * localized text and a voiceover per page. isPlayable sets selectedLevel, and Open hides the maps
 * and starts the theme. Open then waits for the fade to settle before Load instantiates the
 * prefab, whose children are the pages. Each OpenPage coroutine fades its page in until btnNext
 * changes page, then fades it out. The shared page, t and _opening fields tie the buttons to the
 * running coroutines. btnSkip, or stepping past the last page, fades out to the loading screen or,
 * after an outro, to the menu.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Cinematic system
/// </summary>
public class Cinematic : MonoBehaviour
{
	[System.NonSerialized]
	public static Cinematic instance = null;
	Transform back;
	/// <summary>
	/// Root of the instantiated cutscene prefab; each child is one page.
	/// </summary>
	Transform t;
	/// <summary>
	/// True during the first second of a page fade-in, and blocks btnNext meanwhile.
	/// </summary>
	bool _opening = false;
	public int page = 0;
	public int pageCount = 0;
	public string selectedLevel;
	/// <summary>
	/// Button whose "hl" highlight is lit, so only one is highlighted at a time.
	/// </summary>
	Transform btn;
	
	public virtual void Awake()
	{
		instance = this;
		back = transform.FindChild("back");
	}

	public virtual void Start()
	{
		// The true argument includes inactive children. Only texts that begin with "UI." are
		// treated as keys and replaced with translated text.
		foreach (tk2dTextMesh ob in GetComponentsInChildren(typeof(tk2dTextMesh), true))
		{								
			if (iUI.instance.Language == Language_js.Japanese)
				ob.font = iUI.instance.jpfont;
			
			if (ob.text.IndexOf("UI.") == 0)
			{
				ob.text = LanguageManager_js.GetText(ob.text);
				ob.Commit();				
			}

		}
		
		clickable btn = null;
		btn = (clickable)transform.FindChild("back/btnNext").GetComponent(typeof(clickable));
		btn.OnIn =  delegate (GameObject ob) { btnIn(ob); };
		btn.OnOut = delegate (GameObject ob) { btnOut(); };
		btn.OnClick = delegate (GameObject ob) { btnNext(); };		
		
		btn = (clickable)transform.FindChild("back/btnSkip").GetComponent(typeof(clickable));
		btn.OnIn =  delegate (GameObject ob) { btnIn(ob); };
		btn.OnOut = delegate (GameObject ob) { btnOut(); };
		btn.OnClick = delegate (GameObject ob) { btnSkip(); };
	}
		
	public virtual void btnIn(GameObject ob)
	{
			// Clears the old highlight before lighting the new button.
			if (btn != null ) btnOut();
			btn = ob.transform;
			((tk2dSprite)((Component)btn.FindChild("hl")).GetComponent(typeof(tk2dSprite))).color = ((tk2dSprite)((Component)btn.FindChild("hl")).GetComponent(typeof(tk2dSprite))).color = ((tk2dSprite)((Component)btn.FindChild("hl")).GetComponent(typeof(tk2dSprite))).color.WithAlpha((float) 1);
	}
	
	public virtual void btnOut()
	{
		if (btn != null) ((tk2dSprite)((Component)btn.FindChild("hl")).GetComponent(typeof(tk2dSprite))).color = ((tk2dSprite)((Component)btn.FindChild("hl")).GetComponent(typeof(tk2dSprite))).color = ((tk2dSprite)((Component)btn.FindChild("hl")).GetComponent(typeof(tk2dSprite))).color.WithAlpha((float) 0);
		btn = null;
	}	
	
	/// <summary>
	/// EVENT
	/// </summary>
	public virtual void btnNext()
	{
		if (_opening) return;
		// Voiceover names count from 1, so page 0 stops "Voiceover.L01.1". After the increment,
		// the OpenPage still running for the old page sees the change and fades out. With
		// pageCount 3, a click on page 2 makes page 3, which equals pageCount and leads to
		// skipping.
		bgMusic.inst.stop("Voiceover."+selectedLevel+"."+(page+1).ToString());
		page++;		
		if (page > pageCount) return;		
		if (page == pageCount) btnSkip(); else StartCoroutine(OpenPage());
	}	
	
	/// <summary>
	/// EVENT
	/// </summary>
	public virtual void btnSkip()
	{
		bgMusic.inst.stop("Voiceover."+selectedLevel+"."+(page+1).ToString());
		// Ignored while a fade is in progress, which prevents a double transition.
		if (!fade.instance.fading) 
			if (selectedLevel!="Outro" && selectedLevel!="OutroCE") StartCoroutine(fade.instance.In(_Loading));
			else StartCoroutine(fade.instance.In(_MenuOpen));		
	}
	
	/// <summary>
	/// EVENT
	/// </summary>
	public virtual void _Loading()
	{
		Loading.instance.Open();
	}

	/// <summary>
	/// EVENT
	/// </summary>
	public virtual void _MenuOpen()
	{
		Close();
		MenuController.instance.Open();
	}
	
	public virtual void Update()
	{
		// Screen.height/768, e.g. 1.40625 at 1080 pixels. The prefab gets the inverse factor of
		// 768/height in Load and OpenPage.
		float scale = 1 / (768f / Screen.height);
		back.localScale = new Vector3(scale, scale, 1);
	}
	
	public virtual void OnEnable()
	{
	}
	public virtual void OnDisable()
	{
	}

	/// <summary>
	/// Start cinematic.
	/// </summary>
	public virtual void Open()
	{		
		((tk2dTextMesh)((Component)transform.FindChild("back/text")).GetComponent(typeof(tk2dTextMesh))).text = string.Empty;
		((tk2dTextMesh)((Component)transform.FindChild("back/text")).GetComponent(typeof(tk2dTextMesh))).Commit();
				
		transform.GetChild(0).active = true;
		MapController.instance.Close();		
		if (GameModes.instance.CE) CEMapController.instance.Close();
		
		bgMusic.inst.play("el2_cutscenes_theme", true);
		
		StartCoroutine(WaitAndLoad());
	}
	
	public virtual IEnumerator WaitAndLoad()
	{		
		while (fade.instance.state != 0) yield return null;		
		Load();			
	}
	
	public virtual void Load()
	{
		GameObject ob = (GameObject)Resources.Load("Prefabs/Cinematic/"+selectedLevel, typeof(GameObject));
		// With no prefab the panel stays open with no pages and no text.
		if (!ob) { Debug.Log("Try to load cutscene, but not found"); return; }
			
		t = ((GameObject)Instantiate(ob)).transform;
		t.parent = transform.FindChild("back/back");
		t.localPosition = new Vector3(0, 0, -1);
		float scale = 768f / Screen.height;
		t.localScale = new Vector3(scale, scale, 1);
		
		page = 0;
		pageCount = t.GetChildCount();
		StartCoroutine(OpenPage());
	}
	
	public virtual IEnumerator OpenPage()
	{
		tk2dTextMesh txt = (tk2dTextMesh)((Component)transform.FindChild("back/text")).GetComponent(typeof(tk2dTextMesh));
		// Page 0 of "L01" reads the key "Cinematic.L01.0".
		txt.text = LanguageManager_js.GetText("Cinematic."+selectedLevel+"."+page.ToString());
		txt.Commit();
		
		// cp keeps the page this coroutine serves, so the loop ends once btnNext moves page on.
		int cp = page;
		if (!t) yield break;
		if (!t.GetChild(cp)) yield break;
		
		((Component)t.GetChild(cp)).active = true;
		Component[] sprites = ((Component)t.GetChild(cp)).GetComponentsInChildren(typeof(SpriteRenderer), true);
		
		//opening
		float tmr = 0;		
		float scale=0;
		while (cp == page)
		{
			if (!t) yield break;
			scale = 768f / Screen.height;
			t.localScale = new Vector3(scale, scale, 1);
			tmr += Time.deltaTime;
			// Lerp clamps, so alpha stays at 1 after the first second until the page changes.
			_opening = tmr < 1;
			
			foreach (SpriteRenderer ob in sprites)
				ob.color = ob.color.WithAlpha(Mathf.Lerp(0, 1, tmr));	
  		   	
			yield return null;
		}
		
		//closing		
		tmr = 0;
		while (tmr < 1)
		{
			if (!t) yield break; 
			scale = 768f / Screen.height;
			t.localScale = new Vector3(scale, scale, 1);
			tmr += Time.deltaTime;
			
			// Sprites are checked each frame because the prefab may be destroyed while the
			// fade-out runs.
			foreach (SpriteRenderer ob in sprites) 			
				if (ob) ob.color = ob.color.WithAlpha(Mathf.Lerp(1, 0, tmr));	
  		   	
			yield return null;
		}

		//Finish		
		if (t)
		{
			if (t.GetChild(cp)) ((Component)t.GetChild(cp)).active= false;
			// When the last page has been passed, the whole prefab is removed after its fade-out.
			if (page==pageCount) Destroy(((Component)t).gameObject);
		}
		
			
	}
		
	public virtual bool isPlayable(string name)
	{
		selectedLevel = name;
		// selectedLevel is set even when the name is not playable.
		return (selectedLevel == "L01" || selectedLevel == "L09" || selectedLevel == "L17" || selectedLevel=="L25" || selectedLevel=="L33" || selectedLevel=="Outro" || selectedLevel=="el3ceL01" || selectedLevel=="OutroCE");
	}
	
	public virtual void Close()
	{
		if (t) Destroy(((Component)t).gameObject);
		bgMusic.inst.stop("el2_cutscenes_theme");
		transform.GetChild(0).active = false;
		// The in-game UI is re-enabled for every level except the outros.
		if (selectedLevel != "Outro" && selectedLevel != "OutroCE") iUI.instance.Enable();
	}
}
