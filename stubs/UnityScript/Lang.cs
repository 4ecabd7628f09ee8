// Engine stand-in: UnityScript's runtime library (UnityScript.Lang: Array, UnityRuntimeServices, UnityBuiltins)
// as the scripts converted from UnityScript call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace UnityScript.Lang
{
	public class Array : IEnumerable
	{
		readonly List<object> items = new List<object>();
		public Array(int capacity) { for (int i = 0; i < capacity; i++) items.Add(null); }
		public int Count => items.Count;
		public object this[int index] { get => items[index]; set => items[index] = value; }
		public System.Array ToBuiltin(Type type)
		{
			var a = System.Array.CreateInstance(type, items.Count);
			for (int i = 0; i < items.Count; i++) a.SetValue(Boo.Lang.Runtime.RuntimeServices.Coerce(items[i], type), i);
			return a;
		}
		public IEnumerator GetEnumerator() => items.GetEnumerator();
	}

	public static class UnityRuntimeServices
	{
		public static IEnumerator GetEnumerator(object obj) => obj is IEnumerable e ? e.GetEnumerator() : new[] { obj }.GetEnumerator();
		/// <summary>
		/// The empty body stores nothing in this stub, so a value assigned to a for-in loop's
		/// variable is not written back into the list, unlike UnityScript's runtime, which updates
		/// the list's element.
		/// </summary>
		public static void Update(IEnumerator e, object value) { }
	}

	public static class UnityBuiltins
	{
		public static int parseInt(string value)
		{
			var m = Regex.Match(value ?? "", @"^\s*[-+]?\d+");
			return m.Success && int.TryParse(m.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : 0;
		}
		public static float parseFloat(int value) => value;
	}
}
