/*
 * Scrolls a tall map background vertically, by hovering the cursor near the top or bottom of a
 * 768-unit band or by dragging a slider pin, keeping pin and background in step and fading arrow
 * sprites. Start must run before Update, since it resolves the sprites and hooks the pin's drag
 * callbacks; while dragging, slided suspends hover scrolling.
 */
using UnityEngine;
using System;

[Serializable]
public class MapScroll : UnityEngine.MonoBehaviour
{
	private Transform back, pin;
	private tk2dBaseSprite up, up_hl, down, down_hl;
	
	public virtual void Start()
	{		
		back = transform.FindChild("back");
		
		pin = transform.FindChild("buttons/slider/pin");
		dragable _d = (dragable)pin.GetComponent(typeof(dragable));
		_d.OnDragBegin = pinDragStart;
		_d.OnDrag = pinDrag;
		_d.OnDragEnd = pinDragEnd;
		
		up = (tk2dBaseSprite)transform.FindChild("buttons/up").GetComponent(typeof(tk2dBaseSprite));
		up_hl = (tk2dBaseSprite)up.transform.GetChild(0).GetComponent(typeof(tk2dBaseSprite));
		
		down = (tk2dBaseSprite)transform.FindChild("buttons/down").GetComponent(typeof(tk2dBaseSprite));
		down_hl = (tk2dBaseSprite)down.transform.GetChild(0).GetComponent(typeof(tk2dBaseSprite));
	}
	
	public virtual void OnEnable()
	{
		
	}
	
	public virtual void OnDisable()
	{
		
	}
	
	private bool slided;
	
	private float mapH = 1824, mapV, mapHS, minP, maxP;
	
	public virtual float Scale
	{
		get
		{
			return back.localScale.x;
		}
	}
	
	public virtual void Update()
	{
		mapV = mapH - Screen.height;
		mapHS = Screen.height / 2;
		
		minP = (768f - Screen.height) / 2;
		// With a 768-pixel screen and Scale 1, minP is 0 and maxP is 1056, so back y stays within
		// -1056 to 0.
		maxP = (mapH * Scale - Screen.height) - minP;
		
		float _c = 0;
		
		if(!slided)
		{
			float _a = mouse.Pos().y;
			float _b = 0;
			
			_c = -(mapHS - mapV);
			
			// Outside the vertical band or the screen width, or in the middle 200 to 568 region,
			// nothing scrolls and the highlights fade.
			if(_a > 768 || _a < 0 || (!(_a < 200) && _a <= 568) || (Input.mousePosition.x < 0 || !(Input.mousePosition.x <= Screen.width)))
			{
				SetAlpha(up_hl, Mathf.Clamp(up_hl.color.a - Time.deltaTime * 3, 0, up.color.a));
				SetAlpha(down_hl, Mathf.Clamp(down_hl.color.a - Time.deltaTime * 3, 0, down.color.a));
			}
			else if(!(_a <= 568))
			{
				// A cursor at 768 gives -40, moving back down 800 units per second.
				_b = ((568 - _a) / 5);
				
				SetAlpha(up_hl, Mathf.Clamp(up_hl.color.a + Time.deltaTime * 3, 0, up.color.a));
				SetAlpha(down_hl, Mathf.Clamp(down_hl.color.a - Time.deltaTime * 3, 0, down.color.a));
			}
			else if(!(_a >= 200))
			{
			
				_b = ((200 - _a) / 5);
				
				SetAlpha(down_hl, Mathf.Clamp(down_hl.color.a + Time.deltaTime * 3, 0, down.color.a));
				SetAlpha(up_hl, Mathf.Clamp(up_hl.color.a - Time.deltaTime * 3, 0, up.color.a));
			}
			
			SetY(back, Mathf.Clamp(back.localPosition.y + _b * Time.deltaTime * 20, -maxP, minP));
			
			// Maps back y linearly onto pin y: minP gives 20 and -maxP gives 480.
			SetY(pin, 20 - (((back.localPosition.y - minP) / (maxP + minP)) * 460));
		}
		
		// _c stays 0 while dragging, so the up arrow's threshold is then zero.
		SetAlpha(up, Mathf.Clamp(up.color.a + Time.deltaTime * 3 * (back.localPosition.y <= -_c ? -1 : 1), 0, 1));
		SetAlpha(down, Mathf.Clamp(down.color.a + Time.deltaTime * 3 * (back.localPosition.y >= mapHS ? -1 : 1), 0, 1));
	}
	
	public virtual void pinDragStart()
	{
		slided = true;
	}
	
	public virtual void pinDrag(UnityEngine.Vector2 v)
	{
		// Inverse of the pin mapping in Update; Mathf.Lerp clamps its factor, so pin values past
		// 20 or 480 stop at the bounds.
		float _i = Mathf.Lerp(minP, -maxP, (v.y - 20) / 460);
		SetY(back, _i);
	}
	
	public virtual void pinDragEnd()
	{
		slided = false;
	}
	
	private static void SetAlpha(tk2dBaseSprite s, float a)
	{
		Color _col = s.color;
		_col.a = a;
		s.color = _col;
	}
	
	private static void SetY(Transform t, float y)
	{
		Vector3 _p = t.localPosition;
		_p.y = y;
		t.localPosition = _p;
	}

}
