/*
 * Loads dialogue speeches from a language-specific XML file in streaming assets and shows them one
 * phrase at a time in a tk2d text box, with a speaker portrait on the left or right. Show picks
 * the first unasked speech with the given name and AnimShow fades the frame in. Next advances
 * phrases on click; at the end of a speech it notifies Cutscenes, then either chains to the speech
 * named in next through CinemaShow or fades out through AnimClose. The fields _show and _animavain
 * block input until the fade-in and the portrait slide-ins finish. Speech is the data holder for
 * one entry.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Collections.Generic;
using System;

//Base script for Dialogues
[System.Serializable]
public class Dialogue : MonoBehaviour {

	#region FIELDS

	/// <summary>
	/// Assigned in Awake, so it refers to the most recently awakened Dialogue.
	/// </summary>
	[System.NonSerialized]
	public static Dialogue instance;

    public List<Speech> Speeches = new List<Speech>();				//3 Dados de las Speechs
	/// <summary>
	/// Index of the next phrase Next will display; after Show it is one past the phrase on screen.
	/// </summary>
	private int _currentPhrase = 0;									//Contador de Frases mostradas
	private Speech _currentSpeech = null;							//Speech mostrada

	private Transform _bg;											// Fondo de textbox

	private tk2dTextMesh _text;										// Texto de la frase actual

    private bool direction;
	private int AvatarPos = 0;										// De que lado mostrar

	private bool hlavatars = false;
	private Transform p_up;
	private Transform p_down;

	/// <summary>
	/// Becomes true only when AnimShow's fade completes, and is reset by FastClose and AnimClose;
	/// Next ignores clicks while it is false.
	/// </summary>
	private bool _show = false;										// Indica si la caja de dialogo ya ha sido mostrada

	/// <summary>
	/// Counts AnimAvaIn coroutines still running; Next does nothing while it is nonzero.
	/// </summary>
	private int _animavain = 0;

	/// <summary>
	/// Skip button under the pointer, set by btnIn and cleared by btnOut.
	/// </summary>
	private Transform btn;
	#endregion

	#region MONOBEHAVIOUR
	public void Awake() 
	{
		instance = this;
		
		// Awake needs the children window, window/frame/text, window/frame/bg and window/btnSkip,
		// plus a parent whose own parent has a child named cinema_skip.
		_bg = transform.FindChild("window");
		_text = (tk2dTextMesh)_bg.FindChild("frame/text").GetComponent(typeof(tk2dTextMesh));

		clickable clck = (clickable)_bg.FindChild("frame/bg").GetComponent(typeof(clickable));
		// A click anywhere on the frame background advances the dialogue.
		clck.OnClick = _ => Next();

		//Скип
		clck = (clickable)_bg.FindChild("btnSkip").GetComponent(typeof(clickable));

        (clck as clickable).OnDown = _ => btnDown();
        (clck as clickable).OnUp = _ => btnUp();
        (clck as clickable).OnIn = btnIn;
        (clck as clickable).OnOut = _ => btnOut();

		(clck as clickable).OnClick = _ => Skip();

		p_up = transform.parent;
		p_down = p_up.parent.FindChild("cinema_skip");
	}

	public void Update ()
	{
		// Scales the UI against a 768-pixel reference height: a 1536-pixel screen gives 2 and a
		// 384-pixel screen gives 0.5. This is recomputed every frame.
		var scale = 1/(768f/Screen.height);
		p_up.localScale = new Vector3(scale, scale, 1);
		p_down.localScale = new Vector3(scale, scale, 1);
	}

    public virtual void btnIn(GameObject ob)
    {
        // Moving from one button to another clears the old highlight first.
        if (btn) btnOut();
        btn = ob.transform;
        tk2dSprite hl = (tk2dSprite)btn.FindChild("hl").GetComponent(typeof(tk2dSprite));
        Color col = hl.color;
        // The highlight is shown by raising the hl sprite's alpha to 1 and hidden by lowering it
        // to 0.
        col.a = 1;
        hl.color = col;
    }

    public virtual void btnOut()
    {
        if (btn)
        {
            tk2dSprite hl = (tk2dSprite)btn.FindChild("hl").GetComponent(typeof(tk2dSprite));
            Color col = hl.color;
            col.a = 0;
            hl.color = col;
        }
        btn = null;
    }

	public void Start()
	{
		_show = false;
	}

	#endregion

    public virtual void btnDown()
    {
        // Pressing shrinks the hovered button to 90%, and btnUp restores it.
        if (btn) btn.localScale = new Vector3(0.9f, 0.9f, 1);
    }

    public virtual void btnUp()
    {
        if (btn) btn.localScale = new Vector3(1f, 1f, 1);
    }
	#region XML


    public virtual IEnumerator LoadXml(Language_js lng)
    {
		XmlDocument xml = new XmlDocument();
		
		string filePath = (System.IO.Path.Combine(Application.streamingAssetsPath,
			     "Dialogues_" + lng + ".xml"));
		
		string result = string.Empty;
		
		WWW www = null;
		// When streamingAssetsPath is a URL, the file is fetched with WWW and the coroutine yields
		// until the download ends; otherwise it is read from disk.
		if (filePath.Contains("://"))
		{
			www = new WWW(filePath);															// Con el link
			yield return www;
		}
			try
			{
                // One buffer is reused for every speech and cleared after each one, so phrases
                // never carry over to the next speech.
                var _phrase = new UnityScript.Lang.Array();
				if (www != null) xml.LoadXml(www.text);
				else xml.Load(filePath);
				
				// The root element is Speeches; each speech needs the name, persona and next
				// attributes, and pos is optional. Only XmlException is caught.
				XmlNode _globalNode = xml.SelectSingleNode("Speeches");
				
				
				foreach (XmlNode _speechNodes in _globalNode.SelectNodes("speech"))				//Buscamos todos los hijos
				{
					
					Speech _speech = new Speech();
					string _spName = _speechNodes.Attributes.GetNamedItem("name").Value;
					string _spPers = _speechNodes.Attributes.GetNamedItem("persona").Value;				//Валуе пersonaje
					string _spNext = _speechNodes.Attributes.GetNamedItem("next").Value;
					
					foreach(XmlNode _phraseNodes in _speechNodes.SelectNodes("phrase")){
						// The marker #n inside a phrase becomes a line break.
						_phrase.Add(_phraseNodes.Attributes.GetNamedItem("text").Value.Replace("#n", System.Environment.NewLine));
					}
					
					XmlNode _pos = _speechNodes.Attributes.GetNamedItem("pos");

					// A pos of "r" gives right; any other value, or a missing attribute, gives
					// left.
					_speech.SetSpeech(_spName, _spPers, (string[])_phrase.ToBuiltin(typeof(string)), _spNext, _pos != null && _pos.Value == "r" ?  Speech.Pos.right : Speech.Pos.left);

                    _phrase.Clear();

                    // Entries are appended, so a second load adds duplicates, and Show takes the
                    // first unasked match.
                    Speeches.Add(_speech);
				}	

			}
			catch (XmlException e)
			{
				print(e);
			}
	}

    public virtual void Clear()
    {
        // Resetting asked lets Show find these speeches again.
        foreach (Speech sp in Speeches) sp.asked = false;
    }
	#endregion

    public virtual void Show(string sp)
    {
        Show(sp, 0, false);
    }

    public virtual void CinemaShow(string sp)
    {
        try
        {
            // The level number comes from the last two characters of LevelName, and the background
            // changes every 8 levels: level 8 gives (7/8)+1 = bg1, level 9 gives bg2. Names of
            // length 8 always use bg1. Parse failures are swallowed and leave the background
            // unchanged.
            int lvl = int.Parse(LevelController.instance.LevelName.Substring(LevelController.instance.LevelName.Length - 2, 2));
            if (LevelController.instance.LevelName.Length == 8)
                (_bg.FindChild("frame/img").GetComponent(typeof(tk2dSprite)) as tk2dSprite).SetSprite("bg1");
            else
                (_bg.FindChild("frame/img").GetComponent(typeof(tk2dSprite)) as tk2dSprite).SetSprite("bg"+((lvl-1)/8+1));
        }
        catch (Exception)
        {
        }
        // Cinema mode does not mark the speech asked, so chained speeches can be replayed.
        Show(sp, 0, true);
        // An empty first argument tells Cutscenes that sp is starting rather than ending.
        Cutscenes.instance.DialogEvents(string.Empty, sp);
    }

	/// <summary>
	/// Method called to show the dialogue.
	/// </summary>
	public virtual void Show(string sp, int from, object cinema)
    {
        Speech _sp = null;

        // With duplicate names, each non-cinema Show uses up one entry, so later calls reach later
        // duplicates.
        foreach(Speech _s in Speeches)
            if (_s.speech == sp && !_s.asked)
            {
                _sp = _s;
                break;
            }

		if (_sp == null)										//Si no se ha encontrado la speech retornamos
			return;
		
		if (_sp.count == 0)										//Si la speech no tiene frases retornamos
			return;
		
		_currentSpeech = _sp;
		
		// Convert.ToBoolean turns a null cinema into false.
		if(!Convert.ToBoolean(cinema)) _currentSpeech.asked = true;

        // A left speaker uses avatar1 and flips text_back to x scale -1; a right speaker uses
        // avatar2 with x scale 1. A portrait slides in only if it is not already active, and the
        // other one stays visible.
        if (_currentSpeech.pos == Speech.Pos.left){
            if (!_bg.FindChild("frame/avatar1").active)
	            StartCoroutine( AnimAvaIn(_bg.FindChild("frame/avatar1")));
            (_bg.FindChild("frame/avatar1").GetComponent(typeof(tk2dSprite)) as tk2dSprite).SetSprite(_currentSpeech.person);
			_bg.FindChild("frame/text_back").localScale = new Vector3(-1, _bg.FindChild("frame/text_back").localScale.y, _bg.FindChild("frame/text_back").localScale.z);
		}else{
			if (!_bg.FindChild("frame/avatar2").active)
	            StartCoroutine( AnimAvaIn(_bg.FindChild("frame/avatar2")));
            (_bg.FindChild("frame/avatar2").GetComponent(typeof(tk2dSprite)) as tk2dSprite).SetSprite(_currentSpeech.person);
			_bg.FindChild("frame/text_back").localScale = new Vector3(1, _bg.FindChild("frame/text_back").localScale.y, _bg.FindChild("frame/text_back").localScale.z);
		}
		
		AvatarPos++;
		_bg.active = true;
		// from must lie in 0..count-1, or the phrase lookup below throws.
		_currentPhrase = from;

		_text.text = _currentSpeech.phrases[_currentPhrase];
		_text.Commit();

        _currentPhrase++;		
        
		// AnimShow exits at once if the box is already shown, so a chained speech only swaps the
		// text.
		StartCoroutine( AnimShow() );
	}

	#region ANIM
    public virtual IEnumerator AnimAvaIn(Transform t)
    {
        _animavain++;
        t.active = true;
        tk2dSprite spr = t.GetComponent(typeof(tk2dSprite)) as tk2dSprite;
		// avatar1 moves from x -430 toward -400 and avatar2 from 430 toward 400. The timer reaches
		// 1 in about half a second and the lerp uses sin(tmr), so the last step lands near ±405
		// (sin 1 ≈ 0.84).
		int pos = t.name == "avatar1" ? -1 : 1;

		var tmr = 0f;
        while (tmr < 1f)
        {
            tmr += Time.deltaTime * 2f;

            var x = t.localPosition;
            x.x = Mathf.Lerp(430 * pos, 400 * pos, Mathf.Sin(tmr));
            t.localPosition = x;
			
            // Eases the alpha along a quarter sine, reaching 1 when tmr reaches 1.
            var alpha = Mathf.Sin(Mathf.Lerp(0, Mathf.PI / 2f, tmr));
            var col = spr.color;
            col.a = alpha;
            spr.color = col;
            yield return null;
        }
        _animavain--;
	}

	public virtual IEnumerator AnimShow()
	{
		if (_show) {
			yield break;
		}
		
		var frame = transform.FindChild("window/frame");
		var frames = frame.GetComponentsInChildren(typeof(tk2dBaseSprite),true);
		
		frame.active = true;

		var tmr = 0f;

		while (tmr < 1f)
		{
			tmr += Time.deltaTime * 2f;

		    {
		        var v = frame.position;
		        v.z = -21;
		        frame.position = v;
		    }

		    foreach(var obj in frames){
				// Portrait sprites are skipped here because AnimAvaIn sets their alpha.
				if (((tk2dBaseSprite)obj).name.Length>6 && ((tk2dBaseSprite)obj).name.Substring(0,6) == "avatar")
				{
					continue;
				}
		    	var alpha = Mathf.Lerp(0, 1, tmr);
	            var col = ((tk2dBaseSprite)obj).color;
	            col.a = alpha;
				((tk2dBaseSprite)obj).color = col;
			}

            {
                var alpha = Mathf.Lerp(0, 1, tmr);
                var col = _text.color;
                col.a = alpha;
                _text.color = col;
            }

			yield return null;
		}
		// Set only after the fade, so clicks made during the fade-in are dropped.
		_show = true;
	}
	#endregion

	#region CHANGING FRASES
    public virtual void Next()
    {
        if (!_show)
            return;

		if (_animavain!=0)return;
		
		//Comparamos con la cantidad maxima de frases
		if (_currentPhrase < _currentSpeech.count)
        {
			_text.text = _currentSpeech.phrases[_currentPhrase++];
			_text.Commit();
		}
		else
        {												//Mostramos la proxima Speech
			// Cutscenes receives the finished speech and its successor, which is empty for the
			// last one.
			Cutscenes.instance.DialogEvents(_currentSpeech.speech, _currentSpeech.next);
			if(_currentSpeech.next != string.Empty)
				CinemaShow(_currentSpeech.next);				//Llamamos al metodo que nos muestra la EM siguiente
            else
                Close();										//Llamamos al metodo que oculta la caja de texto
        }
	}
	
	public virtual void Skip()
	{
		// Next moves to the end of the speech. If Next returns early because the box is still
		// fading in, the index stays at count, so the next click ends the speech.
		_currentPhrase = _currentSpeech.count;
		Next();
	}

    public virtual void FastClose()
    {
        // Hides the box at once, with no fade and no PreCheckWin call; sprite alphas are left as
        // they were.
        _bg.active = false;
        _show = false;
		AvatarPos = 0;
		_bg.FindChild("frame/avatar1").active = false;
		_bg.FindChild("frame/avatar2").active = false;
    }

    public virtual void Close()
    {
        StartCoroutine(AnimClose());
    }

    /// <summary>
    /// Unlike AnimShow, this fades every sprite including the portraits, then deactivates the
    /// frame, resets the state and calls Tasks.instance.PreCheckWin.
    /// </summary>
    public virtual IEnumerator AnimClose()
    {
		var frame = transform.FindChild("window/frame");
		var frames = frame.GetComponentsInChildren(typeof(tk2dBaseSprite),true);
		
		var tmr = 0f;
        while (tmr < 1f)
        {
            tmr += Time.deltaTime * 2f;

		    {
		        var v = frame.position;
		        v.z = -21;
		        frame.position = v;
		    }

		    for(int i = 0;i < frames.Length; i++)
			{
		    	var alpha = Mathf.Lerp(1, 0, tmr);
	            var col = ((tk2dBaseSprite)frames[i]).color;
	            col.a = alpha;
				((tk2dBaseSprite)frames[i]).color = col;
			}

            {
                var alpha = Mathf.Lerp(1, 0, tmr);
                var col = _text.color;
                col.a = alpha;
                _text.color = col;
            }

			yield return null;
		}

		frame.active = false;
		_bg.active = false;
		AvatarPos = 0;
        Tasks.instance.PreCheckWin(null);
		_bg.FindChild("frame/avatar1").active = false;
		_bg.FindChild("frame/avatar2").active = false;
		_show = false;
	}
	#endregion
	
	public virtual bool IsShown()
	{
		// Stays true from Show until the close finishes, fades included.
		return _bg.active;	
	}
}

/// <summary>
/// Holds one parsed speech: its id, the speaker sprite name, its phrases, the id of the speech that
/// follows, and the side it is shown on. The asked flag is used by Show.
/// </summary>
[System.Serializable]
[SerializeAll]
public class Speech {
	
	public enum Pos {left, right};
	#region FIELDS
	private string _speech;						//ID de la speech
	private bool _asked = false;						//Si ya ha sido preguntada
	
	private string _person;
	private string _next;
	private string[] _phrases;					// Frases que se van a mostrar
	private Pos _pos;
	#endregion
	
	#region STATIC FUNCTIONS
	public virtual void SetSpeech(string sp, string person,string[] ph, string next, Pos pos)
    {
		_speech = sp; 		
		_person = person;
		_phrases = ph;
		_next = next;
		_pos = pos;
	}
	#endregion
	
	#region GETTERS/SETTERS
	public virtual string speech{
		get{ return _speech;}
	}
	
	public virtual string person{
		get{ return _person;}
	}
	
	public virtual string next{
		get{ return _next;}
	}
	
	public virtual string[] phrases{
		get{ return _phrases;}
	}
	
	public virtual int count{
		// Works only after SetSpeech has supplied the phrase array.
		get{ return _phrases.Length;}
	}
	
	public virtual bool asked{
		get{ return _asked;}
		set{_asked = value;}
	}
	
	public virtual Pos pos{
		get{ return _pos;}
	}

	#endregion
}
