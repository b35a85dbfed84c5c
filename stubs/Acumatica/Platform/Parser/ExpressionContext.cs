// Stand-in for Acumatica: the formula language's functions (IIf, Switch, IsNull, conversions, text, math, dates).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace PX.Common.Parser
{
	public class ExpressionContext : ParserContext
	{
		private delegate object Function(ExpressionNode[] arguments, object row);

		private static readonly Dictionary<string, Function> functions = new Dictionary<string, Function>(StringComparer.OrdinalIgnoreCase)
		{
			{ "IIf", (a, r) => { Count("IIf", a, 3, 3); return Operations.ToBool(a[0].Eval(r)) ? a[1].Eval(r) : a[2].Eval(r); } },
			{ "Switch", Switch },
			{ "IsNull", (a, r) => { Count("IsNull", a, 2, 2); return a[0].Eval(r) ?? a[1].Eval(r); } },
			{ "Round", (a, r) => { Count("Round", a, 1, 2); object v = a[0].Eval(r); return v == null ? null : (object)Math.Round(Operations.ToDecimal(v), a.Length > 1 ? (int)Operations.ToDecimal(a[1].Eval(r)) : 0, MidpointRounding.AwayFromZero); } },
			{ "Abs", (a, r) => Numeric("Abs", a, r, Math.Abs) },
			{ "Floor", (a, r) => Numeric("Floor", a, r, Math.Floor) },
			{ "Ceiling", (a, r) => Numeric("Ceiling", a, r, Math.Ceiling) },
			{ "Min", (a, r) => Extreme("Min", a, r, -1) },
			{ "Max", (a, r) => Extreme("Max", a, r, 1) },
			{ "Pow", (a, r) => { Count("Pow", a, 2, 2); object x = a[0].Eval(r); object y = a[1].Eval(r); return x == null || y == null ? null : (object)(decimal)Math.Pow((double)Operations.ToDecimal(x), (double)Operations.ToDecimal(y)); } },
			{ "CDec", (a, r) => Convert1("CDec", a, r, v => Operations.ToDecimal(v)) },
			{ "CDbl", (a, r) => Convert1("CDbl", a, r, v => (double)Operations.ToDecimal(v)) },
			{ "CInt", (a, r) => Convert1("CInt", a, r, v => (int)Math.Round(Operations.ToDecimal(v), MidpointRounding.ToEven)) },
			{ "CBool", (a, r) => Convert1("CBool", a, r, v => Operations.ToBool(v)) },
			{ "CDate", (a, r) => Convert1("CDate", a, r, v => Operations.ToDate(v)) },
			{ "CStr", (a, r) => { Count("CStr", a, 1, 1); return Operations.ToText(a[0].Eval(r)); } },
			{ "Len", (a, r) => { Count("Len", a, 1, 1); return (decimal)Operations.ToText(a[0].Eval(r)).Length; } },
			{ "UCase", (a, r) => Text1("UCase", a, r, s => s.ToUpperInvariant()) },
			{ "Upper", (a, r) => Text1("Upper", a, r, s => s.ToUpperInvariant()) },
			{ "LCase", (a, r) => Text1("LCase", a, r, s => s.ToLowerInvariant()) },
			{ "Lower", (a, r) => Text1("Lower", a, r, s => s.ToLowerInvariant()) },
			{ "Trim", (a, r) => Text1("Trim", a, r, s => s.Trim()) },
			{ "LTrim", (a, r) => Text1("LTrim", a, r, s => s.TrimStart()) },
			{ "RTrim", (a, r) => Text1("RTrim", a, r, s => s.TrimEnd()) },
			{ "Left", (a, r) => { Count("Left", a, 2, 2); string s = Operations.ToText(a[0].Eval(r)); int n = (int)Operations.ToDecimal(a[1].Eval(r)); return s.Substring(0, Math.Max(0, Math.Min(n, s.Length))); } },
			{ "Right", (a, r) => { Count("Right", a, 2, 2); string s = Operations.ToText(a[0].Eval(r)); int n = Math.Max(0, Math.Min((int)Operations.ToDecimal(a[1].Eval(r)), s.Length)); return s.Substring(s.Length - n); } },
			{ "Substring", Substring },
			{ "Replace", (a, r) => { Count("Replace", a, 3, 3); string s = Operations.ToText(a[0].Eval(r)); string from = Operations.ToText(a[1].Eval(r)); return from.Length == 0 ? s : s.Replace(from, Operations.ToText(a[2].Eval(r))); } },
			{ "Concat", (a, r) => string.Concat(a.Select(n => Operations.ToText(n.Eval(r)))) },
			{ "Contains", (a, r) => { Count("Contains", a, 2, 2); return Operations.ToText(a[0].Eval(r)).Contains(Operations.ToText(a[1].Eval(r))); } },
			{ "Today", (a, r) => { Count("Today", a, 0, 0); return DateTime.Today; } },
			{ "Now", (a, r) => { Count("Now", a, 0, 0); return DateTime.Now; } },
			{ "Year", (a, r) => DatePart("Year", a, r, d => d.Year) },
			{ "Month", (a, r) => DatePart("Month", a, r, d => d.Month) },
			{ "Day", (a, r) => DatePart("Day", a, r, d => d.Day) },
			{ "DateAdd", DateAdd },
		};

		public override bool IsFunction(string name)
		{
			return name != null && functions.ContainsKey(name);
		}

		public override object CallFunction(string name, ExpressionNode[] arguments, object row)
		{
			Function function;
			if (name == null || !functions.TryGetValue(name, out function))
			{
				return base.CallFunction(name, arguments, row);
			}
			return function(arguments ?? new ExpressionNode[0], row);
		}

		private static void Count(string name, ExpressionNode[] arguments, int min, int max)
		{
			if (arguments.Length < min || arguments.Length > max)
			{
				string expected = min == max ? min.ToString(CultureInfo.InvariantCulture) : min + " to " + max;
				throw new ParserException(string.Format("The function '{0}' takes {1} argument(s), not {2}.", name, expected, arguments.Length));
			}
		}

		private static object Numeric(string name, ExpressionNode[] a, object row, Func<decimal, decimal> operation)
		{
			Count(name, a, 1, 1);
			object value = a[0].Eval(row);
			return value == null ? null : (object)operation(Operations.ToDecimal(value));
		}

		private static object Convert1(string name, ExpressionNode[] a, object row, Func<object, object> conversion)
		{
			Count(name, a, 1, 1);
			object value = a[0].Eval(row);
			return value == null ? null : conversion(value);
		}

		private static object Text1(string name, ExpressionNode[] a, object row, Func<string, string> operation)
		{
			Count(name, a, 1, 1);
			object value = a[0].Eval(row);
			return value == null ? null : operation(Operations.ToText(value));
		}

		private static object DatePart(string name, ExpressionNode[] a, object row, Func<DateTime, int> part)
		{
			Count(name, a, 1, 1);
			object value = a[0].Eval(row);
			return value == null ? null : (object)(decimal)part(Operations.ToDate(value));
		}

		private static object Extreme(string name, ExpressionNode[] a, object row, int sign)
		{
			if (a.Length < 1)
			{
				Count(name, a, 1, int.MaxValue);
			}
			object result = null;
			foreach (ExpressionNode node in a)
			{
				object value = node.Eval(row);
				if (value != null && (result == null || Math.Sign(Operations.Compare(value, result)) == sign))
				{
					result = value;
				}
			}
			return result;
		}

		private static object Switch(ExpressionNode[] a, object row)
		{
			if (a.Length < 2 || a.Length % 2 != 0)
			{
				throw new ParserException("The function 'Switch' takes pairs of condition and value.");
			}
			for (int i = 0; i < a.Length; i += 2)
			{
				if (Operations.ToBool(a[i].Eval(row)))
				{
					return a[i + 1].Eval(row);
				}
			}
			return null;
		}

		private static object Substring(ExpressionNode[] a, object row)
		{
			Count("Substring", a, 2, 3);
			string s = Operations.ToText(a[0].Eval(row));
			int start = Math.Max(0, Math.Min((int)Operations.ToDecimal(a[1].Eval(row)), s.Length));
			if (a.Length == 2)
			{
				return s.Substring(start);
			}
			int length = Math.Max(0, Math.Min((int)Operations.ToDecimal(a[2].Eval(row)), s.Length - start));
			return s.Substring(start, length);
		}

		private static object DateAdd(ExpressionNode[] a, object row)
		{
			Count("DateAdd", a, 3, 3);
			object value = a[0].Eval(row);
			if (value == null)
			{
				return null;
			}
			DateTime date = Operations.ToDate(value);
			string unit = Operations.ToText(a[1].Eval(row)).Trim().ToLowerInvariant();
			int amount = (int)Operations.ToDecimal(a[2].Eval(row));
			switch (unit)
			{
				case "d":
				case "day":
					return date.AddDays(amount);
				case "m":
				case "month":
					return date.AddMonths(amount);
				case "y":
				case "yyyy":
				case "year":
					return date.AddYears(amount);
				default:
					throw new ParserException(string.Format("The date part '{0}' is not known.", unit));
			}
		}
	}
}
