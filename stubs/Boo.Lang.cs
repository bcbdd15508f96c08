// Replacement for Boo.Lang.Runtime.RuntimeServices (Boo's runtime is served by no registry):
// only the calls that the converted scripts make, on boxed numbers.
using System;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static float UnboxSingle(object value) => Convert.ToSingle(value);
		public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs) => operatorName == "op_Division" ? (dynamic)lhs / (dynamic)rhs : throw new MissingMethodException(operatorName);
		public static object InvokeUnaryOperator(string operatorName, object operand) => operatorName == "op_UnaryNegation" ? -(dynamic)operand : throw new MissingMethodException(operatorName);
		public static object Coerce(object value, Type toType) => value == null || toType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, toType);
	}
}
