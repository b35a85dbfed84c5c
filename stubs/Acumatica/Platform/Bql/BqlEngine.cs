// Stand-in for Acumatica: the in-memory description and evaluation of BQL (nodes built from the BQL types, values, logic).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace PX.Data
{
	/// <summary>
	/// What a BQL node needs from the engine that runs it: the rows of the joined tuple being checked,
	/// the statement's parameters, the graph's current rows. The view engine subclasses it.
	/// </summary>
	internal abstract class BqlContext
	{
		/// <summary>The row of the given table in the tuple being checked (null for an unmatched left join).</summary>
		public abstract object GetRow(Type table);

		/// <summary>The value of a field of a row (extension fields included).</summary>
		public virtual object ReadField(object row, Type field)
		{
			return BqlFieldInfo.ReadProperty(row, field);
		}

		/// <summary>The parameter at the given position; false when the caller passed none there.</summary>
		public abstract bool TryGetParameter(int index, out object value);

		/// <summary>The field's value in its cache's Current row; with <paramref name="withDefault"/> the field's
		/// default when there is no current row (Current), else null (Current2).</summary>
		public abstract object GetCurrentValue(Type field, bool withDefault);

		/// <summary>The value of a field in the tuple being checked.</summary>
		public virtual object GetFieldValue(Type field)
		{
			object row = GetRow(BqlFieldInfo.GetTable(field));
			return row == null ? null : ReadField(row, field);
		}
	}

	/// <summary>Anything the tree builder can create from a BQL type.</summary>
	internal interface IBqlNode
	{
		/// <summary>Creates the child nodes from the generic arguments, in the order of the statement's text.</summary>
		void Build(BqlBuilder builder);
	}

	/// <summary>An operand: field, constant, parameter, current value.</summary>
	internal interface IBqlValueNode : IBqlNode
	{
		object GetValue(BqlContext context);
	}

	/// <summary>A condition.</summary>
	internal interface IBqlConditionNode : IBqlNode
	{
		bool Verify(BqlContext context);
	}

	/// <summary>A condition made of terms joined by And/Or (SQL precedence: And binds tighter than Or).</summary>
	internal interface IBqlTermSource : IBqlConditionNode
	{
		void AppendTerms(List<BqlTerm> terms);
	}

	/// <summary>The comparison part of a classic condition: compares the operand on its left.</summary>
	internal interface IBqlComparisonNode : IBqlNode
	{
		bool Compare(object left, BqlContext context);
	}

	/// <summary>The And/Or continuation of a classic condition.</summary>
	internal interface IBqlTailNode : IBqlNode
	{
		void AppendTerms(List<BqlTerm> terms);
	}

	/// <summary>A parameter: takes the value passed at its position.</summary>
	internal interface IBqlParameterNode : IBqlValueNode
	{
		int Index { get; set; }
		/// <summary>The field the parameter is declared for (Required&lt;F&gt;), else null.</summary>
		Type Field { get; }
	}

	/// <summary>A join clause (classic or fluent): adds its joins in order.</summary>
	internal interface IBqlJoinNode : IBqlNode
	{
		void AppendJoins(List<BqlJoinInfo> joins);
	}

	/// <summary>A sort clause: adds its columns in order.</summary>
	internal interface IBqlSortNode : IBqlNode
	{
		void AppendSorts(List<BqlSortInfo> sorts);
	}

	/// <summary>An aggregate clause: adds its functions in order.</summary>
	internal interface IBqlAggregateNode : IBqlNode
	{
		void AppendAggregates(List<BqlAggregateInfo> functions);
	}

	/// <summary>A command: fills the description of the query.</summary>
	internal interface IBqlCommandNode
	{
		void Describe(BqlQuery query, BqlBuilder builder);
	}

	/// <summary>A fluent type array (TypeArrayOf&lt;T&gt;.Empty / Append): lists its element types in order.</summary>
	internal interface IBqlTypeArray
	{
		void AppendTypes(List<Type> types);
	}

	internal enum BqlJoinKind
	{
		Inner,
		Left,
		Right,
		Full,
		Cross
	}

	internal sealed class BqlJoinInfo
	{
		public BqlJoinKind Kind;
		public Type Table;
		/// <summary>The join condition; null for a cross join.</summary>
		public IBqlConditionNode On;
	}

	internal sealed class BqlSortInfo
	{
		public Type Field;
		public bool Descending;
	}

	internal enum BqlAggregateKind
	{
		GroupBy,
		Sum,
		Max,
		Min,
		Avg,
		Count
	}

	internal sealed class BqlAggregateInfo
	{
		public BqlAggregateKind Kind;
		/// <summary>The field; null for Count.</summary>
		public Type Field;
	}

	internal struct BqlTerm
	{
		public BqlTerm(bool isOr, IBqlConditionNode condition)
		{
			IsOr = isOr;
			Condition = condition;
		}

		public bool IsOr;
		public IBqlConditionNode Condition;
	}

	/// <summary>The description of a select or search statement, built from its type.</summary>
	internal sealed class BqlQuery
	{
		public Type Table;
		public readonly List<BqlJoinInfo> Joins = new List<BqlJoinInfo>();
		public IBqlConditionNode Where;
		public readonly List<BqlSortInfo> OrderBy = new List<BqlSortInfo>();
		public readonly List<BqlAggregateInfo> Aggregates = new List<BqlAggregateInfo>();
		/// <summary>The searched field of Search*/SearchFor, else null.</summary>
		public Type SearchField;
		public List<IBqlParameterNode> Parameters = new List<IBqlParameterNode>();

		/// <summary>The main table and the joined tables, in order.</summary>
		public Type[] Tables
		{
			get
			{
				List<Type> tables = new List<Type>();
				if (Table != null)
					tables.Add(Table);
				foreach (BqlJoinInfo join in Joins)
					tables.Add(join.Table);
				return tables.ToArray();
			}
		}

		/// <summary>Adds a condition to the WHERE clause (WhereAnd / WhereOr).</summary>
		public void AddWhere(IBqlConditionNode condition, bool isOr)
		{
			if (Where == null)
			{
				Where = condition;
				return;
			}
			List<BqlTerm> terms = new List<BqlTerm>();
			terms.Add(new BqlTerm(false, Where));
			terms.Add(new BqlTerm(isOr, condition));
			Where = new BqlTermsNode(terms);
		}
	}

	/// <summary>Creates the node tree of a BQL type and numbers its parameters in the order of the text.</summary>
	internal sealed class BqlBuilder
	{
		public readonly List<IBqlParameterNode> Parameters = new List<IBqlParameterNode>();

		public IBqlNode Create(Type type)
		{
			if (type == null)
				throw new ArgumentNullException(nameof(type));
			if (typeof(IBqlField).IsAssignableFrom(type) && type.IsAbstract)
				return new BqlFieldNode(type);
			if (type.IsAbstract || type.IsInterface || type.ContainsGenericParameters)
				throw new NotSupportedException("The BQL type " + type.FullName + " cannot be evaluated.");
			object instance = Activator.CreateInstance(type);
			IBqlNode node = instance as IBqlNode;
			if (node == null)
				throw new NotSupportedException("The BQL type " + type.FullName + " cannot be evaluated.");
			IBqlParameterNode parameter = node as IBqlParameterNode;
			if (parameter != null)
			{
				parameter.Index = Parameters.Count;
				Parameters.Add(parameter);
			}
			node.Build(this);
			return node;
		}

		public T Create<T>(Type type) where T : class, IBqlNode
		{
			IBqlNode node = Create(type);
			T typed = node as T;
			if (typed == null)
				throw new NotSupportedException("The BQL type " + type.FullName + " cannot be used as " + typeof(T).Name + ".");
			return typed;
		}

		public IBqlValueNode Value(Type type)
		{
			return Create<IBqlValueNode>(type);
		}

		public IBqlConditionNode Condition(Type type)
		{
			return Create<IBqlConditionNode>(type);
		}

		public IBqlComparisonNode Comparison(Type type)
		{
			return Create<IBqlComparisonNode>(type);
		}

		public IBqlTailNode Tail(Type type)
		{
			return Create<IBqlTailNode>(type);
		}

		/// <summary>Describes a command type (Select*, Search*, SelectFrom...).</summary>
		public static BqlQuery Describe(Type commandType)
		{
			BqlBuilder builder = new BqlBuilder();
			BqlQuery query = new BqlQuery();
			IBqlCommandNode command = Activator.CreateInstance(commandType) as IBqlCommandNode;
			if (command == null)
				throw new NotSupportedException("The BQL type " + commandType.FullName + " is not a command.");
			command.Describe(query, builder);
			query.Parameters = builder.Parameters;
			return query;
		}
	}

	/// <summary>A field operand: the field's value in the tuple being checked.</summary>
	internal sealed class BqlFieldNode : IBqlValueNode
	{
		public BqlFieldNode(Type field)
		{
			Field = field;
		}

		public readonly Type Field;

		public void Build(BqlBuilder builder)
		{
		}

		public object GetValue(BqlContext context)
		{
			return context.GetFieldValue(Field);
		}
	}

	/// <summary>A classic operand followed by its comparison (the "F, Equal&lt;X&gt;" of Where&lt;F, Equal&lt;X&gt;&gt;).</summary>
	internal sealed class BqlComparisonTerm : IBqlConditionNode
	{
		public BqlComparisonTerm(IBqlValueNode operand, IBqlComparisonNode comparison)
		{
			Operand = operand;
			Comparison = comparison;
		}

		public readonly IBqlValueNode Operand;
		public readonly IBqlComparisonNode Comparison;

		public void Build(BqlBuilder builder)
		{
		}

		public bool Verify(BqlContext context)
		{
			return Comparison.Compare(Operand.GetValue(context), context);
		}
	}

	/// <summary>Terms joined by And/Or.</summary>
	internal sealed class BqlTermsNode : IBqlTermSource
	{
		public BqlTermsNode(List<BqlTerm> terms)
		{
			Terms = terms;
		}

		public readonly List<BqlTerm> Terms;

		public void Build(BqlBuilder builder)
		{
		}

		public bool Verify(BqlContext context)
		{
			return BqlLogic.Evaluate(Terms, context);
		}

		public void AppendTerms(List<BqlTerm> terms)
		{
			terms.AddRange(Terms);
		}
	}

	internal static class BqlLogic
	{
		/// <summary>Evaluates terms joined by And/Or as SQL does: And binds tighter than Or.</summary>
		public static bool Evaluate(List<BqlTerm> terms, BqlContext context)
		{
			bool product = true;
			for (int i = 0; i < terms.Count; i++)
			{
				if (i > 0 && terms[i].IsOr)
				{
					if (product)
						return true;
					product = true;
				}
				if (product)
					product = terms[i].Condition.Verify(context);
			}
			return product;
		}
	}

	/// <summary>Comparison of values as the database does it.</summary>
	internal static class BqlValues
	{
		/// <summary>Compares two values; null when either is null (SQL: unknown).
		/// Strings compare case-insensitively, ignoring trailing spaces; numbers of any type compare by value.</summary>
		public static int? Compare(object left, object right)
		{
			if (left == null || right == null || left is DBNull || right is DBNull)
				return null;
			string ls = left as string;
			string rs = right as string;
			if (ls != null && rs != null)
				return string.Compare(ls.TrimEnd(), rs.TrimEnd(), StringComparison.OrdinalIgnoreCase);
			if (IsNumber(left) && IsNumber(right))
			{
				if (left is double || left is float || right is double || right is float)
					return Convert.ToDouble(left, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(right, CultureInfo.InvariantCulture));
				return Convert.ToDecimal(left, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(right, CultureInfo.InvariantCulture));
			}
			if (left.GetType() != right.GetType())
				right = ConvertTo(right, left.GetType());
			IComparable comparable = left as IComparable;
			if (comparable != null)
				return comparable.CompareTo(right);
			byte[] lb = left as byte[];
			byte[] rb = right as byte[];
			if (lb != null && rb != null)
				return lb.SequenceEqual(rb) ? 0 : 1;
			throw new NotSupportedException("Values of type " + left.GetType().FullName + " cannot be compared.");
		}

		public static bool AreEqual(object left, object right)
		{
			return Compare(left, right) == 0;
		}

		/// <summary>True when the value equals the item or, for a list (array, List...), one of its items.</summary>
		public static bool IsIn(object value, object list)
		{
			if (value == null || list == null)
				return false;
			IEnumerable items = list as IEnumerable;
			if (items == null || list is string || list is byte[])
				return AreEqual(value, list);
			foreach (object item in items)
			{
				if (AreEqual(value, item))
					return true;
			}
			return false;
		}

		/// <summary>SQL LIKE: % any run of characters, _ one character, case-insensitive.</summary>
		public static bool IsLike(object value, object pattern)
		{
			if (value == null || pattern == null)
				return false;
			string text = Convert.ToString(value, CultureInfo.InvariantCulture);
			string like = Convert.ToString(pattern, CultureInfo.InvariantCulture);
			StringBuilder regex = new StringBuilder("^");
			foreach (char c in like)
			{
				if (c == '%')
					regex.Append(".*");
				else if (c == '_')
					regex.Append('.');
				else
					regex.Append(Regex.Escape(c.ToString()));
			}
			regex.Append('$');
			return Regex.IsMatch(text.TrimEnd(), regex.ToString(), RegexOptions.IgnoreCase | RegexOptions.Singleline);
		}

		private static bool IsNumber(object value)
		{
			return value is int || value is short || value is long || value is byte || value is sbyte
				|| value is ushort || value is uint || value is ulong || value is decimal || value is double || value is float;
		}

		private static object ConvertTo(object value, Type type)
		{
			if (type == typeof(Guid))
				return value is string ? new Guid((string)value) : value;
			if (type == typeof(string))
				return Convert.ToString(value, CultureInfo.InvariantCulture);
			return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}
	}

	/// <summary>Where a BQL field lives: its DAC (the extended DAC for an extension's field) and its property.</summary>
	internal static class BqlFieldInfo
	{
		/// <summary>The class that declares the field: the DAC or the cache extension.</summary>
		public static Type GetDeclaringType(Type field)
		{
			if (field.DeclaringType == null)
				throw new NotSupportedException("The BQL field " + field.FullName + " is not declared inside a DAC.");
			return field.DeclaringType;
		}

		/// <summary>The DAC whose rows hold the field: the declaring DAC, or the DAC an extension extends.</summary>
		public static Type GetTable(Type field)
		{
			Type declaring = GetDeclaringType(field);
			Type extended = GetExtendedTable(declaring);
			return extended ?? declaring;
		}

		/// <summary>The cache extension that declares the field, or null for a DAC's own field.</summary>
		public static Type GetExtension(Type field)
		{
			Type declaring = GetDeclaringType(field);
			return GetExtendedTable(declaring) != null ? declaring : null;
		}

		/// <summary>For a cache extension class, the DAC it extends (the last argument of PXCacheExtension&lt;...&gt;); else null.</summary>
		public static Type GetExtendedTable(Type type)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				if (t.IsGenericType && t.GetGenericTypeDefinition().Name.StartsWith("PXCacheExtension`", StringComparison.Ordinal))
				{
					Type[] args = t.GetGenericArguments();
					return args[args.Length - 1];
				}
			}
			return null;
		}

		/// <summary>The property of the declaring class named like the field (case-insensitive).</summary>
		public static PropertyInfo GetProperty(Type field)
		{
			Type declaring = GetDeclaringType(field);
			PropertyInfo property = declaring.GetProperty(field.Name,
				BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase | BindingFlags.FlattenHierarchy);
			if (property == null)
				throw new NotSupportedException("The DAC " + declaring.FullName + " has no property for the field " + field.Name + ".");
			return property;
		}

		/// <summary>Reads a DAC's own field from a row by reflection (extension fields need the engine's extension objects).</summary>
		public static object ReadProperty(object row, Type field)
		{
			if (row == null)
				return null;
			if (GetExtension(field) != null)
				throw new NotSupportedException("The extension field " + field.FullName + " must be read through the row's extension.");
			return GetProperty(field).GetValue(row, null);
		}

		/// <summary>Finds, among the tables of a tuple, the one that holds the field: the same DAC first, then a derived or a base DAC.</summary>
		public static Type FindTable(Type field, IEnumerable<Type> tables)
		{
			Type table = GetTable(field);
			List<Type> list = tables.ToList();
			foreach (Type t in list)
			{
				if (t == table)
					return t;
			}
			foreach (Type t in list)
			{
				if (table.IsAssignableFrom(t))
					return t;
			}
			foreach (Type t in list)
			{
				if (t.IsAssignableFrom(table))
					return t;
			}
			return null;
		}
	}
}
