// Stand-in for the Boo runtime (Boo.Lang.dll) that the decompiled UnityScript code calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Boo.Lang
{
	// Base of a decompiled UnityScript generator: an enumerable that hands out a fresh enumerator.
	public abstract class GenericGenerator<T> : IEnumerable<T>
	{
		public abstract IEnumerator<T> GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	// Base of a generator's enumerator: the subclass's MoveNext sets Current through Yield.
	public abstract class GenericGeneratorEnumerator<T> : IEnumerator<T>
	{
		protected T _current;

		public T Current { get { return _current; } }
		object IEnumerator.Current { get { return _current; } }

		public abstract bool MoveNext();

		protected bool Yield(T value)
		{
			_current = value;
			return true;
		}

		public virtual void Reset()
		{
			throw new NotSupportedException();
		}

		public virtual void Dispose()
		{
		}
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		// Boo's array "+": a new array of the element type holding the first array's items, then the second's.
		public static Array AddArrays(Type elementType, Array lhs, Array rhs)
		{
			Array result = Array.CreateInstance(elementType, lhs.Length + rhs.Length);
			Array.Copy(lhs, 0, result, 0, lhs.Length);
			Array.Copy(rhs, 0, result, lhs.Length, rhs.Length);
			return result;
		}

		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value))
				return value;
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(toType))
				return Convert.ChangeType(value, toType, System.Globalization.CultureInfo.InvariantCulture);
			throw new InvalidCastException("Cannot coerce " + value.GetType() + " to " + toType);
		}

		/// <summary>
		/// This uses only object.Equals, so 1 and 1.0 compare unequal here, whereas Boo's runtime
		/// promotes numbers before comparing.
		/// </summary>
		public static bool EqualityOperator(object lhs, object rhs)
		{
			return object.Equals(lhs, rhs);
		}

		public static bool op_Equality(Array lhs, Array rhs)
		{
			if (lhs == null || rhs == null)
				return lhs == rhs;
			if (lhs.Length != rhs.Length)
				return false;
			for (int i = 0; i < lhs.Length; i++)
				if (!object.Equals(lhs.GetValue(i), rhs.GetValue(i)))
					return false;
			return true;
		}

		public static string op_Addition(string lhs, string rhs)
		{
			return lhs + rhs;
		}

		public static string op_Addition(string lhs, object rhs)
		{
			return lhs + rhs;
		}

		public static string op_Addition(object lhs, string rhs)
		{
			return lhs + rhs;
		}

		public static float UnboxSingle(object value)
		{
			return Convert.ToSingle(value, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
