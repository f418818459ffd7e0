// Stand-in for the Boo and UnityScript runtime libraries (Boo.Lang, UnityScript.Lang) that
// UnityScript-era code calls: ICallable, RuntimeServices, the dynamic Array and UnityRuntimeServices.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Boo.Lang
{
	public interface ICallable
	{
		object Call(object[] args);
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static bool EqualityOperator(object a, object b)
		{
			if (a == null || b == null)
			{
				object other = a ?? b;
				return other == null || (other is UnityEngine.Object && !(UnityEngine.Object)other);
			}
			if (IsNumber(a) && IsNumber(b)) return Convert.ToDouble(a) == Convert.ToDouble(b);
			return a.Equals(b);
		}

		static bool IsNumber(object o) { return o is int || o is long || o is float || o is double || o is short || o is byte || o is decimal; }

		/// <summary>UnityScript truth: null, false, zero, an empty string and a destroyed object are false.</summary>
		public static bool ToBool(object o)
		{
			if (o == null) return false;
			if (o is bool) return (bool)o;
			if (o is string) return ((string)o).Length > 0;
			if (IsNumber(o)) return Convert.ToDouble(o) != 0;
			if (o is UnityEngine.Object) return (UnityEngine.Object)o;
			return true;
		}

		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(toType)) return Convert.ChangeType(value, toType);
			throw new InvalidCastException("Cannot coerce " + value.GetType() + " to " + toType);
		}
	}
}

namespace UnityScript.Lang
{
	/// <summary>UnityScript's dynamic array.</summary>
	public class Array : CollectionBase
	{
		public int length { get { return Count; } }
		public object this[int index] { get { return InnerList[index]; } set { InnerList[index] = value; } }
		public void Add(object value) { InnerList.Add(value); }
		public void Sort(Comparison<object> comparison) { InnerList.Sort(Comparer<object>.Create(comparison)); }
	}

	public static class UnityRuntimeServices
	{
		public static IEnumerator GetEnumerator(object o)
		{
			if (o is IEnumerable) return ((IEnumerable)o).GetEnumerator();
			throw new ArgumentException("not enumerable: " + o);
		}

		/// <summary>Writes a changed loop variable back to the collection (nothing to do for read-only loops).</summary>
		public static void Update(IEnumerator e, object newValue) { }
	}
}
