// Stand-in for Acumatica: the in-memory description and evaluation of BQL (nodes built from the BQL types, values, logic).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace PX.Data
{
	internal abstract class BqlContext
	{
		public abstract object GetRow(Type table);

		public virtual object ReadField(object row, Type field)
		{
			return BqlFieldInfo.ReadProperty(row, field);
		}

		public abstract bool TryGetParameter(int index, out object value);

		public abstract object GetCurrentValue(Type field, bool withDefault);

		public virtual object GetFieldValue(Type field)
		{
			object row = GetRow(BqlFieldInfo.GetTable(field));
			return row == null ? null : ReadField(row, field);
		}
	}

	internal interface IBqlNode
	{
		void Build(BqlBuilder builder);
	}

	internal interface IBqlValueNode : IBqlNode
	{
		object GetValue(BqlContext context);
	}

	internal interface IBqlConditionNode : IBqlNode
	{
		bool Verify(BqlContext context);
	}

	internal interface IBqlTermSource : IBqlConditionNode
	{
		void AppendTerms(List<BqlTerm> terms);
	}

	internal interface IBqlComparisonNode : IBqlNode
	{
		bool Compare(object left, BqlContext context);
	}

	internal interface IBqlTailNode : IBqlNode
	{
		void AppendTerms(List<BqlTerm> terms);
	}

	internal interface IBqlParameterNode : IBqlValueNode
	{
		int Index { get; set; }
		Type Field { get; }
	}

	internal interface IBqlJoinNode : IBqlNode
	{
		void AppendJoins(List<BqlJoinInfo> joins);
	}

	internal interface IBqlSortNode : IBqlNode
	{
		void AppendSorts(List<BqlSortInfo> sorts);
	}

	internal interface IBqlAggregateNode : IBqlNode
	{
		void AppendAggregates(List<BqlAggregateInfo> functions);
	}

	internal interface IBqlCommandNode
	{
		void Describe(BqlQuery query, BqlBuilder builder);
	}

	internal interface IBqlTypeArray
	{
		void AppendTypes(List<Type> types);
	}

	internal enum BqlJoinKind
	{
		Inner,
		Left
	}

	internal sealed class BqlJoinInfo
	{
		public BqlJoinKind Kind;
		public Type Table;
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

	internal sealed class BqlQuery
	{
		public Type Table;
		public readonly List<BqlJoinInfo> Joins = new List<BqlJoinInfo>();
		public IBqlConditionNode Where;
		public readonly List<BqlSortInfo> OrderBy = new List<BqlSortInfo>();
		public readonly List<BqlAggregateInfo> Aggregates = new List<BqlAggregateInfo>();
		public Type SearchField;
		public List<IBqlParameterNode> Parameters = new List<IBqlParameterNode>();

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

	internal static class BqlValues
	{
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

	internal static class BqlFieldInfo
	{
		public static Type GetDeclaringType(Type field)
		{
			if (field.DeclaringType == null)
				throw new NotSupportedException("The BQL field " + field.FullName + " is not declared inside a DAC.");
			return field.DeclaringType;
		}

		public static Type GetTable(Type field)
		{
			Type declaring = GetDeclaringType(field);
			Type extended = GetExtendedTable(declaring);
			return extended ?? declaring;
		}

		public static Type GetExtension(Type field)
		{
			Type declaring = GetDeclaringType(field);
			return GetExtendedTable(declaring) != null ? declaring : null;
		}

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

		public static PropertyInfo GetProperty(Type field)
		{
			Type declaring = GetDeclaringType(field);
			PropertyInfo property = declaring.GetProperty(field.Name,
				BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase | BindingFlags.FlattenHierarchy);
			if (property == null)
				throw new NotSupportedException("The DAC " + declaring.FullName + " has no property for the field " + field.Name + ".");
			return property;
		}

		public static object ReadProperty(object row, Type field)
		{
			if (row == null)
				return null;
			if (GetExtension(field) != null)
				throw new NotSupportedException("The extension field " + field.FullName + " must be read through the row's extension.");
			return GetProperty(field).GetValue(row, null);
		}
	}
}
