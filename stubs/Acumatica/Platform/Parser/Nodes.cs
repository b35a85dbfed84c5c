// Stand-in for Acumatica: the formula tree nodes (constants, operators, function calls) and their evaluation.
using System;
using System.Globalization;

namespace PX.Common.Parser
{
	internal enum UnaryOperator
	{
		Negate,
		Not
	}

	internal enum BinaryOperator
	{
		Add,
		Subtract,
		Multiply,
		Divide,
		Modulo,
		Concat,
		Equal,
		NotEqual,
		Less,
		LessOrEqual,
		Greater,
		GreaterOrEqual,
		And,
		Or
	}

	internal sealed class ConstantNode : ExpressionNode
	{
		private readonly object value;

		public ConstantNode(object value, ParserContext context)
			: base(context)
		{
			this.value = value;
		}

		public override object Eval(object row)
		{
			return value;
		}
	}

	internal sealed class UnaryNode : ExpressionNode
	{
		private readonly UnaryOperator op;
		private readonly ExpressionNode operand;

		public UnaryNode(UnaryOperator op, ExpressionNode operand, ParserContext context)
			: base(context)
		{
			this.op = op;
			this.operand = operand;
		}

		public override object Eval(object row)
		{
			object value = operand.Eval(row);
			if (op == UnaryOperator.Not)
			{
				return value == null ? (object)null : !Operations.ToBool(value);
			}
			if (value == null)
			{
				return null;
			}
			if (value is TimeSpan span)
			{
				return span.Negate();
			}
			return -Operations.ToDecimal(value);
		}
	}

	internal sealed class BinaryNode : ExpressionNode
	{
		private readonly BinaryOperator op;
		private readonly ExpressionNode left;
		private readonly ExpressionNode right;

		public BinaryNode(BinaryOperator op, ExpressionNode left, ExpressionNode right, ParserContext context)
			: base(context)
		{
			this.op = op;
			this.left = left;
			this.right = right;
		}

		public override object Eval(object row)
		{
			if (op == BinaryOperator.And)
			{
				return Operations.ToBool(left.Eval(row)) && Operations.ToBool(right.Eval(row));
			}
			if (op == BinaryOperator.Or)
			{
				return Operations.ToBool(left.Eval(row)) || Operations.ToBool(right.Eval(row));
			}
			object a = left.Eval(row);
			object b = right.Eval(row);
			switch (op)
			{
				case BinaryOperator.Add:
					return Operations.Add(a, b);
				case BinaryOperator.Subtract:
					return Operations.Subtract(a, b);
				case BinaryOperator.Multiply:
					return Operations.Arithmetic(a, b, (x, y) => x * y);
				case BinaryOperator.Divide:
					return Operations.Arithmetic(a, b, (x, y) => x / y);
				case BinaryOperator.Modulo:
					return Operations.Arithmetic(a, b, (x, y) => x % y);
				case BinaryOperator.Concat:
					return Operations.ToText(a) + Operations.ToText(b);
				case BinaryOperator.Equal:
					return Operations.AreEqual(a, b);
				case BinaryOperator.NotEqual:
					return !Operations.AreEqual(a, b);
				default:
					if (a == null || b == null)
					{
						return false;
					}
					int compared = Operations.Compare(a, b);
					switch (op)
					{
						case BinaryOperator.Less:
							return compared < 0;
						case BinaryOperator.LessOrEqual:
							return compared <= 0;
						case BinaryOperator.Greater:
							return compared > 0;
						default:
							return compared >= 0;
					}
			}
		}
	}

	internal sealed class FunctionNode : ExpressionNode
	{
		public FunctionNode(string name, ParserContext context)
			: base(context)
		{
			Name = name;
		}

		public string Name { get; }

		public ExpressionNode[] Arguments { get; set; }

		public override object Eval(object row)
		{
			return context.CallFunction(Name, Arguments, row);
		}
	}

	internal static class Operations
	{
		public static bool IsNumber(object value)
		{
			return value is decimal || value is int || value is long || value is short || value is byte || value is double
				|| value is float || value is uint || value is ulong || value is ushort || value is sbyte;
		}

		public static decimal ToDecimal(object value)
		{
			if (value == null)
			{
				return 0m;
			}
			if (value is bool flag)
			{
				return flag ? 1m : 0m;
			}
			if (value is string s)
			{
				decimal parsed;
				if (decimal.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out parsed))
				{
					return parsed;
				}
				throw new InvalidCastException(string.Format("'{0}' is not a number.", s));
			}
			return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
		}

		public static bool ToBool(object value)
		{
			if (value == null)
			{
				return false;
			}
			if (value is bool flag)
			{
				return flag;
			}
			if (IsNumber(value))
			{
				return ToDecimal(value) != 0m;
			}
			if (value is string s)
			{
				bool parsed;
				if (bool.TryParse(s.Trim(), out parsed))
				{
					return parsed;
				}
				decimal number;
				if (decimal.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
				{
					return number != 0m;
				}
				throw new InvalidCastException(string.Format("'{0}' is not a boolean.", s));
			}
			return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
		}

		public static string ToText(object value)
		{
			if (value == null)
			{
				return string.Empty;
			}
			if (value is IFormattable formattable)
			{
				return formattable.ToString(null, CultureInfo.InvariantCulture);
			}
			return value.ToString();
		}

		public static DateTime ToDate(object value)
		{
			if (value is DateTime date)
			{
				return date;
			}
			if (value is string s)
			{
				return DateTime.Parse(s, CultureInfo.InvariantCulture);
			}
			return Convert.ToDateTime(value, CultureInfo.InvariantCulture);
		}

		public static object Add(object a, object b)
		{
			if (a is string || b is string)
			{
				return ToText(a) + ToText(b);
			}
			if (a == null || b == null)
			{
				return null;
			}
			if (a is DateTime date)
			{
				return b is TimeSpan span ? date.Add(span) : date.AddDays((double)ToDecimal(b));
			}
			if (b is DateTime other)
			{
				return a is TimeSpan span ? other.Add(span) : other.AddDays((double)ToDecimal(a));
			}
			if (a is TimeSpan x && b is TimeSpan y)
			{
				return x + y;
			}
			return ToDecimal(a) + ToDecimal(b);
		}

		public static object Subtract(object a, object b)
		{
			if (a == null || b == null)
			{
				return null;
			}
			if (a is DateTime date)
			{
				if (b is DateTime other)
				{
					return date - other;
				}
				return b is TimeSpan span ? date.Subtract(span) : date.AddDays(-(double)ToDecimal(b));
			}
			if (a is TimeSpan x && b is TimeSpan y)
			{
				return x - y;
			}
			return ToDecimal(a) - ToDecimal(b);
		}

		public static object Arithmetic(object a, object b, Func<decimal, decimal, decimal> operation)
		{
			if (a == null || b == null)
			{
				return null;
			}
			return operation(ToDecimal(a), ToDecimal(b));
		}

		public static bool AreEqual(object a, object b)
		{
			if (a == null || b == null)
			{
				return a == null && b == null;
			}
			return Compare(a, b) == 0;
		}

		public static int Compare(object a, object b)
		{
			if (IsNumber(a) && IsNumber(b))
			{
				return ToDecimal(a).CompareTo(ToDecimal(b));
			}
			if (IsNumber(a) || IsNumber(b))
			{
				decimal x;
				decimal y;
				if (TryNumber(a, out x) && TryNumber(b, out y))
				{
					return x.CompareTo(y);
				}
			}
			if (a is bool || b is bool)
			{
				bool p;
				bool q;
				if (TryBool(a, out p) && TryBool(b, out q))
				{
					return p.CompareTo(q);
				}
			}
			if (a is DateTime || b is DateTime)
			{
				return ToDate(a).CompareTo(ToDate(b));
			}
			if (a is TimeSpan s && b is TimeSpan t)
			{
				return s.CompareTo(t);
			}
			if (a is Guid g && b is Guid h)
			{
				return g.CompareTo(h);
			}
			return string.CompareOrdinal(ToText(a), ToText(b));
		}

		private static bool TryNumber(object value, out decimal number)
		{
			if (IsNumber(value))
			{
				number = ToDecimal(value);
				return true;
			}
			if (value is string s)
			{
				return decimal.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out number);
			}
			number = 0m;
			return false;
		}

		private static bool TryBool(object value, out bool flag)
		{
			if (value is bool b)
			{
				flag = b;
				return true;
			}
			if (value is string s)
			{
				return bool.TryParse(s.Trim(), out flag);
			}
			flag = false;
			return false;
		}
	}
}
