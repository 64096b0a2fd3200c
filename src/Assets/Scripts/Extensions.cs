/*
 * Each method returns a copy of a Color or Vector2 with one component replaced; these are structs,
 * so the caller's value is untouched.
 */
using UnityEngine;

public static class Extensions {
	public static Color WithAlpha (this Color c, float a){
		c.a = a;
		return c;
	}

	public static Vector2 WithX (this Vector2 v, float x){
		v.x = x;
		return v;
	}

	public static Vector2 WithY (this Vector2 v, float y){
		v.y = y;
		return v;
	}
}
