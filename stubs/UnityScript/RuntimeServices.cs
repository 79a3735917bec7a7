// Stand-in for the Boo runtime services (Boo.Lang.Runtime) that compiled UnityScript calls.
using System;
using System.Globalization;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string lhs, string rhs) { return lhs + rhs; }
		public static string op_Addition(string lhs, object rhs) { return lhs + ToText(rhs); }
		public static string op_Addition(object lhs, string rhs) { return ToText(lhs) + rhs; }

		static string ToText(object value)
		{
			return value is IFormattable ? ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture) : "" + value;
		}

		static bool IsNumber(object value)
		{
			return value is int || value is long || value is short || value is byte || value is sbyte || value is uint
				|| value is ulong || value is ushort || value is float || value is double || value is decimal;
		}

		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs == rhs) return true;
			if (lhs == null || rhs == null) return false;
			if (IsNumber(lhs) && IsNumber(rhs))
				return Convert.ToDouble(lhs, CultureInfo.InvariantCulture) == Convert.ToDouble(rhs, CultureInfo.InvariantCulture);
			return lhs.Equals(rhs);
		}

		public static bool ToBool(object value)
		{
			if (value == null) return false;
			if (value is bool) return (bool)value;
			if (value is string) return ((string)value).Length > 0;
			if (IsNumber(value)) return Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
			return true;
		}

		public static float UnboxSingle(object value)
		{
			return Convert.ToSingle(value, CultureInfo.InvariantCulture);
		}

		public static int UnboxInt32(object value)
		{
			return Convert.ToInt32(value, CultureInfo.InvariantCulture);
		}
	}
}
