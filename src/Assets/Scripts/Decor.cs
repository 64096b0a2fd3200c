/*
 * Editor-placeable scene decoration that keeps its own order, scale and tinted colour, and pushes
 * them onto its transform and tk2dSprite components. Awake sets defaults, ensures a BoxCollider
 * and attaches a dragable whose callbacks send clicks and drags back to this object. A frame later
 * the collider is fitted to the rendered bounds. The Order, Scale, ScaleX, ScaleY, DecorColor and
 * DecorLight setters act only when the value changes, and then re-apply depth, sprite scale with
 * the collider, or the sprite tint. Setting Name records the anchor offset that Drag later uses to
 * place the object under the cursor.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Decor : MonoBehaviour {
    private int _order;
    private float _scale;
    private float _scalex;
    private float _scaley;

    private int _color_r;
    private int _color_g;
    private int _color_b;
    private int _color_a;
    private int _color_l;

    private string _collectionname;    // Имя ассета
    private string _name;              // Подассет
    private tk2dSprite _spr;           // Спрайт на объекте

    private Vector2 _anchor;
    public float wind_start;
    public float wind_speed;

    public Decor() {
    }

    public virtual void Awake () {
        _scale = 1;
        _scalex = 1;
        _scaley = 1;
        _order = 0;
        // DecorColor is set before DecorLight. The fields start at zero, so the first SetColor
        // paints black at full alpha, and the DecorLight assignment then repaints white.
        DecorColor = Color.white;
        DecorLight = 255;
        BoxCollider bx = (BoxCollider) gameObject.GetComponent(typeof(BoxCollider));
        if (!bx) bx = (BoxCollider) gameObject.AddComponent(typeof(BoxCollider));
        StartCoroutine(LateSetCollider());
        dragable d = (dragable) gameObject.AddComponent(typeof(dragable));
        d.freezed = true;
        d.OnDown = MouseDown;
        d.OnDragBegin = DragBegin;
        d.OnDrag = Drag;
        d.OnDragEnd = DragEnd;
    }

    /// <summary>
    /// Calls SetScale one frame after Awake, so the collider is fitted to the renderer bounds as
    /// they stand then, not during Awake.
    /// </summary>
    public virtual IEnumerator LateSetCollider () {
        yield return null;
        SetScale();
    }

    public virtual IEnumerator AnimWind () {
        wind_start = Random.value * 100;
        wind_speed = 0.5f + Random.value;
        Transform t = transform;
        while (t) {
            float ang = Mathf.Sin( (Time.realtimeSinceStartup + wind_start) * wind_speed) * 1;
            Vector3 ee = t.eulerAngles;
            ee.z = ang;
            t.eulerAngles = ee;
            yield return null;
        }
    }

    // Properties
    public virtual tk2dSprite spr {
        get {
            // Cached lookup. Unity's null check makes it search again while no component is found
            // or the cached one has been destroyed.
            if (!_spr) _spr = GetComponent(typeof(tk2dSprite)) as tk2dSprite;
            return _spr;
        }
    }

    public virtual int DecorLight {
        get {return _color_l;}
        set {
            if (_color_l == value) return;
            _color_l = value;
            SetColor();
        }
    }
    public virtual Color32 DecorColor {
        get {return new Color32((byte)_color_r, (byte)_color_g, (byte)_color_b, (byte)_color_a);}
        set {
            if (_color_r == value.r && _color_g == value.g && _color_b == value.b && _color_a == value.a) return;
            _color_r = value.r;_color_g = value.g;_color_b = value.b;_color_a = value.a;
            SetColor();
        }
    }
    private void SetColor() {
        // Only RGB are multiplied by light/255; alpha passes through unchanged. Example: r=200
        // with light 128 gives 200*0.502 = 100. The tint goes to every tk2dSprite under this
        // object, inactive ones included.
        Color32 c = new Color32((byte)(_color_r*(_color_l/255f)), (byte)(_color_g*(_color_l/255f)), (byte)(_color_b*(_color_l/255f)), (byte)_color_a);
        foreach (tk2dSprite s in GetComponentsInChildren(typeof(tk2dSprite), true)) {
            s.color = c;
        }
    }


    public virtual string CollectionName {
        get {return _collectionname;}
        set {
            _collectionname = value;
        }
    }

    public virtual string Name {
        get {return _name;}
        set {
            _name = value;
            // Particle-system decors keep their old anchor. Otherwise the anchor is the offset
            // from the pivot to the centre of this renderer's bounds, or of the first child's
            // renderer when this object has none.
            if (GetComponent(typeof(ParticleSystem))) return;
            if (renderer) _anchor = renderer.bounds.center - transform.position;
            else _anchor = transform.GetChild(0).renderer.bounds.center - transform.position;
        }
    }

    public virtual int Order {
        get {return _order;}
        set {
            if (_order == value) return;
            _order = value;
            // A higher order gives a lower z: order 3 puts the object at local z = -3.
            int n = -_order;
            Vector3 p = transform.localPosition;
            p.z = n;
            transform.localPosition = p;
        }
    }

    public virtual float Scale {
        get {return _scale;}
        set {
            if (_scale == value) return;
            _scale = value;
            SetScale();
        }
    }
    public virtual float ScaleX {
        get {return _scalex;}
        set {
            if (_scalex == value) return;
            _scalex = value;
            SetScale();
        }
    }
    public virtual float ScaleY {
        get {return _scaley;}
        set {
            if (_scaley == value) return;
            _scaley = value;
            SetScale();
        }
    }

    private void SetScale () {
        // Example: Scale 2 with ScaleX 0.5 and ScaleY 1 gives sprite scale x=1, y=2; z is kept.
        if (spr) {
            float sx = _scalex * _scale;
            Vector3 s = spr.scale;
            s.x = sx;
            spr.scale = s;
            float sy = _scaley * _scale;
            Vector3 q = spr.scale;
            q.y = sy;
            spr.scale = q;
        } else if (this as DecorComplex) {
            transform.GetChild(0).localScale = new Vector3(_scalex * _scale, _scaley * _scale, 1);
        } else {
            foreach (tk2dSprite c in GetComponentsInChildren(typeof(tk2dSprite), true)) {
                float x = _scalex * _scale;
                Vector3 l = c.scale;
                l.x = x;
                c.scale = l;
                float y = _scaley * _scale;
                Vector3 m = c.scale;
                m.y = y;
                c.scale = m;
            }
        }
        // The collider is refitted after scaling so it follows the new bounds; its centre is the
        // bounds centre relative to the pivot.
        BoxCollider bx = (BoxCollider) GetComponent(typeof(BoxCollider));
        if (GetComponent(typeof(ParticleSystem))) return;
        if (renderer) {
            bx.center = renderer.bounds.center - transform.position;
            bx.extents = renderer.bounds.extents;
        } else if (transform.GetChild(0)) {
            bx.center = transform.GetChild(0).renderer.bounds.center - transform.position;
            bx.extents = transform.GetChild(0).renderer.bounds.extents;
        }
    }


    // Mouse
    public virtual void OnDrawGizmos () {
        if ((Camera.current.cullingMask & (1 << gameObject.layer)) == 0) return;          // If culled, do not draw anything
        // In decor edit mode the collider bounds are drawn at z=0 as a rectangle with both
        // diagonals, red for the selected decor and yellow for the rest.
        if (EditorController.EditMode && EditorController.EditDecors) {
            Bounds b = collider.bounds;
            Color c = Color.yellow;
            if (object.Equals(EditorController.instance.selectedObject, this))
                c = Color.red;
            Gizmos.color = c;
            Gizmos.DrawLine(b.min, new Vector3(b.min.x, b.max.y, 0));
            Gizmos.DrawLine(b.min, new Vector3(b.max.x, b.min.y, 0));
            Gizmos.DrawLine(new Vector3(b.min.x, b.max.y, 0), b.max);
            Gizmos.DrawLine(new Vector3(b.max.x, b.min.y, 0), b.max);
            Gizmos.DrawLine(b.min, b.max);
            Gizmos.DrawLine(new Vector3(b.max.x, b.min.y, 0), new Vector3(b.min.x, b.max.y, 0));
        }
    }

    public virtual void MouseDown (GameObject ob) {
        // Opens the parameter window in any edit mode, whereas dragging also needs EditDecors.
        if (!EditorController.EditMode) return;
        EditorController.instance.OpenParamWindow(this);
    }
    public virtual void DragBegin () {
        if (!EditorController.EditMode || !EditorController.EditDecors) return;
    }
    public virtual void Drag (Vector2 v) {
        if (!EditorController.EditMode || !EditorController.EditDecors) return;
        // Places the pivot so that the anchored centre, scaled by the current scale, lands on the
        // cursor. Example: anchor x 10, Scale 1, ScaleX 2 and cursor x 100 give x = 80. The drag
        // delta v is not used.
        float x = cursor.pos_main().x - _anchor.x * Scale * ScaleX;
        Vector3 p = transform.position;
        p.x = x;
        transform.position = p;
        float y = cursor.pos_main().y - _anchor.y * Scale * ScaleY;
        Vector3 q = transform.position;
        q.y = y;
        transform.position = q;
    }
    public virtual void DragEnd () {
        if (!EditorController.EditMode || !EditorController.EditDecors) return;
    }
}
