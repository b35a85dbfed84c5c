// Stand-in for Acumatica: typed BQL (PX.Data.BQL): BqlOperand with the fluent conditions, BqlField, BqlType<,>.Field/Constant, BqlString..., P, TypeArrayOf, BqlPlaceholder.
using System;
using System.Collections.Generic;

namespace PX.Data.BQL
{
	public abstract class BqlChainableConditionBase<TSelf> : IBqlWhere, IBqlUnary, IBqlTermSource
	{
		internal abstract void BuildCondition(BqlBuilder builder);

		internal abstract bool VerifyCondition(BqlContext context);

		internal virtual void AppendConditionTerms(List<BqlTerm> terms)
		{
			terms.Add(new BqlTerm(false, this));
		}

		void IBqlNode.Build(BqlBuilder builder)
		{
			BuildCondition(builder);
		}

		bool IBqlConditionNode.Verify(BqlContext context)
		{
			return VerifyCondition(context);
		}

		void IBqlTermSource.AppendTerms(List<BqlTerm> terms)
		{
			AppendConditionTerms(terms);
		}

		internal static void BuildChain(BqlBuilder builder, List<BqlTerm> terms, Type left, Type next, bool isOr)
		{
			IBqlConditionNode leftNode = builder.Condition(left);
			IBqlTermSource source = leftNode as IBqlTermSource;
			if (source != null)
				source.AppendTerms(terms);
			else
				terms.Add(new BqlTerm(false, leftNode));
			terms.Add(new BqlTerm(isOr, builder.Condition(next)));
		}

		public sealed class And<TNext> : BqlChainableConditionBase<And<TNext>>
		{
			private readonly List<BqlTerm> _terms = new List<BqlTerm>();

			internal override void BuildCondition(BqlBuilder builder)
			{
				BuildChain(builder, _terms, typeof(TSelf), typeof(TNext), false);
			}

			internal override bool VerifyCondition(BqlContext context)
			{
				return BqlLogic.Evaluate(_terms, context);
			}

			internal override void AppendConditionTerms(List<BqlTerm> terms)
			{
				terms.AddRange(_terms);
			}
		}

		public sealed class Or<TNext> : BqlChainableConditionBase<Or<TNext>>
		{
			private readonly List<BqlTerm> _terms = new List<BqlTerm>();

			internal override void BuildCondition(BqlBuilder builder)
			{
				BuildChain(builder, _terms, typeof(TSelf), typeof(TNext), true);
			}

			internal override bool VerifyCondition(BqlContext context)
			{
				return BqlLogic.Evaluate(_terms, context);
			}

			internal override void AppendConditionTerms(List<BqlTerm> terms)
			{
				terms.AddRange(_terms);
			}
		}
	}

	public abstract class BqlFluentComparison<TSelf, TLeft, TRight> : BqlChainableConditionBase<TSelf>
	{
		private IBqlValueNode _left;
		private IBqlValueNode _right;

		internal override void BuildCondition(BqlBuilder builder)
		{
			_left = builder.Value(typeof(TLeft));
			_right = builder.Value(typeof(TRight));
		}

		internal override bool VerifyCondition(BqlContext context)
		{
			return Check(_left.GetValue(context), _right.GetValue(context));
		}

		internal abstract bool Check(object left, object right);
	}

	public abstract class BqlFluentCheck<TSelf, TOperand> : BqlChainableConditionBase<TSelf>
	{
		private IBqlValueNode _operand;

		internal override void BuildCondition(BqlBuilder builder)
		{
			_operand = builder.Value(typeof(TOperand));
		}

		internal override bool VerifyCondition(BqlContext context)
		{
			return Check(_operand.GetValue(context));
		}

		internal abstract bool Check(object value);
	}

	public abstract class BqlOperand<TSelf, TBqlType> : IBqlOperand
	{
		public sealed class IsEqual<TOperand> : BqlFluentComparison<IsEqual<TOperand>, TSelf, TOperand>
		{
			internal override bool Check(object left, object right)
			{
				return BqlValues.Compare(left, right) == 0;
			}
		}

		public sealed class IsNotEqual<TOperand> : BqlFluentComparison<IsNotEqual<TOperand>, TSelf, TOperand>
		{
			internal override bool Check(object left, object right)
			{
				int? result = BqlValues.Compare(left, right);
				return result.HasValue && result.Value != 0;
			}
		}

		public sealed class IsGreater<TOperand> : BqlFluentComparison<IsGreater<TOperand>, TSelf, TOperand>
		{
			internal override bool Check(object left, object right)
			{
				return BqlValues.Compare(left, right) > 0;
			}
		}

		public sealed class IsGreaterEqual<TOperand> : BqlFluentComparison<IsGreaterEqual<TOperand>, TSelf, TOperand>
		{
			internal override bool Check(object left, object right)
			{
				return BqlValues.Compare(left, right) >= 0;
			}
		}

		public sealed class IsLess<TOperand> : BqlFluentComparison<IsLess<TOperand>, TSelf, TOperand>
		{
			internal override bool Check(object left, object right)
			{
				return BqlValues.Compare(left, right) < 0;
			}
		}

		public sealed class IsLessEqual<TOperand> : BqlFluentComparison<IsLessEqual<TOperand>, TSelf, TOperand>
		{
			internal override bool Check(object left, object right)
			{
				return BqlValues.Compare(left, right) <= 0;
			}
		}

		public sealed class IsIn<TOperand> : BqlFluentComparison<IsIn<TOperand>, TSelf, TOperand>
		{
			internal override bool Check(object left, object right)
			{
				return BqlValues.IsIn(left, right);
			}
		}

		public sealed class IsNotIn<TOperand> : BqlFluentComparison<IsNotIn<TOperand>, TSelf, TOperand>
		{
			internal override bool Check(object left, object right)
			{
				return left != null && right != null && !BqlValues.IsIn(left, right);
			}
		}

		public sealed class IsNull : BqlFluentCheck<IsNull, TSelf>
		{
			internal override bool Check(object value)
			{
				return value == null;
			}
		}

		public sealed class IsNotNull : BqlFluentCheck<IsNotNull, TSelf>
		{
			internal override bool Check(object value)
			{
				return value != null;
			}
		}
	}

	public abstract class BqlField<TSelf, TBqlType> : BqlOperand<TSelf, TBqlType>, IBqlField
	{
		public sealed class FromCurrent : IBqlOperand, IBqlValueNode
		{
			void IBqlNode.Build(BqlBuilder builder)
			{
			}

			object IBqlValueNode.GetValue(BqlContext context)
			{
				return context.GetCurrentValue(typeof(TSelf), true);
			}
		}

		public sealed class Asc : IBqlSortColumn, IBqlSortNode
		{
			void IBqlNode.Build(BqlBuilder builder)
			{
			}

			void IBqlSortNode.AppendSorts(List<BqlSortInfo> sorts)
			{
				sorts.Add(new BqlSortInfo { Field = typeof(TSelf), Descending = false });
			}
		}

		public sealed class Desc : IBqlSortColumn, IBqlSortNode
		{
			void IBqlNode.Build(BqlBuilder builder)
			{
			}

			void IBqlSortNode.AppendSorts(List<BqlSortInfo> sorts)
			{
				sorts.Add(new BqlSortInfo { Field = typeof(TSelf), Descending = true });
			}
		}
	}

	public abstract class BqlConstant<TSelf, TBqlType, TValue> : BqlOperand<TSelf, TBqlType>, IConstant<TValue>, IBqlValueNode
	{
		protected BqlConstant(TValue value)
		{
			Value = value;
		}

		public TValue Value { get; }

		object IConstant.Value
		{
			get { return Value; }
		}

		void IBqlNode.Build(BqlBuilder builder)
		{
		}

		object IBqlValueNode.GetValue(BqlContext context)
		{
			return Value;
		}
	}

	public abstract class BqlType<TBqlType, TValue>
	{
		public abstract class Field<TSelf> : BqlField<TSelf, TBqlType>
		{
		}

		public abstract class Constant<TSelf> : BqlConstant<TSelf, TBqlType, TValue>
		{
			protected Constant(TValue value) : base(value)
			{
			}
		}
	}

	public abstract class BqlString : BqlType<IBqlString, string>
	{
	}

	public abstract class BqlInt : BqlType<IBqlInt, int>
	{
	}

	public abstract class BqlDecimal : BqlType<IBqlDecimal, decimal>
	{
	}

	public abstract class BqlBool : BqlType<IBqlBool, bool>
	{
	}

	public abstract class BqlDateTime : BqlType<IBqlDateTime, DateTime>
	{
	}

	public abstract class BqlGuid : BqlType<IBqlGuid, Guid>
	{
	}

	public abstract class BqlByteArray : BqlType<IBqlByteArray, byte[]>
	{
	}

	public static class BqlPlaceholder
	{
	}

	public abstract class TypeArrayOf<TElement>
	{
		public sealed class Empty : IBqlTypeArray
		{
			void IBqlTypeArray.AppendTypes(List<Type> types)
			{
			}
		}

		public sealed class Append<TArray, TNext> : IBqlTypeArray
		{
			void IBqlTypeArray.AppendTypes(List<Type> types)
			{
				IBqlTypeArray array = Activator.CreateInstance(typeof(TArray)) as IBqlTypeArray;
				if (array == null)
					throw new NotSupportedException("The type " + typeof(TArray).FullName + " is not a type array.");
				array.AppendTypes(types);
				types.Add(typeof(TNext));
			}
		}
	}
}

namespace PX.Data
{
	public abstract class P
	{
		public sealed class AsString : BqlParameterBase
		{
			internal override Type ParameterField { get { return null; } }
			internal override object Missing(BqlContext context) { return null; }
		}

		public sealed class AsInt : BqlParameterBase
		{
			internal override Type ParameterField { get { return null; } }
			internal override object Missing(BqlContext context) { return null; }
		}

		public sealed class AsGuid : BqlParameterBase
		{
			internal override Type ParameterField { get { return null; } }
			internal override object Missing(BqlContext context) { return null; }
		}
	}
}
