using System;
using UnityEngine;

// Delegates and adapters that the UnityScript compiler generated for the decompiled code
namespace CompilerGenerated
{
	public delegate void apq();

	public delegate void apr(GameObject ob);

	public delegate void apu(Vector2 v);

	public delegate void apn();

	public static class apt
	{
		public static Action Adapt(apq f)
		{
			return () => f();
		}
	}

	public static class apv
	{
		public static Action<Vector2> Adapt(apu f)
		{
			return v => f(v);
		}
	}
}
