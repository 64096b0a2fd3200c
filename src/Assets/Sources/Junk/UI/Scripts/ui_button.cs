/*
 * Shrinks a button while it is pressed and fades a highlight child in and out on hover, through
 * delegates set on a sibling clickable component. OnEnable caches the children named frame, hl,
 * left, right and _tophl_for_rt. SetSize repeats that lookup and then stretches those children to
 * the width field. The script also runs in edit mode.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode()]
public class ui_button : MonoBehaviour {
	public int width = 0;
	private int height = 54;
	private tk2dSlicedSprite frame;
	private BoxCollider boxcollider;
	private tk2dSlicedSprite _tophl_for_rt;
	private Transform _l;
	private Transform _r;
	private tk2dSlicedSprite hl;
	private float alfa = 0.0f;
	private clickable cl;

	public virtual void Start (){
		cl = (clickable)GetComponent(typeof(clickable));
		if(cl != null){
			// Without a clickable the press scaling is not wired, and Update can only fade hl
			// down.
			cl.OnDown = _ => btnDown();
			cl.OnUp = _ => btnUp();
		}
	}

	public virtual void btnDown(){
		transform.localScale = new Vector3 (0.9f, 0.9f, 1f);
	}

	public virtual void btnUp(){
		transform.localScale = new Vector3 (1f, 1f, 1f);
	}

	public virtual void OnEnable (){
		Transform obj = null;
		frame = (tk2dSlicedSprite)transform.FindChild ("frame").GetComponent( typeof(tk2dSlicedSprite) );
		boxcollider = (BoxCollider)GetComponent( typeof(BoxCollider) );
		obj = transform.FindChild ("_tophl_for_rt");
		if(obj != null) _tophl_for_rt = (tk2dSlicedSprite)(obj.GetComponent( typeof(tk2dSlicedSprite) ));
		obj = transform.FindChild ("left");
		if(obj != null) _l = obj;
		obj = transform.FindChild ("right");
		if(obj != null) _r = obj;
		alfa = 0;
		obj = transform.FindChild ("hl");
		if(obj != null) {
			hl = (tk2dSlicedSprite)(obj.GetComponent ( typeof(tk2dSlicedSprite) ));
			Color hlColor = hl.color;
			hlColor.a = 0;
			hl.color = hlColor;
		}
	}

	public virtual void Click(){
		// Clearing the hover flag makes the highlight fade out after a click, then the "button"
		// sound plays.
		cl.MouseOver = false;
		bgMusic.inst.play("button");
	}

	public virtual void Update (){
		if(hl == null)return; 
		// Alpha moves by 2 per second, so a full fade takes half a second before clamping to 0..1.
		if(cl != null && cl.MouseOver) alfa += Time2.deltaTime * 2;
		else alfa -= Time2.deltaTime * 2;
		alfa = Mathf.Clamp (alfa, 0, 1);
		// The colour is written back only when the alpha actually changes.
		if(hl.color.a != alfa){
			Color hlColor = hl.color;
			hlColor.a = alfa;
			hl.color = hlColor;
		}
	}

	public virtual void SetSize (){
		OnEnable ();
		// Integer division: a width of 101 puts left at -50 and right at 50.
		int width_d2 = width / 2;
		frame.dimensions = new Vector2( width, height);
		// The highlight is 70 wider than the button and has a fixed height of 51.
		if(hl != null) hl.dimensions = new Vector2( width + 70, 51);
		if(boxcollider != null) boxcollider.size = new Vector2( width, height);
		if(_l != null) {
			_l.localPosition = new Vector3(-width_d2, _l.localPosition.y, _l.localPosition.z);
		}
		if(_r != null) {
			_r.localPosition = new Vector3(width_d2, _r.localPosition.y, _r.localPosition.z);
		}
		if(_tophl_for_rt != null) _tophl_for_rt.dimensions = new Vector2( width, height);
	}

	public virtual void Main(){}
}
