// Stand-in for Acumatica: classic BQL conditions (Where, Where2, And, And2, Or, Or2) and comparisons (Equal, In, IsNull ...).
using System;
using System.Collections.Generic;

namespace PX.Data
{
	public sealed class Where<TCondition> : IBqlWhere, IBqlUnary, IBqlTermSource
	{
		private IBqlConditionNode _condition;

		void IBqlNode.Build(BqlBuilder builder)
		{
			_condition = builder.Condition(typeof(TCondition));
		}

		bool IBqlConditionNode.Verify(BqlContext context)
		{
			return _condition.Verify(context);
		}

		void IBqlTermSource.AppendTerms(List<BqlTerm> terms)
		{
			terms.Add(new BqlTerm(false, _condition));
		}
	}

	public sealed class Where<TOperand, TComparison> : IBqlWhere, IBqlUnary, IBqlTermSource
	{
		private IBqlConditionNode _term;

		void IBqlNode.Build(BqlBuilder builder)
		{
			_term = new BqlComparisonTerm(builder.Value(typeof(TOperand)), builder.Comparison(typeof(TComparison)));
		}

		bool IBqlConditionNode.Verify(BqlContext context)
		{
			return _term.Verify(context);
		}

		void IBqlTermSource.AppendTerms(List<BqlTerm> terms)
		{
			terms.Add(new BqlTerm(false, _term));
		}
	}

	public sealed class Where<TOperand, TComparison, TNext> : IBqlWhere, IBqlUnary, IBqlTermSource
	{
		private readonly List<BqlTerm> _terms = new List<BqlTerm>();

		void IBqlNode.Build(BqlBuilder builder)
		{
			_terms.Add(new BqlTerm(false, new BqlComparisonTerm(builder.Value(typeof(TOperand)), builder.Comparison(typeof(TComparison)))));
			builder.Tail(typeof(TNext)).AppendTerms(_terms);
		}

		bool IBqlConditionNode.Verify(BqlContext context)
		{
			return BqlLogic.Evaluate(_terms, context);
		}

		void IBqlTermSource.AppendTerms(List<BqlTerm> terms)
		{
			terms.AddRange(_terms);
		}
	}

	public sealed class Where2<TCondition, TNext> : IBqlWhere, IBqlUnary, IBqlTermSource
	{
		private readonly List<BqlTerm> _terms = new List<BqlTerm>();

		void IBqlNode.Build(BqlBuilder builder)
		{
			_terms.Add(new BqlTerm(false, builder.Condition(typeof(TCondition))));
			builder.Tail(typeof(TNext)).AppendTerms(_terms);
		}

		bool IBqlConditionNode.Verify(BqlContext context)
		{
			return BqlLogic.Evaluate(_terms, context);
		}

		void IBqlTermSource.AppendTerms(List<BqlTerm> terms)
		{
			terms.AddRange(_terms);
		}
	}

	public abstract class BqlClassicTail : IBqlBinary, IBqlTailNode
	{
		private readonly List<BqlTerm> _terms = new List<BqlTerm>();

		internal abstract void BuildTerms(BqlBuilder builder, List<BqlTerm> terms);

		void IBqlNode.Build(BqlBuilder builder)
		{
			BuildTerms(builder, _terms);
		}

		void IBqlTailNode.AppendTerms(List<BqlTerm> terms)
		{
			terms.AddRange(_terms);
		}

		internal static void AddComparison(BqlBuilder builder, List<BqlTerm> terms, bool isOr, Type operand, Type comparison)
		{
			terms.Add(new BqlTerm(isOr, new BqlComparisonTerm(builder.Value(operand), builder.Comparison(comparison))));
		}
	}

	public sealed class And<TCondition> : BqlClassicTail
	{
		internal override void BuildTerms(BqlBuilder builder, List<BqlTerm> terms)
		{
			terms.Add(new BqlTerm(false, builder.Condition(typeof(TCondition))));
		}
	}

	public sealed class And<TOperand, TComparison> : BqlClassicTail
	{
		internal override void BuildTerms(BqlBuilder builder, List<BqlTerm> terms)
		{
			AddComparison(builder, terms, false, typeof(TOperand), typeof(TComparison));
		}
	}

	public sealed class And<TOperand, TComparison, TNext> : BqlClassicTail
	{
		internal override void BuildTerms(BqlBuilder builder, List<BqlTerm> terms)
		{
			AddComparison(builder, terms, false, typeof(TOperand), typeof(TComparison));
			builder.Tail(typeof(TNext)).AppendTerms(terms);
		}
	}

	public sealed class And2<TCondition, TNext> : BqlClassicTail
	{
		internal override void BuildTerms(BqlBuilder builder, List<BqlTerm> terms)
		{
			terms.Add(new BqlTerm(false, builder.Condition(typeof(TCondition))));
			builder.Tail(typeof(TNext)).AppendTerms(terms);
		}
	}

	public sealed class Or<TCondition> : BqlClassicTail
	{
		internal override void BuildTerms(BqlBuilder builder, List<BqlTerm> terms)
		{
			terms.Add(new BqlTerm(true, builder.Condition(typeof(TCondition))));
		}
	}

	public sealed class Or<TOperand, TComparison> : BqlClassicTail
	{
		internal override void BuildTerms(BqlBuilder builder, List<BqlTerm> terms)
		{
			AddComparison(builder, terms, true, typeof(TOperand), typeof(TComparison));
		}
	}

	public sealed class Or<TOperand, TComparison, TNext> : BqlClassicTail
	{
		internal override void BuildTerms(BqlBuilder builder, List<BqlTerm> terms)
		{
			AddComparison(builder, terms, true, typeof(TOperand), typeof(TComparison));
			builder.Tail(typeof(TNext)).AppendTerms(terms);
		}
	}

	public sealed class Or2<TCondition, TNext> : BqlClassicTail
	{
		internal override void BuildTerms(BqlBuilder builder, List<BqlTerm> terms)
		{
			terms.Add(new BqlTerm(true, builder.Condition(typeof(TCondition))));
			builder.Tail(typeof(TNext)).AppendTerms(terms);
		}
	}

	public abstract class BqlClassicComparison<TOperand> : IBqlComparison, IBqlComparisonNode
	{
		private IBqlValueNode _right;

		void IBqlNode.Build(BqlBuilder builder)
		{
			_right = builder.Value(typeof(TOperand));
		}

		bool IBqlComparisonNode.Compare(object left, BqlContext context)
		{
			return Check(left, _right.GetValue(context));
		}

		internal abstract bool Check(object left, object right);
	}

	public sealed class Equal<TOperand> : BqlClassicComparison<TOperand>
	{
		internal override bool Check(object left, object right)
		{
			return BqlValues.Compare(left, right) == 0;
		}
	}

	public sealed class NotEqual<TOperand> : BqlClassicComparison<TOperand>
	{
		internal override bool Check(object left, object right)
		{
			int? result = BqlValues.Compare(left, right);
			return result.HasValue && result.Value != 0;
		}
	}

	public sealed class Greater<TOperand> : BqlClassicComparison<TOperand>
	{
		internal override bool Check(object left, object right)
		{
			return BqlValues.Compare(left, right) > 0;
		}
	}

	public sealed class GreaterEqual<TOperand> : BqlClassicComparison<TOperand>
	{
		internal override bool Check(object left, object right)
		{
			return BqlValues.Compare(left, right) >= 0;
		}
	}

	public sealed class Less<TOperand> : BqlClassicComparison<TOperand>
	{
		internal override bool Check(object left, object right)
		{
			return BqlValues.Compare(left, right) < 0;
		}
	}

	public sealed class LessEqual<TOperand> : BqlClassicComparison<TOperand>
	{
		internal override bool Check(object left, object right)
		{
			return BqlValues.Compare(left, right) <= 0;
		}
	}

	public sealed class In<TOperand> : BqlClassicComparison<TOperand>
	{
		internal override bool Check(object left, object right)
		{
			return BqlValues.IsIn(left, right);
		}
	}

	public sealed class IsNull : IBqlComparison, IBqlComparisonNode
	{
		void IBqlNode.Build(BqlBuilder builder)
		{
		}

		bool IBqlComparisonNode.Compare(object left, BqlContext context)
		{
			return left == null;
		}
	}

	public sealed class IsNotNull : IBqlComparison, IBqlComparisonNode
	{
		void IBqlNode.Build(BqlBuilder builder)
		{
		}

		bool IBqlComparisonNode.Compare(object left, BqlContext context)
		{
			return left != null;
		}
	}

	public sealed class Between<TLow, THigh> : IBqlComparison, IBqlComparisonNode
	{
		private IBqlValueNode _low;
		private IBqlValueNode _high;

		void IBqlNode.Build(BqlBuilder builder)
		{
			_low = builder.Value(typeof(TLow));
			_high = builder.Value(typeof(THigh));
		}

		bool IBqlComparisonNode.Compare(object left, BqlContext context)
		{
			return BqlValues.Compare(left, _low.GetValue(context)) >= 0 && BqlValues.Compare(left, _high.GetValue(context)) <= 0;
		}
	}

	public sealed class Match<TUser> : IBqlWhere, IBqlUnary, IBqlConditionNode
	{
		void IBqlNode.Build(BqlBuilder builder)
		{
		}

		bool IBqlConditionNode.Verify(BqlContext context)
		{
			return true;
		}
	}
}
