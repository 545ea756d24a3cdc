// Stand-in of the Boo runtime that the scripts converted from UnityScript call: the callable interface and the
// equality and string-joining helpers of RuntimeServices. Written from the game's calls only.
using System;

namespace Boo.Lang
{
	/// <summary>Something that can be called with a list of arguments (a UnityScript function value).</summary>
	public interface ICallable
	{
		object Call(object[] args);
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		/// <summary>
		/// The == of UnityScript on two untyped values. An engine object that has been destroyed equals null
		/// (the engine's own == decides whenever an engine object is on either side); numbers are equal by value
		/// whatever their types (1 == 1.0); anything else by Equals.
		/// </summary>
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs is UnityEngine.Object || rhs is UnityEngine.Object)
			{
				if (lhs == null || rhs == null) return ((lhs ?? rhs) as UnityEngine.Object) == null;
				if (lhs is UnityEngine.Object l && rhs is UnityEngine.Object r) return l == r;
				return false;
			}
			if (lhs == null || rhs == null) return lhs == rhs;
			if (IsNumber(lhs) && IsNumber(rhs)) return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
			return lhs.Equals(rhs);
		}

		static bool IsNumber(object o)
		{
			TypeCode code = Type.GetTypeCode(o.GetType());
			return code >= TypeCode.SByte && code <= TypeCode.Decimal;
		}

		public static string op_Addition(string lhs, string rhs)
		{
			return lhs + rhs;
		}
	}
}
