// Engine stand-in: Boo's runtime (Boo.Lang.Runtime.RuntimeServices), which UnityScript code calls for its casts.
using System;
using System.Globalization;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(toType)) return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
			throw new InvalidCastException($"Cannot coerce {value.GetType()} to {toType}");
		}
	}
}
