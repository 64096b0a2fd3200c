/*
 * Runs the main menu: the logo splash, the intro video with timed captions, audio preloading,
 * localizing the menu text and wiring the menu buttons to windows and screens. Open calls Splash,
 * which runs the AnimateSplash coroutine only on its first call. That coroutine shows each logo in
 * turn, turns the last logo sprite into the video surface, waits for PreloadAudio, and then
 * reveals the menu and sets MenuOpen. Start localizes the text and stacks the visible buttons.
 * Update rescales the "back" root each frame, and the button handlers fade into the map, capital
 * or CE screens.
 */
using System;
using System.IO;
using System.Collections;
using UInt8 = System.Byte;
using UInt16 = System.UInt16;
using UInt32 = System.UInt32;
using UInt64 = System.UInt64;
using UnityEngine;
using UnityScript.Lang;
[System.Serializable]
public class MenuController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other scripts can reach this menu as a single shared instance.
    /// </summary>
    [NonSerialized]
    public static MenuController instance;
    /// <summary>
    /// Cached "back" child, used from Awake onward for child lookups and resized every frame by
    /// Update.
    /// </summary>
    private Transform back;
    /// <summary>
    /// Button currently held down, stored by btn_down and cleared by btn_up.
    /// </summary>
    private Transform btn;
    /// <summary>
    /// Becomes true on the first Splash call and is never reset, so the splash runs at most once.
    /// </summary>
    private bool splash;
    /// <summary>
    /// Set by SplashClose when a logo is clicked and cleared before each logo, so a click shortens
    /// only the current logo's hold.
    /// </summary>
    private bool splash_click;
    /// <summary>
    /// Caption text under the intro video, filled in by ShowTitle.
    /// </summary>
    private tk2dTextMesh t_txt;
    // file,time,title,play flag,wait,hideflag
    private object[][] video_titles = new object[][]{new object[]{"intro", 1.0f, "videotitle.intro1", false, 5.0f, false}, new object[]{"intro", 8.0f, "videotitle.intro2", false, 6.0f, false}, new object[]{"intro", 15.0f, "videotitle.intro3", false, 7.0f, true}};
    /// <summary>
    /// When false, Splash skips the logos and video and goes straight to the menu music.
    /// </summary>
    public bool showLogo;
    public MovieTexture intro;
    public MovieTexture outro;
    public int depth;
    private bool _menuOpen;
    /// <summary>
    /// True while PreloadAudio runs; AnimateSplash waits on it before it closes the intro.
    /// </summary>
    private bool preloadingAudio;
    /// <summary>
    /// Clip names handed to SoundManager.PreloadAudio while the intro plays.
    /// </summary>
    private string[] preloadSounds = new string[]{"el2_main_menu_theme", "button_over", "button", "map_ambient", "forest", "el2_cutscenes_theme", "el2_music_track2", "el2_dialogs_theme", "level_start", "block_error", "door_open", "running", "pickupres", "door_close", "collectres", "worker_logging", "tawnhall", "end_blocker_remove", "queue", "bonusaccessable", "rain", "renew", "fillbar", "bonuson", "bonusoff", "aerin_voice1", "aerin_spell", "taskfinished", "win_music", "firework", "el2_music_track3", "aerin_voice2", "item_window", "item_assemble_window", "repair", "building_complete", "farm", "drop_resource", "worker_water", "mirtessa_house", "mortessa_voice1", "mirtessa_spell", "gryphon_voice1", "beastaway", "loststar", "mine", "hurryup", "loser", "mortessa_voice3", "treant", "well", "destroy_steam_machine", "mortessa_voice2", "sawmill", "market"};
    #pragma warning disable 162
    /// <summary>
    /// Caches the back root and the intro caption, and points the five crystal hotspots c1 to c5 at
    /// crystalClick. Awake runs before Start and Update, so back is ready by the time they use it.
    /// </summary>
    public virtual void Awake()
    {
        instance = this;
        this.back = this.transform.FindChild("back");
        this.t_txt = (tk2dTextMesh)GameObject.Find("/Intro").transform.FindChild("bottom/txt").GetComponent(typeof(tk2dTextMesh));
        ((clickable)this.back.FindChild("cheats/c1").GetComponent(typeof(clickable))).OnClick = this.crystalClick;
        ((clickable)this.back.FindChild("cheats/c2").GetComponent(typeof(clickable))).OnClick = this.crystalClick;
        ((clickable)this.back.FindChild("cheats/c3").GetComponent(typeof(clickable))).OnClick = this.crystalClick;
        ((clickable)this.back.FindChild("cheats/c4").GetComponent(typeof(clickable))).OnClick = this.crystalClick;
        ((clickable)this.back.FindChild("cheats/c5").GetComponent(typeof(clickable))).OnClick = this.crystalClick;
    }

    #pragma warning restore 162
    public virtual bool MenuOpen
    {
        get
        {
            return this._menuOpen;
        }
        set
        {
            this._menuOpen = value;
        }
    }

    /// <summary>
    /// The number comes from the object's name after its first character, so "c3" opens crystal 3.
    /// </summary>
    public virtual void crystalClick(GameObject ob)
    {
        int i = UnityBuiltins.parseInt(ob.name.Substring(1));
        this.StartCoroutine(windowCrystall.instance.ShowCrystall(i));
    }

    /// <summary>
    /// Returns true only on the first call, after starting either the animated splash or the direct
    /// music start. Later calls return false and do nothing, and Open uses that false to start the
    /// music and save the score itself.
    /// </summary>
    public virtual bool Splash()
    {
        bool ret;
        if (this.splash)
        {
            ret = false;
        }
        else
        {
            this.splash = true;
            if (this.showLogo)
            {
                this.StartCoroutine(this.AnimateSplash());
            }
            else
            {
                bgMusic.inst.play("el2_main_menu_theme", true);
                // Players.Add runs here only when lateAdd is set, which waits for the menu to be
                // shown.
                if (Players.instance.lateAdd)
                {
                    Players.instance.Add();
                }
            }
            ret = true;
        }
        return ret;
    }

    /// <summary>
    /// Loads numbered logos from StreamingAssets/Logo, then shows each one over a fade from black.
    /// The last logo's sprite is reused to show the intro video. The menu is revealed only after
    /// the video ends and preloading finishes.
    /// </summary>
    public virtual IEnumerator AnimateSplash()
    {
        Transform block;
        // BLACK covers the screen while the files load.
        block = this.transform.FindChild("back/BLACK");
        block.gameObject.active = true;
        // Logo art size. Half of it, (683, 384), is the anchor, so each sprite is centered.
        Vector2 texs = new Vector2(1366, 768);
        int id = 1;
        UnityScript.Lang.Array texts = new UnityScript.Lang.Array();
        WWW wwwResult = null;
        Texture2D text = null;
        FileStream sourceStream = null;
        BinaryReader reader = null;
        byte[] bin = null;
        // Tries logo1.png, logo2.png and so on, and stops at the first file that fails to open. If
        // logo1 fails, the list is empty and the method ends by opening the menu with no video, no
        // preload and no music.
        while (true)
        {
            try
            {
                sourceStream = new FileStream(Application.streamingAssetsPath + "/Logo/logo" + id + ".png", FileMode.Open, FileAccess.Read, FileShare.Read);
                reader = new BinaryReader(sourceStream);
                // Reads at most 10,000,000 bytes of each file.
                bin = reader.ReadBytes(10000000);
                text = new Texture2D(1, 1);
                text.LoadImage(bin);
            }
            catch (Exception)
            {
                text = null;
                break;
            }
            texts.Add(text);
            id++;
        }
        block.gameObject.active = false;
        id = 1;
        IEnumerator  enumerator = UnityRuntimeServices.GetEnumerator(texts);
        while (enumerator.MoveNext())
        {
            text = (Texture2D) enumerator.Current;
            this.splash_click = false;
            // The sprite is created from the full 1366x768 rect, so the logo image is expected at
            // that size.
            GameObject someTextPlane = tk2dSprite.CreateFromTexture(text, tk2dSpriteCollectionSize.ForTk2dCamera(), new UnityEngine.Rect((float)0, (float)0, texs.x, texs.y), texs / 2);
            UnityRuntimeServices.Update(enumerator, text);
            someTextPlane.transform.parent = this.transform;
            someTextPlane.transform.localPosition = new Vector3(0, 0, -130);
            someTextPlane.name = "!SPLASH";
            someTextPlane.layer = LayerMask.NameToLayer("GUI");
            // The collider lets the click reach the clickable component, which calls SplashClose.
            someTextPlane.AddComponent(typeof(BoxCollider));
            ((clickable)someTextPlane.AddComponent(typeof(clickable))).OnClick = ob => this.SplashClose();
            tk2dBaseSprite tsprite = (tk2dBaseSprite)someTextPlane.GetComponent(typeof(tk2dBaseSprite));
            // Starts black and is faded up to white tint over one second.
            tsprite.color = UnityEngine.Color.black;
            float size = 0;
            BoxCollider coll = (BoxCollider)someTextPlane.GetComponent(typeof(BoxCollider));
            float tmr = 0;
            while (tmr < 1)
            {
                tmr += Time.deltaTime;
                tsprite.color = new Color(tmr, tmr, tmr, 1);
                // Uses the larger ratio so the logo covers the screen. At 1920x1080 that is
                // max(1.406, 1.406), so about 1.406.
                size = Mathf.Max((float)Screen.width / texs.x,(float)Screen.height/texs.y);
                someTextPlane.transform.localScale = new Vector3(size, size, 1);
                yield return null;
            }
            tmr = 0;
            // Holds the logo for two seconds, or less if it is clicked.
            while ((tmr < 2) && (!this.splash_click))
            {
                tmr += Time.deltaTime;
                size = Mathf.Max((float)Screen.width / texs.x,(float)Screen.height / texs.y);
                someTextPlane.transform.localScale = new Vector3(size, size, 1);
                yield return null;
            }
            tmr = 1;
            while (tmr > 0)
            {
                tmr -= Time.deltaTime;
                tsprite.color = new Color(tmr, tmr, tmr, 1);
                size = Mathf.Max((float)Screen.width / texs.x,(float)Screen.height / texs.y);
                someTextPlane.transform.localScale = new Vector3(size, size, 1);
                yield return null;
            }
            // id counts the logos shown. When it equals the list length this is the last logo, and
            // its sprite stays alive as the video surface instead of being destroyed.
            if (id == texts.length)
            {
                Transform intro = GameObject.Find("/Intro").transform;
                Transform btn = intro.FindChild("btn");
                Transform bottom = intro.FindChild("bottom");
                AudioSource audio = (AudioSource)intro.GetComponent(typeof(AudioSource));
                tsprite.transform.parent = intro;
                tsprite.name = "video";
                // The video plays only when a movie is assigned and config.showIntro is set.
                // Otherwise the flow goes straight to preloading.
                if (this.intro != null && config.showIntro)
                {
                    // Made transparent so the first video frame fades in rather than flashing.
                    tsprite.color = new Color(1, 1, 1, 0);
                    ((clickable)btn.GetComponent(typeof(clickable))).OnClick = ob => this.SkipIntro();
                    btn.active = true;
                    bottom.active = true;
                    // video
                    tsprite.renderer.material.mainTexture = this.intro;
                    this.PlayVideo();
                    // Waits until the movie can start, then keeps running until it stops on its
                    // own or through SkipIntro.
                    while (!this.intro.isReadyToPlay)
                    {
                        yield return null;
                    }
                    // play
                    while (this.intro.isPlaying)
                    {
                        // texs is 1366x768, so this works out to 1 and keeps the video at its own
                        // size.
                        size = Mathf.Min(1366.0f / texs.x, 768f / texs.y);
                        tsprite.scale = new Vector3(size, size, 1);
                        // Raises alpha by 2 per second, so the video is fully shown after about
                        // half a second.
                        tmr = (float)Mathf.Clamp((tsprite.color.a + (Time.deltaTime * 2)), (float)0, (float)1);
                        Color clr = tsprite.color;
                        clr.a = tmr;
                        tsprite.color = clr;
                        yield return null;
                    }
                }
                // PreloadAudio sets preloadingAudio before its first yield, so the wait below
                // already sees true.
                this.StartCoroutine(this.PreloadAudio());
                while (this.preloadingAudio)
                {
                    yield return null;
                }
                // Clears the movie's audio from the Intro source once the video is done.
                audio.clip = null;
                btn.active = false;
                bottom.active = false;
                tmr = 1.0f;
                while (tmr > 0)
                {
                    tmr -= Time.deltaTime;
                    // Fades toward transparent black over one second.
                    tsprite.color = new Color(0, 0, 0, tmr);
                    size = Mathf.Min(1366.0f / texs.x, 768f / texs.y);
                    tsprite.scale = new Vector3(size, size, 1);
                    yield return null;
                }
                tsprite.gameObject.active = false;
                bgMusic.inst.play("el2_main_menu_theme", true);
                if (Players.instance.lateAdd)
                {
                    Players.instance.Add();
                }
                UnityEngine.Object.Destroy(tsprite.gameObject);
                // The sprite collection made by CreateFromTexture is a separate object, so it is
                // destroyed as well.
                UnityEngine.Object.Destroy(((tk2dBaseSprite)tsprite.GetComponent(typeof(tk2dSprite))).Collection.gameObject);
                this.back.FindChild("shoulders").active = true;
                this.MenuOpen = true;
                // Ends the coroutine here so the shoulders and MenuOpen lines after the loop do
                // not run a second time.
                yield break;
            }
            id++;
            UnityEngine.Object.Destroy(tsprite.gameObject);
            UnityEngine.Object.Destroy(((tk2dBaseSprite)tsprite.GetComponent(typeof(tk2dSprite))).Collection.gameObject);
        }
        // Reached only when no logos loaded.
        this.back.FindChild("shoulders").active = true;
        this.MenuOpen = true;
    }

    /// <summary>
    /// Wraps SoundManager's preload and mirrors its Preloading state into preloadingAudio, which
    /// AnimateSplash polls.
    /// </summary>
    public virtual IEnumerator PreloadAudio()
    {
        this.preloadingAudio = true;
        this.StartCoroutine(SoundManager.instance.PreloadAudio(this.preloadSounds));
        while (SoundManager.instance.Preloading)
        {
            yield return null;
        }
        this.preloadingAudio = false;
        yield break;
    }

    /// <summary>
    /// Clears every title's shown flag (index 3), so PlayTitles can show all of them again.
    /// </summary>
    public virtual void ResetTitles()
    {
        foreach (object[] title in this.video_titles)
        {
            title[3] = false;
        }
    }

    /// <summary>
    /// Waits one frame, then adds up the play time while the intro movie is playing. Each title for
    /// the given file whose start time has passed is started once. For example, at 8.02 seconds the
    /// second "intro" entry (8.0) fires and is flagged.
    /// </summary>
    public virtual IEnumerator PlayTitles(string file)
    {
        this.ResetTitles();
        yield return null;
        float time = 0;
        while (this.intro.isPlaying)
        {
            time += Time.deltaTime;
            object[][] tempVideo_titles = this.video_titles;
            for (int tempVideo_titlesIndex = 0, tempVideo_titlesLength = tempVideo_titles.Length; tempVideo_titlesIndex < tempVideo_titlesLength; tempVideo_titlesIndex++)
            {
                object[] title =  tempVideo_titles[tempVideo_titlesIndex];
                float title_tmr = (float)title[1];
                // The shown flag keeps a title from restarting on each later frame.
                if (object.Equals(title[0], file) && (title_tmr < time) && (!(bool)title[3]))
                {
                    title[3] = true;
                    this.StartCoroutine(this.ShowTitle((string)title[2], (float)title[4], (bool)title[5]));
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// Sets the caption from a language key, starts it fully transparent, and raises alpha by 2 per
    /// second, capped at 1, for length seconds. With length 5 it is fully shown after 0.5 seconds,
    /// and the coroutine ends at 5 seconds.
    /// </summary>
    public virtual IEnumerator ShowTitle(string title, float length, bool hide)
    {
        this.t_txt.text = LanguageManager_js.GetText(title);
        Color tclr = this.t_txt.color;
        tclr.a = 0;
        this.t_txt.color = tclr;
        // Commit applies the new text to the mesh.
        this.t_txt.Commit();
        float tmr = 0;
        while (tmr < length)
        {
            tmr += Time.deltaTime;
            float alpha = (float)Mathf.Clamp(t_txt.color.a + (Time.deltaTime * 2), (float)0, (float)1);
            tclr = this.t_txt.color;
            tclr.a = alpha;
            this.t_txt.color = tclr;
            yield return null;
        }
    }

    /// <summary>
    /// Routes the movie's sound through the Intro AudioSource at the music volume, so a setting of
    /// 80 gives 0.8. Both are stopped and then started, so picture and sound restart together.
    /// </summary>
    public virtual void PlayVideo()
    {
        Transform intro = GameObject.Find("/Intro").transform;
        AudioSource audH = (AudioSource)intro.GetComponent(typeof(AudioSource));
        audH.clip = this.intro.audioClip;
        audH.volume = config.volMuz / 100f;
        this.intro.Stop();
        audH.Stop();
        this.intro.Play();
        audH.Play();
    }

    /// <summary>
    /// Stopping the movie ends AnimateSplash's play loop, which then moves on to the wait for
    /// preloading.
    /// </summary>
    public virtual void SkipIntro()
    {
        this.intro.Stop();
    }

    public virtual void SplashClose()
    {
        this.splash_click = true;
    }

    /// <summary>
    /// Swaps in a localized logo image when Localization/Logo2.png loads. It translates "UI." text
    /// keys in the menu, map and CE map, including inactive objects, and lays out the menu buttons.
    /// </summary>
    public virtual void Start()
    {
        FileStream sourceStream = null;
        BinaryReader reader = null;
        byte[] bin = null;
        Texture2D text = null;
        try
        {
            sourceStream = new FileStream(Application.streamingAssetsPath + "/Localization/Logo2.png", FileMode.Open, FileAccess.Read, FileShare.Read);
            reader = new BinaryReader(sourceStream);
            bin = reader.ReadBytes(10000000);
            text = new Texture2D(1, 1);
            text.LoadImage(bin);
            GameObject someTextPlane = tk2dSprite.CreateFromTexture(text, tk2dSpriteCollectionSize.ForTk2dCamera(), new UnityEngine.Rect((float)0, (float)0, text.width, text.height), new Vector2(text.width, text.height) / 2);
            someTextPlane.name = "textLocal";
            someTextPlane.transform.parent = this.transform.FindChild("back/logo");
            // Each localization supplies its own offset for the logo image.
            someTextPlane.transform.localPosition = Localization.instance.logoDelta;
            someTextPlane.layer = LayerMask.NameToLayer("GUI");
            this.transform.FindChild("back/logo/text").active = false;
        }
        catch (Exception VarError1)
        {
            // If the image fails, the default logo text stays visible, because it is hidden only
            // after the new sprite is placed.
            Debug.Log("1 - " + VarError1.Message);
        }
        foreach (tk2dTextMesh txts in this.GetComponentsInChildren(typeof(tk2dTextMesh), true))
        {
            if (iUI.instance.Language == Language_js.Japanese)
            {
                txts.font = iUI.instance.jpfont;
            }
            // Only text that begins with "UI." is treated as a language key and replaced.
            if (txts.text.IndexOf("UI.") == 0)
            {
                txts.text = LanguageManager_js.GetText(txts.text);
                txts.Commit();
            }
        }
        foreach (tk2dTextMesh txts2 in MapController.instance.GetComponentsInChildren(typeof(tk2dTextMesh), true))
        {
            if (iUI.instance.Language == Language_js.Japanese)
            {
                txts2.font = iUI.instance.jpfont;
            }
            if (txts2.text.IndexOf("UI.") == 0)
            {
                txts2.text = LanguageManager_js.GetText(txts2.text);
                txts2.Commit();
            }
        }
        foreach (tk2dTextMesh txts3 in CEMapController.instance.GetComponentsInChildren(typeof(tk2dTextMesh), true))
        {
            if (iUI.instance.Language == Language_js.Japanese)
            {
                txts3.font = iUI.instance.jpfont;
            }
            if (txts3.text.IndexOf("UI.") == 0)
            {
                txts3.text = LanguageManager_js.GetText(txts3.text);
                txts3.Commit();
            }
        }
        clickable btn = null;
        // menu levels
        var vp = new Vector2[]{new Vector2(340, 21), new Vector2(340, -41), new Vector2(340, -101), new Vector2(340, -161), new Vector2(340, -221), new Vector2(340, -281), new Vector2(340, -341)};
        var vix = 0;
        btn = (clickable)this.transform.FindChild("back/buttons/btn_Play").GetComponent(typeof(clickable));
        btn.OnClick = ob => this.Play();
        btn.transform.localPosition = vp[vix++];
        btn = (clickable)this.transform.FindChild("back/buttons/btn_settings").GetComponent(typeof(clickable));
        btn.OnClick = ob => this.Options();
        btn.transform.localPosition = vp[vix++];
        btn = (clickable)this.transform.FindChild("back/buttons/btn_ce").GetComponent(typeof(clickable));
        btn.OnClick = ob => this.btn_CE();
        btn.active= GameModes.instance.CE;
        if (GameModes.instance.CE)
        {
            btn.transform.localPosition = vp[vix++];
        }
        btn = (clickable)this.transform.FindChild("back/buttons/btn_achivments").GetComponent(typeof(clickable));
        btn.OnClick = ob => this.btn_Achivments();
        btn.active = GameModes.instance.CE;
        if (GameModes.instance.CE)
        {
            btn.transform.localPosition = vp[vix++];
        }
        btn = (clickable)this.transform.FindChild("back/buttons/btn_capital").GetComponent(typeof(clickable));
        btn.OnClick = ob => this.btn_Capital();
        btn.active = true;
        btn.transform.localPosition = vp[vix++];
        btn = (clickable)this.transform.FindChild("back/buttons/btn_hiscores").GetComponent(typeof(clickable));
        btn.OnClick = ob => this.Records();
        btn.transform.localPosition = vp[vix++];
        btn = (clickable)this.transform.FindChild("back/buttons/btn_exit").GetComponent(typeof(clickable));
        btn.OnClick = ob => this.Exit();
        btn.transform.localPosition = vp[vix++];
        // Help, credits and PlayCE keep their scene positions.
        btn = (clickable)this.transform.FindChild("back/buttons/btn_help").GetComponent(typeof(clickable));
        btn.OnClick = ob => this.Help();
        btn = (clickable)this.transform.FindChild("back/buttons/btn_credits").GetComponent(typeof(clickable));
        btn.OnClick = ob => windowCredits.instance.Show();
        btn = (clickable)this.transform.FindChild("back/buttons/btn_PlayCE").GetComponent(typeof(clickable));
        btn.OnIn = this.btn_PlayCE_in;
        btn.OnOut = this.btn_PlayCE_out;
        btn.OnClick = ob => this.PlayCE();
        btn.active = GameModes.instance.CE;
        // user
        clickButton cbtn = null;
        cbtn = (clickButton)this.transform.FindChild("back/player/change").GetComponent(typeof(clickButton));
        cbtn.OnIn = (clickOB)this.btn_profiles_in;
        cbtn.OnOut = (clickOB)this.btn_profiles_out;
        cbtn.OnClick = ob => this.Profiles();
    }

    /// <summary>
    /// Spins the four corners of the "test" mesh around an ellipse 70 wide and 100 tall at 50
    /// degrees per second, and turns "test2" the other way at the same speed. angs has four
    /// entries, so the mesh must have at most four vertices. At time 0, vertex 0 sits at (0, 100)
    /// and vertex 1 at (70, 0).
    /// </summary>
    public virtual IEnumerator Test()
    {
        Transform trans = this.transform.FindChild("test");
        Transform trans2 = this.transform.FindChild("test2");
        Mesh mesh = ((MeshFilter)trans.GetComponent(typeof(MeshFilter))).sharedMesh;
        Vector3[] vertices = mesh.vertices;
        float[] angs = new float[]{0, 90, 270, 180};
        while (true)
        {
            for (int i = 0; i < vertices.Length; i++)
            {
                float ang = angs[i] + (Time.realtimeSinceStartup * 50);
                vertices[i].x = (Mathf.Sin(ang * Mathf.PI / 180)) * 70;
                vertices[i].y = (Mathf.Cos(ang * Mathf.PI / 180)) * 100;
            }
            Vector3 trotate = trans2.eulerAngles;
            trotate.z = -Time.realtimeSinceStartup * 50.0f;
            trans2.eulerAngles = trotate;
            mesh.vertices = vertices;
            yield return null;
        }
    }

    /// <summary>
    /// Scales back to the screen height against a 768-pixel layout. At 1080 pixels the scale is
    /// 1.40625. It is written only when the value changes.
    /// </summary>
    public virtual void Update()
    {
        float size = 1 / (768f / Screen.height);
        if (this.back.localScale.x != size)
        {
            this.back.localScale = new Vector3(size, size, 1);
        }
    }

    public virtual void OnEnable()
    {
    }

    public virtual void OnDisable()
    {
    }

    public virtual void btn_Play_down()
    {
        this.transform.FindChild("back/buttons/btn_Play/text").localScale = new Vector3(0.96f, 0.96f, 1);
    }

    public virtual void btn_Play_up()
    {
        this.transform.FindChild("back/buttons/btn_Play/text").localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// btn_up depends on this having run first, because it reads the stored button.
    /// </summary>
    public virtual void btn_down(GameObject ob)
    {
        this.btn = ob.transform;
        this.btn.FindChild("text").localScale = new Vector3(0.96f, 0.96f, 1);
    }

    public virtual void btn_up()
    {
        this.btn.FindChild("text").localScale = new Vector3(1, 1, 1);
        this.btn = null;
    }

    public virtual void btn_profiles_in(GameObject ob)
    {
        tk2dTextMesh tm= (tk2dTextMesh)ob.transform.GetChild(0).GetComponent(typeof(tk2dTextMesh));
        // Orange highlight while the pointer is over the profile button. btn_profiles_out restores
        // yellow.
        tm.color = new Color32(255, 200, 0, 255);
        tm.Commit();
    }

    public virtual void btn_profiles_out(GameObject ob)
    {
        tk2dTextMesh tm= (tk2dTextMesh)ob.transform.GetChild(0).GetComponent(typeof(tk2dTextMesh));
        tm.color = new Color32(255, 255, 70, 255);
        tm.Commit();
    }

    /// <summary>
    /// Mode 0 opens the mode window first. Any other mode fades out and hands MapOpen to the fade
    /// as a faded delegate.
    /// </summary>
    public virtual void Play()
    {
        if (LevelController.instance.Mode == 0)
        {
            windowMode.instance.Show(true);
        }
        else
        {
            this.StartCoroutine(fade.instance.In(new faded(this.MapOpen)));
        }
    }

    public virtual void btn_Achivments()
    {
        windowAchivments.instance.Show();
    }

    public virtual void btn_Capital()
    {
        this.StartCoroutine(fade.instance.In(new faded(this.CapitalOpen)));
    }

    public virtual void CapitalOpen()
    {
        this.Close();
        Capital.instance.OpenFromMenu();
    }

    /// <summary>
    /// Does nothing while Achievements.AchievementsBlock is set.
    /// </summary>
    public virtual void btn_Achievements()
    {
        if (!Achievements.instance.AchievementsBlock)
        {
            this.StartCoroutine(fade.instance.In(new faded(this.AchievementsOpen)));
        }
    }

    public virtual void AchievementsOpen()
    {
        this.Close();
        Achievements.instance.OpenFromMenu();
    }

    public virtual void Options()
    {
        windowOptions.instance.Show();
    }

    public virtual void Profiles()
    {
        windowProfiles.instance.Show();
    }

    public virtual void Help()
    {
        windowHelp.instance.Show();
    }

    public virtual void Records()
    {
        windowTableOfRecords.instance.Show();
    }

    public virtual void Exit()
    {
        windowAreYou.instance.Show();
    }

    public virtual void MapOpen()
    {
        this.Close();
        MapController.instance.Open();
    }

    /// <summary>
    /// Disables the in-game UI and shows the menu. Splash returns false once the splash has run, so
    /// reopening starts the music and saves the score here.
    /// </summary>
    public virtual void Open()
    {
        iUI.instance.Disable();
        this.gameObject.active = true;
        if (!this.Splash())
        {
            bgMusic.inst.play("el2_main_menu_theme", true);
            windowTableOfRecords.instance.SaveScore();
        }
    }

    /// <summary>
    /// Stops the menu theme as well as hiding the menu, unlike CEOpen, which only hides it.
    /// </summary>
    public virtual void Close()
    {
        bgMusic.inst.stop("el2_main_menu_theme");
        this.gameObject.active = false;
    }

    /// <summary>
    /// Writes the same name to the name text and to its first child text, so both always match.
    /// </summary>
    public virtual void SetUserName(string name)
    {
        tk2dTextMesh txt = (tk2dTextMesh)this.transform.FindChild("back/player/name").GetComponent(typeof(tk2dTextMesh));
        txt.text = name;
        txt.Commit();
        txt = (tk2dTextMesh)txt.transform.GetChild(0).GetComponent(typeof(tk2dTextMesh));
        txt.text = name;
        txt.Commit();
    }

    public virtual void btn_CE()
    {
        this.StartCoroutine(fade.instance.In(new faded(this.CEOpen)));
    }

    /// <summary>
    /// Hides the menu directly without calling Close, so bgMusic.stop is not called for the menu
    /// theme here.
    /// </summary>
    public virtual void CEOpen()
    {
        this.gameObject.active = false;
        CEController.instance.Open();
    }

    /// <summary>
    /// Shows an info message while bonus content is locked. Otherwise it behaves like Play, passing
    /// false to the mode window and opening the CE map after the fade.
    /// </summary>
    public virtual void PlayCE()
    {
        if (!MapController.instance.unlockBonusContent)
        {
            tk2dTextMesh txts = (tk2dTextMesh)windowInfo.instance.transform.FindChild("window/content/text").GetComponent(typeof(tk2dTextMesh));;
            txts.text = LanguageManager_js.GetText("UI.CE.CantPlay");
            txts.Commit();
            windowInfo.instance.Show();
        }
        else if (LevelController.instance.Mode == 0)
        {
            windowMode.instance.Show(false);
        }
        else
        {
            this.StartCoroutine(fade.instance.In(new faded(this.MapCEOpen)));
        }
    }

    /// <summary>
    /// Shows the "hl" highlight sprite at half opacity while hovered, and btn_PlayCE_out sets it
    /// back to zero.
    /// </summary>
    public virtual void btn_PlayCE_in(GameObject ob)
    {
        float alpha = 0.5f;
        Color col = ((tk2dSprite)ob.transform.FindChild("hl").GetComponent(typeof(tk2dSprite))).color;
        col.a = alpha;
        ((tk2dSprite)ob.transform.FindChild("hl").GetComponent(typeof(tk2dSprite))).color = col;
    }

    public virtual void btn_PlayCE_out(GameObject ob)
    {
        int alpha = 0;
        Color col = ((tk2dSprite)ob.transform.FindChild("hl").GetComponent(typeof(tk2dSprite))).color;
        col.a = alpha;
        ((tk2dSprite)ob.transform.FindChild("hl").GetComponent(typeof(tk2dSprite))).color = col;
    }

    public virtual void MapCEOpen()
    {
        this.Close();
        CEMapController.instance.Open();
    }
}
