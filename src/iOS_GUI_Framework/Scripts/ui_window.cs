/*
 * Shows and hides a popup window built from tk2d sliced sprites, keeping it scaled to the screen
 * height. OnEnable caches the frame, header, content and footer children by path. setFrame lays
 * those children out for a given size, and Update rescales the whole window each frame while its
 * first child is active. Show, ShowWithoutFade and Hide start coroutines that move _windowState
 * through opening to opened and through closing to closed, calling the empty virtual hooks along
 * the way. Both coroutines first call CreateBlurTexture, which captures the window into a
 * screen-sized plane; AnimShow creates the optional '!fade' dimming sprite and AnimHide destroys
 * it.
 */
using UnityEngine;
using System.Collections;    
#pragma warning disable 168, 219, 414

[System.Serializable]
[ExecuteInEditMode]
public partial class ui_window : MonoBehaviour
{
    /// <summary>
    /// Holds the latest capture read back by CreateBlurTexture; each call replaces it with a new
    /// Texture2D.
    /// </summary>
    public Texture2D texture;
    
    /// <summary>
    /// Target frame size. AnimShow animates setFrame toward width by height, and setFrame's
    /// non-centered branch pins the top edge at height/2, which uses integer division.
    /// </summary>
    public int width;
    public int height;
    
    private Transform frame_ur;
    private Transform frame_ul;
    private Transform frame_dr;
    private Transform frame_dl;
    
    private tk2dSlicedSprite frame_u;
    private tk2dSlicedSprite frame_d;
    private tk2dSlicedSprite frame_l;
    private tk2dSlicedSprite frame_r;
    
    private tk2dSlicedSprite frame_back;
    
    private Transform frame_footer;
    private Transform frame_header;
    private Transform frame_content;
    
    /// <summary>
    /// Optional highlight sprite. OnEnable leaves it null when the child is missing, and setFrame
    /// then skips it.
    /// </summary>
    private tk2dSlicedSprite _tophl_for_rt;
    
    /// <summary>
    /// AnimShow(true) creates this as a child of the window and AnimHide destroys it, so a later
    /// Show builds a new one.
    /// </summary>
    private tk2dSlicedSprite window_fade;
        
    /// <summary>
    /// Run once AnimHide finishes. Hide() clears it and Hide(f) sets it.
    /// </summary>
    private System.Action func;
    /// <summary>
    /// Set through FadeClick. AnimShow attaches it to the fade's clickable when the show ends, and
    /// AnimHide clears it.
    /// </summary>
    private System.Action _fadeClick;
    private WindowState _windowState = WindowState.closed;
    
    public virtual tk2dSlicedSprite windowfade { get { return window_fade; } }
    
    /// <summary>
    /// Corners sit cornerDist inside each frame edge, and edges are shortened by cornerSize to
    /// leave room for two corners. The negative deltas pull each edge sprite 8 units inward, so for
    /// a centered frame 300 high the top edge lands at 150 - 8 = 142.
    /// </summary>
    private int cornerDist = 30;
    private int cornerSize = 60;
    private int verDelta = -8;
    private int horDelta = -8;
    
    private Transform _child0;
    
    /// <summary>
    /// Fetched lazily. The Unity null check fetches it again if the cached transform was destroyed,
    /// and GetChild(0) throws when there are no children.
    /// </summary>
    public virtual Transform child0 
    {
        get
        {
            if (!_child0)
                _child0 = transform.GetChild(0);
            return _child0;
        }
    }
    
    public virtual void OnEnable()
    {
        // The u, d, l, r and back children must exist, because GetComponent is called directly on
        // the FindChild result and a missing child throws. Corners, header, footer and content are
        // simply stored as null when missing.
        frame_ur = transform.FindChild("window/frame/corner_ur");
        frame_ul = transform.FindChild("window/frame/corner_ul");
        frame_dr = transform.FindChild("window/frame/corner_dr");
        frame_dl = transform.FindChild("window/frame/corner_dl");
        
        frame_u = (tk2dSlicedSprite)transform.FindChild("window/frame/u").GetComponent(typeof(tk2dSlicedSprite));
        frame_d = (tk2dSlicedSprite)transform.FindChild("window/frame/d").GetComponent(typeof(tk2dSlicedSprite));
        frame_l = (tk2dSlicedSprite)transform.FindChild("window/frame/l").GetComponent(typeof(tk2dSlicedSprite));
        frame_r = (tk2dSlicedSprite)transform.FindChild("window/frame/r").GetComponent(typeof(tk2dSlicedSprite));
        
        frame_back = (tk2dSlicedSprite)transform.FindChild("window/frame/back").GetComponent(typeof(tk2dSlicedSprite));
        
        frame_header = transform.FindChild("window/header");
        frame_footer = transform.FindChild("window/footer");
        frame_content = transform.FindChild("window/content");
        
        var tt = transform.FindChild("window/frame/_tophl_for_rt");
        if (tt)
            _tophl_for_rt = (tk2dSlicedSprite)tt.GetComponent(typeof(tk2dSlicedSprite));
    }
    
    public virtual void Update()
    {   
        // Skips all scaling while the first child is hidden. Because of ExecuteInEditMode, this
        // also runs in the editor.
        if (!child0.active)
            return;
        
        // Makes 768 layout units span the screen height; a 1536-pixel-high screen gives a scale of
        // 2.
        float u_scale = Screen.height / 768f;
        transform.localScale = new Vector3(u_scale, u_scale, 1);
        
        if (window_fade)
        {
            // Inverse of the window scale (0.5 in that example), so the fade's sprite and
            // collider, sized to Screen.width by Screen.height, cover the whole screen in pixels.
            float scale = 1 / transform.localScale.x;
            window_fade.transform.localScale = new Vector3(scale, scale, 1);
            window_fade.dimensions = new Vector2(Screen.width, Screen.height);
            window_fade.GetComponent<BoxCollider>().size = new Vector3(Screen.width, Screen.height, 1);
        }
    }
    
    /// <summary>
    /// With setCenter true, the frame is centered on the origin: for w=400 and h=300 the
    /// upper-right corner goes to (170, 120), the top and bottom edges get length 340 and the side
    /// edges 240. With setCenter false, the top stays fixed and the frame grows downward.
    /// </summary>
    public virtual void setFrame(float w, float h, bool setCenter)
    {
        float w2 = w / 2;
        float h2 = h / 2;
        float pos_y = 0;
        float h_mul = 1;
        int center_h = 0;
        // Setting h_mul=2 and center_h=(int)(h/2) keeps the top line pos_y + h2 - center_h at
        // pos_y and puts the bottom at pos_y - h. With height=300, the top corners stay at y=120
        // for both h=20 and h=300, while the bottom corners move from 160 to -120.
        if (!setCenter)
        {
            pos_y = height / 2;
            h_mul = 2;
            center_h = (int)h2;
            
            float x = iUI.instance.camUI.WorldToScreenPoint(transform.position).x;
            float y = iUI.instance.camUI.WorldToScreenPoint(transform.position).y;
            
            float si = Screen.height / 768.0f;
            
            // The viewport spans the frame plus a 50-unit margin on each side, converted to pixels
            // by si and placed from the window's screen position. The (1366 - Screen.width)/2 and
            // (768 - Screen.height)/2 terms use integer division.
            iUI.instance.camWindow.viewportRegion = new Vector4( (1366 - Screen.width)/2 + x - (w2+50)*si,  (768 - Screen.height)/2 + y + (pos_y - h)*si, (w+100)*si, (h+100)*si);
        }
        
        frame_ur.localPosition = new Vector3(+w2 - cornerDist, +pos_y + h2 - center_h - cornerDist, 0);
        frame_ul.localPosition = new Vector3(-w2 + cornerDist, +pos_y + h2 - center_h - cornerDist, 0);
        
        frame_dr.localPosition = new Vector3(+w2 - cornerDist, +pos_y - h2 * h_mul + cornerDist, 0);
        frame_dl.localPosition = new Vector3(-w2 + cornerDist, +pos_y - h2 * h_mul + cornerDist, 0);
        
        // Only the length component changes and the thickness is kept. The side sprites take the
        // frame height in their x dimension.
        frame_u.dimensions = new Vector2(w - cornerSize, frame_u.dimensions.y);
        frame_d.dimensions = new Vector2(w - cornerSize, frame_d.dimensions.y);
        
        frame_l.dimensions = new Vector2(h - cornerSize, frame_l.dimensions.y);
        frame_r.dimensions = new Vector2(h - cornerSize, frame_r.dimensions.y);
        
        // The top and bottom edges follow the same top and bottom lines as the corners, each moved
        // inward by verDelta.
        float d = pos_y + h2 - center_h + verDelta;
        frame_u.transform.localPosition = new Vector3(frame_u.transform.localPosition.x, d, frame_u.transform.localPosition.z);
        d = pos_y - h2 * h_mul - verDelta;
        frame_d.transform.localPosition = new Vector3(frame_d.transform.localPosition.x, d, frame_d.transform.localPosition.z);
        
        d = -w2 - horDelta;
        frame_l.transform.localPosition = new Vector3(d, frame_l.transform.localPosition.y, frame_l.transform.localPosition.z);
        d = +w2 + horDelta;
        frame_r.transform.localPosition = new Vector3(d, frame_r.transform.localPosition.y, frame_r.transform.localPosition.z);
        
        // Side edges, background and content are centered vertically between the top and bottom
        // lines, at pos_y - h2 when not centered and at 0 when centered.
        d = (!setCenter) ? (pos_y - h2) : (0);
        frame_l.transform.localPosition = new Vector3(frame_l.transform.localPosition.x, d, frame_l.transform.localPosition.z);
        
        d = (!setCenter) ? (pos_y - h2) : (0);
        frame_r.transform.localPosition = new Vector3(frame_r.transform.localPosition.x, d, frame_r.transform.localPosition.z);
        
        d = (!setCenter) ? (pos_y - h2) : (0);
        frame_back.transform.localPosition = new Vector3(frame_back.transform.localPosition.x, d, frame_back.transform.localPosition.z);
        
        d = (!setCenter) ? (pos_y - h2) : (0);
        frame_content.transform.localPosition = new Vector3(frame_content.transform.localPosition.x, d, frame_content.transform.localPosition.z);
        
        frame_back.dimensions = new Vector2(w, h);
        
        // Content then moves 60 units below the top line, overriding the height set above; the
        // header goes 35 units below it.
        if (frame_content)
            frame_content.localPosition = new Vector3(0, pos_y + h2 - center_h - 60, 0);
        
        if (_tophl_for_rt)
            _tophl_for_rt.dimensions = new Vector2(w, h);
        
        if (frame_header)
            frame_header.localPosition = new Vector3(0, pos_y + h2 - center_h - 35, 0);
        // The footer uses -h2 in both modes, without the pos_y offset.
        if (frame_footer)
            frame_footer.localPosition = new Vector3(0, -h2, 0);
    }
    
    public virtual WindowState windowState
    {
        get { return _windowState; }
    }
    
    /// <summary>
    /// Write-only. The value is cast to System.Action, so any other non-null type throws
    /// InvalidCastException. It takes effect at the end of the next AnimShow(true).
    /// </summary>
    public virtual object FadeClick 
    {
        set 
        {
            _fadeClick = (System.Action)value;
        }
    }
    
    public virtual void Show()
    {
        StartCoroutine(AnimShow(true));
    }
    
    public virtual void ShowWithoutFade()
    {
        // Unity won't start a coroutine on an inactive GameObject. For the object named
        // windowTutorial, the grandparent is activated first.
        if (!gameObject.active)
        {
            if (name == "windowTutorial")
                transform.parent.parent.active = true;
        }
        
        
        StartCoroutine(AnimShow(false));
    }
    
    public virtual void Hide()
    {
        StartCoroutine(AnimHide());
        func = null;
    }
    
    public virtual void Hide(System.Action f)
    {
        StartCoroutine(AnimHide());
        // Assigning func after StartCoroutine still works, because AnimHide reads it only after
        // its loop, which yields at least once.
        func = f;
    }
    
    /// <summary>
    /// Lasts about 1/3 second of real time, since elapsed time * 3 must reach 1.
    /// </summary>
    public virtual IEnumerator AnimShow(bool createFade)
    {
        OnWindowShowBegin();
        _windowState = WindowState.opening;
        
        // The fade is switched off while the capture renders, so the dimming isn't in the captured
        // image.
        if (window_fade)
            window_fade.active = false;
        GameObject go = CreateBlurTexture();
        if (window_fade)
            window_fade.active = true;
        
        clickable c = default(clickable);
        if (createFade)
        {
            // Built once: a screen-sized sprite with zero alpha on the GUI layer, using
            // fade.instance's sprite collection. It gets a BoxCollider and a clickable so it can
            // take clicks.
            if (!window_fade)
            {
                window_fade = (tk2dSlicedSprite)((new GameObject("!fade")).AddComponent(typeof(tk2dSlicedSprite)));
                window_fade.SetSprite(((tk2dSlicedSprite)fade.instance.GetComponent(typeof(tk2dSlicedSprite))).Collection, "WhiteSquare");
                
                window_fade.dimensions = new Vector2(Screen.width, Screen.height);
                window_fade.SetBorder(0, 0, 0, 0);
                window_fade.color = new Color(0, 0, 0, 0);
                window_fade.anchor = tk2dBaseSprite.Anchor.MiddleCenter;
                window_fade.transform.parent = transform;
                window_fade.gameObject.layer = LayerMask.NameToLayer("GUI");
                window_fade.gameObject.AddComponent(typeof(BoxCollider));
                
                window_fade.gameObject.AddComponent(typeof(clickable));
            }
            window_fade.transform.localPosition = new Vector2(0, 0);
            
            window_fade.transform.localPosition = new Vector3(window_fade.transform.localPosition.x, window_fade.transform.localPosition.y, 1);
            c = (clickable)window_fade.gameObject.GetComponent(typeof(clickable));
        }
        
        // CreateBlurTexture leaves the window child inactive, so it is switched back on before
        // OnWindowBecameActive.
        Transform wnd = transform.FindChild("window");
        wnd.active = true;
        OnWindowBecameActive();
        
        Component[] sprs = wnd.FindChild("frame").GetComponentsInChildren(typeof(tk2dBaseSprite));
        
        // During the animation, header, footer and content are on the window layer and camWindow
        // is active, using the viewport that setFrame sets. Both go back to GUI and inactive after
        // the loop.
        if (frame_header) peltaviaTools.SetLayerRecursively(frame_header.gameObject, LayerMask.NameToLayer("window"));
        if (frame_footer) peltaviaTools.SetLayerRecursively(frame_footer.gameObject, LayerMask.NameToLayer("window"));
        if (frame_content) peltaviaTools.SetLayerRecursively(frame_content.gameObject, LayerMask.NameToLayer("window"));
        
        iUI.instance.camWindow.active = true;
        
        float tmr = 0;
        float time_begin = Time2.realtimeSinceStartup;
        
        // Example: 0.1 s in, tmr=0.3 and sin(0.3*PI/2)≈0.454, giving scale ≈0.891, fade alpha
        // ≈0.227 and frame height 20 + 0.3*(height-20). Mathf.Lerp clamps tmr, so the last frame
        // uses the full height.
        while (tmr < 1)
        {
            tmr = (Time2.realtimeSinceStartup - time_begin) * 3;
            float sin = Mathf.Sin(Mathf.Clamp(tmr, 0, 1)*Mathf.PI/2);
            float scale = 0.8f + sin * 0.2f;
            
            if (go)
                go.transform.localScale = new Vector3(scale, scale, 1);
                
            if (window_fade)
            {
                float topacity = sin * 0.5f;
                Color t = window_fade.color;
                t.a = topacity;
                window_fade.color = t;
            }   

            wnd.localScale = new Vector3(scale, scale, 1);
            setFrame(width, Mathf.Lerp(20, height, tmr), false);
                        
            foreach (tk2dBaseSprite s in sprs)
            {
                // Sprite alpha follows tmr linearly, not the eased value.
                float sp = tmr;
                Color clr = s.color;
                clr.a = sp;
                s.color = clr;
            } 
            yield return null;
        }
        
        if (frame_header) peltaviaTools.SetLayerRecursively(frame_header.gameObject, LayerMask.NameToLayer("GUI"));
        if (frame_footer) peltaviaTools.SetLayerRecursively(frame_footer.gameObject, LayerMask.NameToLayer("GUI"));
        if (frame_content) peltaviaTools.SetLayerRecursively(frame_content.gameObject, LayerMask.NameToLayer("GUI"));
        
        iUI.instance.camWindow.active = false;
        if (go)
        {
            Destroy(go.renderer.material.mainTexture);
            Destroy(go.renderer.material);
            Destroy(go);
        }
        
        // A Hide during the show sets the state to closing, so the window is marked opened only if
        // nothing interrupted the show.
        if (_windowState == WindowState.opening)
        {
            transform.FindChild("window").active = true;

            _windowState = WindowState.opened;
        }
        
        // The else belongs to the inner if, and c is assigned only when createFade is true. The
        // lambda reads _fadeClick at click time, so AnimHide clearing the field and OnClick stops
        // further calls.
        if (createFade)
            if (_fadeClick != null)
                c.OnClick = _ => _fadeClick();
            else
                c.OnClick = null;
        
        OnWindowShowEnd();
        
        
    }
    
    /// <summary>
    /// Lasts about 1/4 second of real time. func and OnWindowHideEnd run only if the loop
    /// completes.
    /// </summary>
    public virtual IEnumerator AnimHide()
    {
        OnWindowHideBegin();
        _windowState = WindowState.closing;
        
        // Fade clicks are turned off before the animation, so the handler can't fire while
        // closing.
        _fadeClick = null;
        if (window_fade)
            ((clickable)window_fade.GetComponent(typeof(clickable))).OnClick = null;
            
        if (window_fade)
            window_fade.active = false;
        // Besides giving the image that fades out, the capture leaves the live window child
        // inactive.
        GameObject go = CreateBlurTexture();
        if (window_fade)
            window_fade.active = true;
        
        float time_begin = Time2.realtimeSinceStartup;
        float tmr = 0;
        while (tmr < 1)
        {
            // A Show started mid-hide sets the state to opening, which ends this coroutine early
            // without calling func.
            if (_windowState != WindowState.closing)
                yield break;
            tmr = (Time2.realtimeSinceStartup - time_begin) * 4;
            // At tmr=0.5 the image scale is SmoothStep(1, 1.1, 0.5)=1.05, its alpha 0.5 and the
            // fade's 0.25. Dividing by lossyScale cancels Update's screen scaling.
            float scale = Mathf.SmoothStep(1, 1.1f, tmr);
            go.transform.localScale = new Vector3(scale / transform.lossyScale.x, scale / transform.lossyScale.y, 1);
            peltaviaTools.SetColor(go, new Color(1, 1, 1, Mathf.SmoothStep(1, 0, tmr)));
            if (window_fade)
            {
                float topacity = Mathf.SmoothStep(0.5f, 0, tmr);
                Color t = window_fade.color;
                t.a = topacity;
                window_fade.color = t;
            }
            yield return null;
        }
        Destroy(go.renderer.material.mainTexture);
        Destroy(go.renderer.material);
        Destroy(go);
        // DestroyImmediate makes window_fade test as null at once, so the next AnimShow(true)
        // rebuilds it.
        if (window_fade)
            DestroyImmediate(window_fade.gameObject);
            
        _windowState = WindowState.closed;
        if (func != null) func();
        OnWindowHideEnd();

    }
    
    /// <summary>
    /// Hooks for subclasses. On show: ShowBegin, then BecameActive once the window child is on,
    /// then ShowEnd. On hide: HideBegin, then HideEnd after func.
    /// </summary>
    public virtual void OnWindowShowBegin()
    {
        
        
    }
    public virtual void OnWindowShowEnd()
    {
        
        
    }
    public virtual void OnWindowHideBegin()
    {
        
        
    }
    public virtual void OnWindowHideEnd()
    {
        
        
    }
    
    public virtual void OnWindowBecameActive()
    {
        
        
    }
    
    
    /// <summary>
    /// Replaces any earlier '!rt!' plane. It moves the window to world z=300 with cam_ui at z=250
    /// and local x=0, and renders into a RenderTexture with a solid-color clear. The result is read
    /// back into texture, then the window's local position and cam_ui's clear flags, target and z
    /// are restored.
    /// </summary>
    public virtual GameObject CreateBlurTexture()
    {
        string t_name = "!rt!";
        Transform old = transform.FindChild(t_name);
        if (old)
        {
            Destroy(old.gameObject.renderer.material.mainTexture);
            Destroy(old.gameObject.renderer.material);
            DestroyImmediate(old.gameObject);  
        }
        
        // Needs a GameObject at 2D/cam_ui with a Camera; otherwise this line throws.
        Camera cam_ui = (Camera)GameObject.Find("2D/cam_ui").GetComponent(typeof(Camera));
        
        GameObject plane = new GameObject(t_name);
        plane.layer = LayerMask.NameToLayer("GUI");
        plane.AddComponent(typeof(MeshFilter));
        plane.AddComponent(typeof(MeshRenderer));
            
        peltaviaTools.CreateMesh(plane, Screen.width, Screen.height, 0, 1);
        
        RenderTexture tex = new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.ARGB32);
            
        tex.anisoLevel = 0;
        tex.filterMode = FilterMode.Bilinear;
        tex.useMipMap = false;
        tex.Create();
        
        Material mat = new Material(ui_helper.instance.shader);
        mat.mainTexture = tex;
        
        plane.renderer.material = mat;
            
        peltaviaTools.SetColor(plane, new Color(1, 1, 1, 1));
        
        Vector3 old_win_pos = transform.localPosition;
        float cam_defz = cam_ui.transform.localPosition.z;
        
        transform.position = new Vector3(transform.position.x, transform.position.y, 300);
        
        cam_ui.clearFlags = CameraClearFlags.SolidColor;
        
        cam_ui.transform.localPosition = new Vector3(cam_ui.transform.localPosition.x, cam_ui.transform.localPosition.y, transform.position.z - 50);
        int topdelta = 0;
        cam_ui.transform.localPosition = new Vector3(topdelta, cam_ui.transform.localPosition.y, cam_ui.transform.localPosition.z);
        
        cam_ui.targetTexture = tex;
        
        transform.FindChild("window").active = true;
        cam_ui.Render();
        
        // ReadPixels copies from RenderTexture.active, so tex is made active only for the read and
        // reset to null afterward.
        texture = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, false);
        RenderTexture.active = tex;
        texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        texture.Apply();
        
        mat.mainTexture = texture;
        plane.renderer.material = mat;
        
        RenderTexture.active = null;
        
        // The window child is left inactive; AnimShow switches it back on, and AnimHide leaves it
        // off.
        transform.FindChild("window").active = false;
        cam_ui.targetTexture = null;
        Destroy(tex);
        
        cam_ui.clearFlags = CameraClearFlags.Depth;
        
        cam_ui.transform.localPosition = new Vector3(cam_ui.transform.localPosition.x, cam_ui.transform.localPosition.y, cam_defz);
        
        
        transform.localPosition = old_win_pos;
        
        plane.transform.parent = transform;
        // Centered on the screen plus cursor.screenOffset(), then moved to local z=-10 with zero
        // alpha; AnimHide sets its alpha each frame.
        plane.transform.position = new Vector2(Screen.width*0.5f, Screen.height*0.5f) + cursor.screenOffset();
        
        int offz = -10;
        plane.transform.localPosition = new Vector3(plane.transform.localPosition.x, plane.transform.localPosition.y, offz);
        
        peltaviaTools.SetColor(plane, new Color(1, 1, 1, 0));
        
        return plane;
    }
    
    public virtual void Main() {}
}
