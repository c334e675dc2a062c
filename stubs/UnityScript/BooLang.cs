// Stand-in for the Boo runtime: the Hash dictionary and the runtime conversion helpers.
using System;
using System.Collections;
using System.Globalization;

namespace Boo.Lang
{
	// A Hashtable, usable with collection initialisers.
	public class Hash : Hashtable
	{
		public Hash()
		{
		}
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		// string + anything: concatenation.
		public static string op_Addition(string lhs, object rhs)
		{
			return lhs + rhs;
		}

		// The value itself when it already is of that type (or null), else converted to it.
		public static object Coerce(object value, Type toType)
		{
			if (toType == null) throw new ArgumentNullException("toType");
			if (value == null || toType.IsInstanceOfType(value)) return value;
			return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
		}

		// An int from any boxed number; fractional values are truncated, as a cast does.
		public static int UnboxInt32(object value)
		{
			if (value is int) return (int)value;
			if (value is float) return checked((int)(float)value);
			if (value is double) return checked((int)(double)value);
			if (value is decimal) return (int)(decimal)value;
			IConvertible convertible = value as IConvertible;
			if (convertible != null)
			{
				switch (convertible.GetTypeCode())
				{
				case TypeCode.SByte:
				case TypeCode.Byte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
					return convertible.ToInt32(CultureInfo.InvariantCulture);
				}
			}
			throw new InvalidCastException("Cannot unbox " + (value == null ? "null" : value.GetType().FullName) + " as an int.");
		}
	}
}
