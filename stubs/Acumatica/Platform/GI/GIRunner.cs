// Stand-in for Acumatica: the runner of a generic inquiry (joins, conditions, parameters, grouping, sorting).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using PX.Common.Parser;

namespace PX.Data.Maintenance.GI
{
	internal sealed class GIRunner
	{
		private readonly PXGraph graph;
		private readonly GIDescription description;
		private readonly IDictionary<string, object> parameters;
		private readonly Dictionary<string, Type> tables = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

		internal GIRunner(PXGraph graph, GIDescription description, IDictionary<string, object> parameters)
		{
			this.graph = graph;
			this.description = description;
			this.parameters = parameters ?? new Dictionary<string, object>();
		}

		internal List<GenericResult> Run()
		{
			List<GITable> giTables = description.Tables.OrderBy(t => t.LineNbr).ToList();
			if (giTables.Count == 0)
			{
				return new List<GenericResult>();
			}
			foreach (GITable table in giTables)
			{
				tables[table.Alias ?? table.Name] = FindType(table.Name);
			}
			GITable first = giTables[0];
			List<Dictionary<string, object>> rows = ReadTable(first.Alias ?? first.Name)
				.Select(r => new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { [first.Alias ?? first.Name] = r })
				.ToList();
			foreach (GIRelation relation in description.Relations.Where(r => r.IsActive != false).OrderBy(r => r.LineNbr))
			{
				rows = Join(rows, relation);
			}
			List<GIWhere> wheres = description.Wheres.Where(w => w.IsActive != false).OrderBy(w => w.LineNbr).ToList();
			rows = rows.Where(r => Verify(wheres, r)).ToList();
			rows = Group(rows);
			rows = Sort(rows);
			return rows.Select(ToResult).ToList();
		}

		private static Type FindType(string fullName)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type type = assembly.GetType(fullName, false);
				if (type != null)
				{
					return type;
				}
			}
			throw new PXException(string.Format("The table {0} of the generic inquiry cannot be found.", fullName));
		}

		private List<object> ReadTable(string alias)
		{
			MethodInfo select = typeof(PXGraph).GetMethods()
				.Single(m => m.Name == "Select" && m.IsGenericMethodDefinition && m.GetParameters().Length == 0)
				.MakeGenericMethod(tables[alias]);
			return ((IEnumerable<object>)select.Invoke(graph, null)).ToList();
		}

		private List<Dictionary<string, object>> Join(List<Dictionary<string, object>> rows, GIRelation relation)
		{
			if (!tables.ContainsKey(relation.ChildTable ?? string.Empty))
			{
				throw new PXException(string.Format("The table {0} of the generic inquiry relation is not in the inquiry.", relation.ChildTable));
			}
			List<object> children = ReadTable(relation.ChildTable);
			List<GIOn> ons = description.Ons.Where(o => o.RelationNbr == relation.LineNbr).OrderBy(o => o.LineNbr).ToList();
			bool left = relation.JoinType == "L";
			List<Dictionary<string, object>> result = new List<Dictionary<string, object>>();
			foreach (Dictionary<string, object> row in rows)
			{
				bool matched = false;
				foreach (object child in children)
				{
					Dictionary<string, object> joined = new Dictionary<string, object>(row, StringComparer.OrdinalIgnoreCase) { [relation.ChildTable] = child };
					List<Term> terms = ons.Select(o => new Term(o.OpenBrackets, o.CloseBrackets, o.Operation,
						() => Compare(GetField(joined, relation.ParentTable, o.ParentField), o.Condition,
							GetField(joined, relation.ChildTable, o.ChildField), null))).ToList();
					if (Evaluate(terms))
					{
						matched = true;
						result.Add(joined);
					}
				}
				if (!matched && left)
				{
					result.Add(new Dictionary<string, object>(row, StringComparer.OrdinalIgnoreCase) { [relation.ChildTable] = null });
				}
			}
			return result;
		}

		private bool Verify(List<GIWhere> wheres, Dictionary<string, object> row)
		{
			List<Term> terms = new List<Term>();
			foreach (GIWhere where in wheres)
			{
				if (IsMissingParameter(where.Value1) || IsMissingParameter(where.Value2))
				{
					continue;
				}
				terms.Add(new Term(where.OpenBrackets, where.CloseBrackets, where.Operation,
					() => Compare(GetField(row, where.DataFieldName), where.Condition, GetValue(row, where.Value1), GetValue(row, where.Value2))));
			}
			return Evaluate(terms);
		}

		private bool IsMissingParameter(string value)
		{
			string name = ParameterName(value);
			return name != null && (!parameters.TryGetValue(name, out object given) || given == null || (given is string s && s.Length == 0))
				&& DefaultOf(name) == null;
		}

		private static string ParameterName(string value)
		{
			return value != null && value.StartsWith("[") && value.EndsWith("]") ? value.Substring(1, value.Length - 2) : null;
		}

		private string DefaultOf(string name)
		{
			return description.Filters.FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase))?.DefaultValue;
		}

		private object GetValue(Dictionary<string, object> row, string value)
		{
			string name = ParameterName(value);
			if (name != null)
			{
				return parameters.TryGetValue(name, out object given) && given != null ? given : DefaultOf(name);
			}
			if (value != null && value.StartsWith("="))
			{
				return GetField(row, value.Substring(1));
			}
			return value;
		}

		private object GetField(Dictionary<string, object> row, string aliasAndField)
		{
			int dot = (aliasAndField ?? string.Empty).IndexOf('.');
			if (dot < 0)
			{
				throw new PXException(string.Format("The field {0} of the generic inquiry must be written as Table.Field.", aliasAndField));
			}
			return GetField(row, aliasAndField.Substring(0, dot), aliasAndField.Substring(dot + 1));
		}

		private object GetField(Dictionary<string, object> row, string alias, string field)
		{
			int dot = field.IndexOf('.');
			if (dot >= 0)
			{
				alias = field.Substring(0, dot);
				field = field.Substring(dot + 1);
			}
			if (!row.TryGetValue(alias, out object item) || item == null)
			{
				return null;
			}
			return graph.Caches[item.GetType()].GetValue(item, field);
		}

		private static bool Compare(object left, string condition, object value1, object value2)
		{
			switch ((condition ?? "E").ToUpperInvariant())
			{
				case "NU": return IsEmpty(left);
				case "NN": return !IsEmpty(left);
				case "E": return CompareValues(left, value1) == 0;
				case "NE": return CompareValues(left, value1) != 0;
				case "G": return !IsEmpty(left) && CompareValues(left, value1) > 0;
				case "GE": return !IsEmpty(left) && CompareValues(left, value1) >= 0;
				case "L": return !IsEmpty(left) && CompareValues(left, value1) < 0;
				case "LE": return !IsEmpty(left) && CompareValues(left, value1) <= 0;
				case "B": return !IsEmpty(left) && CompareValues(left, value1) >= 0 && CompareValues(left, value2) <= 0;
				case "LI": return Text(left).IndexOf(Text(value1), StringComparison.OrdinalIgnoreCase) >= 0;
				case "NL": return Text(left).IndexOf(Text(value1), StringComparison.OrdinalIgnoreCase) < 0;
				case "RL": return Text(left).StartsWith(Text(value1), StringComparison.OrdinalIgnoreCase);
				case "LL": return Text(left).EndsWith(Text(value1), StringComparison.OrdinalIgnoreCase);
				default: throw new PXException(string.Format("The condition {0} of the generic inquiry is not known.", condition));
			}
		}

		private static bool IsEmpty(object value)
		{
			return value == null || (value is string s && s.Trim().Length == 0);
		}

		private static string Text(object value)
		{
			return Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
		}

		private static int CompareValues(object a, object b)
		{
			if (a == null || b == null)
			{
				return a == null && b == null ? 0 : (a == null ? -1 : 1);
			}
			if (a is string && !(b is string))
			{
				return -CompareValues(b, a);
			}
			if (b is string text && !(a is string))
			{
				b = ConvertText(text, a.GetType());
			}
			if (IsNumber(a) && IsNumber(b))
			{
				return Convert.ToDecimal(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(b, CultureInfo.InvariantCulture));
			}
			if (a is string sa && b is string sb)
			{
				return string.Compare(sa, sb, StringComparison.OrdinalIgnoreCase);
			}
			if (a is IComparable comparable && a.GetType() == b.GetType())
			{
				return comparable.CompareTo(b);
			}
			return Equals(a, b) ? 0 : string.Compare(Text(a), Text(b), StringComparison.Ordinal);
		}

		private static bool IsNumber(object o)
		{
			return o is int || o is long || o is short || o is byte || o is decimal || o is double || o is float;
		}

		private static object ConvertText(string text, Type type)
		{
			if (type == typeof(Guid))
			{
				return Guid.Parse(text);
			}
			if (type == typeof(bool))
			{
				return text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase);
			}
			if (type == typeof(DateTime))
			{
				return DateTime.Parse(text, CultureInfo.InvariantCulture);
			}
			return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}

		private sealed class Term
		{
			internal Term(string open, string close, string operation, Func<bool> check)
			{
				Open = (open ?? string.Empty).Count(c => c == '(');
				Close = (close ?? string.Empty).Count(c => c == ')');
				IsOr = string.Equals(operation, "O", StringComparison.OrdinalIgnoreCase);
				Check = check;
			}

			internal int Open { get; }
			internal int Close { get; }
			internal bool IsOr { get; }
			internal Func<bool> Check { get; }
		}

		private static bool Evaluate(List<Term> terms)
		{
			if (terms.Count == 0)
			{
				return true;
			}
			List<object> tokens = new List<object>();
			int depth = 0;
			for (int i = 0; i < terms.Count; i++)
			{
				Term term = terms[i];
				if (i > 0)
				{
					tokens.Add(term.IsOr ? "OR" : "AND");
				}
				for (int b = 0; b < term.Open; b++)
				{
					tokens.Add("(");
				}
				depth += term.Open;
				tokens.Add(term.Check);
				int close = Math.Min(term.Close, depth);
				for (int b = 0; b < close; b++)
				{
					tokens.Add(")");
				}
				depth -= close;
			}
			for (; depth > 0; depth--)
			{
				tokens.Add(")");
			}
			int position = 0;
			return ParseOr(tokens, ref position);
		}

		private static bool ParseOr(List<object> tokens, ref int position)
		{
			bool value = ParseAnd(tokens, ref position);
			while (position < tokens.Count && "OR".Equals(tokens[position]))
			{
				position++;
				value = ParseAnd(tokens, ref position) | value;
			}
			return value;
		}

		private static bool ParseAnd(List<object> tokens, ref int position)
		{
			bool value = ParsePrimary(tokens, ref position);
			while (position < tokens.Count && "AND".Equals(tokens[position]))
			{
				position++;
				value = ParsePrimary(tokens, ref position) & value;
			}
			return value;
		}

		private static bool ParsePrimary(List<object> tokens, ref int position)
		{
			object token = tokens[position++];
			if ("(".Equals(token))
			{
				bool value = ParseOr(tokens, ref position);
				position++;
				return value;
			}
			return ((Func<bool>)token)();
		}

		private List<Dictionary<string, object>> Group(List<Dictionary<string, object>> rows)
		{
			List<string> groupFields = description.GroupBys.Where(g => g.IsActive != false).OrderBy(g => g.LineNbr)
				.Select(g => g.DataFieldName).ToList();
			List<GIResult> aggregates = description.Results
				.Where(r => r.IsActive != false && !string.IsNullOrEmpty(r.AggregateFunction) && !string.IsNullOrEmpty(r.Field))
				.ToList();
			if (groupFields.Count == 0 && aggregates.Count == 0)
			{
				return rows;
			}
			List<Dictionary<string, object>> result = new List<Dictionary<string, object>>();
			foreach (IGrouping<string, Dictionary<string, object>> group in rows.GroupBy(r => string.Join("\u0001", groupFields.Select(f => Text(GetField(r, f))))))
			{
				Dictionary<string, object> first = group.First();
				Dictionary<string, object> grouped = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
				foreach (KeyValuePair<string, object> pair in first)
				{
					grouped[pair.Key] = pair.Value == null ? null : graph.Caches[pair.Value.GetType()].CreateCopy(pair.Value);
				}
				foreach (GIResult aggregate in aggregates)
				{
					object item;
					if (!grouped.TryGetValue(aggregate.ObjectName ?? string.Empty, out item) || item == null)
					{
						continue;
					}
					string field = aggregate.Field.Contains(".") ? aggregate.Field.Substring(aggregate.Field.IndexOf('.') + 1) : aggregate.Field;
					List<object> values = group.Select(r => GetField(r, aggregate.ObjectName, field)).Where(v => v != null).ToList();
					graph.Caches[item.GetType()].SetValue(item, field, Aggregate(aggregate.AggregateFunction, values, group.Count()));
				}
				result.Add(grouped);
			}
			return result;
		}

		private static object Aggregate(string function, List<object> values, int count)
		{
			switch (function.ToUpperInvariant())
			{
				case "COUNT": return count;
				case "SUM": return values.Sum(v => Convert.ToDecimal(v, CultureInfo.InvariantCulture));
				case "AVG": return values.Count == 0 ? (decimal?)null : values.Average(v => Convert.ToDecimal(v, CultureInfo.InvariantCulture));
				case "MIN": return values.OrderBy(v => v, Comparer<object>.Create(CompareValues)).FirstOrDefault();
				case "MAX": return values.OrderByDescending(v => v, Comparer<object>.Create(CompareValues)).FirstOrDefault();
				default: throw new PXException(string.Format("The aggregate function {0} of the generic inquiry is not known.", function));
			}
		}

		private List<Dictionary<string, object>> Sort(List<Dictionary<string, object>> rows)
		{
			List<GISort> sorts = description.Sortings.Where(s => s.IsActive != false).OrderBy(s => s.LineNbr).ToList();
			if (sorts.Count == 0)
			{
				return rows;
			}
			IOrderedEnumerable<Dictionary<string, object>> ordered = null;
			Comparer<object> comparer = Comparer<object>.Create(CompareValues);
			foreach (GISort sort in sorts)
			{
				bool descending = string.Equals(sort.SortOrder, "D", StringComparison.OrdinalIgnoreCase);
				Func<Dictionary<string, object>, object> key = r => GetField(r, sort.DataFieldName);
				ordered = ordered == null
					? (descending ? rows.OrderByDescending(key, comparer) : rows.OrderBy(key, comparer))
					: (descending ? ordered.ThenByDescending(key, comparer) : ordered.ThenBy(key, comparer));
			}
			return ordered.ToList();
		}

		private GenericResult ToResult(Dictionary<string, object> row)
		{
			GenericResult result = new GenericResult();
			foreach (KeyValuePair<string, object> pair in row)
			{
				result.Values[pair.Key] = pair.Value;
			}
			Dictionary<string, object> calculated = new Dictionary<string, object>();
			foreach (GIResult column in description.Results.Where(r => r.IsActive != false && r.Field != null && r.Field.StartsWith("=")))
			{
				ExpressionNode formula = new GIFormulaParser(column.Field.Substring(1),
					(item, name) => GetField((Dictionary<string, object>)item, name)).Parse();
				calculated["Formula" + (column.RowID ?? Guid.Empty).ToString("N")] = formula.Eval(row);
			}
			result.Values["GenericResult"] = calculated;
			return result;
		}
	}
}
