/*
 * Gives a sprite transform a random radius, turn speed, alpha and scale; CalcPosition circles it
 * around its start point and eases the transform there.
 */
using UnityEngine;

[System.Serializable]
public class Fly
{
	private Transform _t;
	private float _radius, _angle, _speed;
	private UnityEngine.Vector2 _position, _target;
	public Fly(Transform t)
	{
		_t = t;
		_position = _t.localPosition;
		_target = _position;
		
		_radius = 5 + Random.value * 5;
		
		_speed = -1 + Random.value * 2;
		
		tk2dSprite _s = (tk2dSprite)_t.GetComponent(typeof(tk2dSprite));
		Color _c = _s.color;
		_c.a = 0.5f + (Random.value * 0.5f);
		_s.color = _c;
		float _g = 0.5f + (Random.value * 0.25f);
	    _s.scale = new Vector3(_g, _g, 1);
	}
	
	public virtual void NewTarget()
	{
	}
	
	public virtual void CalcPosition()
	{
		// Orbit steps toggle on and off as time times target x crosses integers; with target x of
		// zero they never run.
		if((int)(Time.realtimeSinceStartup * _target.x) % 2 != 0)
		{
			_angle += Time.deltaTime * _speed;
			// Offset length is rerolled every frame, up to eight radii.
			_position.x = _target.x + (Mathf.Sin(_angle) * (_radius * Random.value * 8));
			_position.y = _target.y + (Mathf.Cos(_angle) * (_radius * Random.value * 8));
		}
		
		_t.localPosition = Vector2.Lerp(_t.localPosition, _position, Time.deltaTime * 0.5f);
	}
	
}
