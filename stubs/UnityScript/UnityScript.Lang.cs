// Stand-in for the UnityScript runtime (UnityScript.Lang.dll): the dynamic Array and the builtins.
using System;
using System.Collections;
using System.Globalization;

namespace UnityScript.Lang
{
	// UnityScript's growable, untyped Array.
	public class Array : IEnumerable
	{
		private readonly ArrayList items;

		public Array()
		{
			items = new ArrayList();
		}

		public Array(params object[] values)
		{
			items = new ArrayList(values);
		}

		public Array(IEnumerable values)
		{
			items = new ArrayList();
			foreach (object value in values)
				items.Add(value);
		}

		public static implicit operator Array(System.Array values)
		{
			return new Array((IEnumerable)values);
		}

		public int length { get { return items.Count; } }
		public int Count { get { return items.Count; } }

		public object this[int index]
		{
			get { return items[index]; }
			set { items[index] = value; }
		}

		public void Add(object value)
		{
			items.Add(value);
		}

		public void Remove(object value)
		{
			items.Remove(value);
		}

		public void Clear()
		{
			items.Clear();
		}

		public void Reverse()
		{
			items.Reverse();
		}

		public bool Contains(object value)
		{
			return items.Contains(value);
		}

		public System.Array ToBuiltin(Type elementType)
		{
			return items.ToArray(elementType);
		}

		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}
	}

	public static class UnityRuntimeServices
	{
		public static readonly IEnumerator EmptyEnumerator = new object[0].GetEnumerator();

		// UnityScript's `for (x in y)` over a Transform's children or an Array.
		public static IEnumerator GetEnumerator(object collection)
		{
			return ((IEnumerable)collection).GetEnumerator();
		}

		// Writes a changed value-type loop element back; the elements the game passes are references.
		public static void Update(IEnumerator enumerator, object value)
		{
		}

		public static Type GetTypeOf(object value)
		{
			return value == null ? null : value.GetType();
		}
	}

	public static class UnityBuiltins
	{
		public static int parseInt(string value)
		{
			return int.Parse(value.Trim(), CultureInfo.InvariantCulture);
		}

		public static int parseInt(float value)
		{
			return (int)value;
		}

		public static float parseFloat(string value)
		{
			return float.Parse(value.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
		}
	}
}
