// Stand-in for Acumatica: classic BQL statements (Select*, Search*), joins (InnerJoin, LeftJoin, On), OrderBy/Asc/Desc, Aggregate/GroupBy/Sum/Max/Min/Count.
using System;
using System.Collections.Generic;

namespace PX.Data
{
	#region Joins

	public abstract class BqlClassicJoin<TTable, TOn> : IBqlJoin, IBqlJoinNode
	{
		private IBqlConditionNode _on;
		private IBqlJoinNode _next;

		internal abstract BqlJoinKind Kind { get; }

		internal virtual Type NextJoin { get { return null; } }

		void IBqlNode.Build(BqlBuilder builder)
		{
			_on = builder.Condition(typeof(TOn));
			if (NextJoin != null)
				_next = builder.Create<IBqlJoinNode>(NextJoin);
		}

		void IBqlJoinNode.AppendJoins(List<BqlJoinInfo> joins)
		{
			joins.Add(new BqlJoinInfo { Kind = Kind, Table = typeof(TTable), On = _on });
			if (_next != null)
				_next.AppendJoins(joins);
		}
	}

	public sealed class InnerJoin<TTable, TOn> : BqlClassicJoin<TTable, TOn>
	{
		internal override BqlJoinKind Kind { get { return BqlJoinKind.Inner; } }
	}

	public sealed class InnerJoin<TTable, TOn, TNextJoin> : BqlClassicJoin<TTable, TOn>
	{
		internal override BqlJoinKind Kind { get { return BqlJoinKind.Inner; } }

		internal override Type NextJoin { get { return typeof(TNextJoin); } }
	}

	public sealed class LeftJoin<TTable, TOn> : BqlClassicJoin<TTable, TOn>
	{
		internal override BqlJoinKind Kind { get { return BqlJoinKind.Left; } }
	}

	public sealed class LeftJoin<TTable, TOn, TNextJoin> : BqlClassicJoin<TTable, TOn>
	{
		internal override BqlJoinKind Kind { get { return BqlJoinKind.Left; } }

		internal override Type NextJoin { get { return typeof(TNextJoin); } }
	}

	public sealed class On<TCondition> : IBqlOn, IBqlTermSource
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

	public sealed class On<TOperand, TComparison> : IBqlOn, IBqlTermSource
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

	public sealed class On<TOperand, TComparison, TNext> : IBqlOn, IBqlTermSource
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

	#endregion

	#region Sorting

	public sealed class OrderBy<TSortColumns> : IBqlOrderBy, IBqlSortNode
	{
		private IBqlSortNode _columns;

		void IBqlNode.Build(BqlBuilder builder)
		{
			_columns = builder.Create<IBqlSortNode>(typeof(TSortColumns));
		}

		void IBqlSortNode.AppendSorts(List<BqlSortInfo> sorts)
		{
			_columns.AppendSorts(sorts);
		}
	}

	public abstract class BqlClassicSortColumn<TField> : IBqlSortColumn, IBqlSortNode
	{
		private IBqlSortNode _next;

		internal abstract bool Descending { get; }

		internal virtual Type Next { get { return null; } }

		void IBqlNode.Build(BqlBuilder builder)
		{
			if (Next != null)
				_next = builder.Create<IBqlSortNode>(Next);
		}

		void IBqlSortNode.AppendSorts(List<BqlSortInfo> sorts)
		{
			sorts.Add(new BqlSortInfo { Field = typeof(TField), Descending = Descending });
			if (_next != null)
				_next.AppendSorts(sorts);
		}
	}

	public sealed class Asc<TField> : BqlClassicSortColumn<TField>
	{
		internal override bool Descending { get { return false; } }
	}

	public sealed class Asc<TField, TNextColumn> : BqlClassicSortColumn<TField>
	{
		internal override bool Descending { get { return false; } }

		internal override Type Next { get { return typeof(TNextColumn); } }
	}

	public sealed class Desc<TField> : BqlClassicSortColumn<TField>
	{
		internal override bool Descending { get { return true; } }
	}

	public sealed class Desc<TField, TNextColumn> : BqlClassicSortColumn<TField>
	{
		internal override bool Descending { get { return true; } }

		internal override Type Next { get { return typeof(TNextColumn); } }
	}

	#endregion

	#region Aggregates

	public sealed class Aggregate<TFunctions> : IBqlAggregate, IBqlAggregateNode
	{
		private IBqlAggregateNode _functions;

		void IBqlNode.Build(BqlBuilder builder)
		{
			_functions = builder.Create<IBqlAggregateNode>(typeof(TFunctions));
		}

		void IBqlAggregateNode.AppendAggregates(List<BqlAggregateInfo> functions)
		{
			_functions.AppendAggregates(functions);
		}
	}

	public abstract class BqlAggregateFunction : IBqlFunction, IBqlAggregateNode
	{
		private IBqlAggregateNode _next;

		internal abstract BqlAggregateKind Kind { get; }

		internal abstract Type Field { get; }

		internal virtual Type Next { get { return null; } }

		void IBqlNode.Build(BqlBuilder builder)
		{
			if (Next != null)
				_next = builder.Create<IBqlAggregateNode>(Next);
		}

		void IBqlAggregateNode.AppendAggregates(List<BqlAggregateInfo> functions)
		{
			functions.Add(new BqlAggregateInfo { Kind = Kind, Field = Field });
			if (_next != null)
				_next.AppendAggregates(functions);
		}
	}

	public sealed class GroupBy<TField> : BqlAggregateFunction
	{
		internal override BqlAggregateKind Kind { get { return BqlAggregateKind.GroupBy; } }
		internal override Type Field { get { return typeof(TField); } }
	}

	public sealed class GroupBy<TField, TNextFunction> : BqlAggregateFunction
	{
		internal override BqlAggregateKind Kind { get { return BqlAggregateKind.GroupBy; } }
		internal override Type Field { get { return typeof(TField); } }
		internal override Type Next { get { return typeof(TNextFunction); } }
	}

	public sealed class Sum<TField> : BqlAggregateFunction
	{
		internal override BqlAggregateKind Kind { get { return BqlAggregateKind.Sum; } }
		internal override Type Field { get { return typeof(TField); } }
	}

	public sealed class Sum<TField, TNextFunction> : BqlAggregateFunction
	{
		internal override BqlAggregateKind Kind { get { return BqlAggregateKind.Sum; } }
		internal override Type Field { get { return typeof(TField); } }
		internal override Type Next { get { return typeof(TNextFunction); } }
	}

	public sealed class Max<TField> : BqlAggregateFunction
	{
		internal override BqlAggregateKind Kind { get { return BqlAggregateKind.Max; } }
		internal override Type Field { get { return typeof(TField); } }
	}

	public sealed class Max<TField, TNextFunction> : BqlAggregateFunction
	{
		internal override BqlAggregateKind Kind { get { return BqlAggregateKind.Max; } }
		internal override Type Field { get { return typeof(TField); } }
		internal override Type Next { get { return typeof(TNextFunction); } }
	}

	public sealed class Min<TField> : BqlAggregateFunction
	{
		internal override BqlAggregateKind Kind { get { return BqlAggregateKind.Min; } }
		internal override Type Field { get { return typeof(TField); } }
	}

	public sealed class Min<TField, TNextFunction> : BqlAggregateFunction
	{
		internal override BqlAggregateKind Kind { get { return BqlAggregateKind.Min; } }
		internal override Type Field { get { return typeof(TField); } }
		internal override Type Next { get { return typeof(TNextFunction); } }
	}

	public sealed class Count : BqlAggregateFunction
	{
		internal override BqlAggregateKind Kind { get { return BqlAggregateKind.Count; } }
		internal override Type Field { get { return null; } }
	}

	#endregion

	#region Statements

	public abstract class BqlClassicCommand : BqlCommand, IBqlCommandNode
	{
		internal abstract Type MainTable { get; }
		internal virtual Type SearchField { get { return null; } }
		internal virtual Type Join { get { return null; } }
		internal virtual Type WhereClause { get { return null; } }
		internal virtual Type AggregateClause { get { return null; } }
		internal virtual Type OrderByClause { get { return null; } }

		void IBqlCommandNode.Describe(BqlQuery query, BqlBuilder builder)
		{
			query.Table = MainTable;
			query.SearchField = SearchField;
			if (Join != null)
				builder.Create<IBqlJoinNode>(Join).AppendJoins(query.Joins);
			if (WhereClause != null)
				query.Where = builder.Condition(WhereClause);
			if (AggregateClause != null)
				builder.Create<IBqlAggregateNode>(AggregateClause).AppendAggregates(query.Aggregates);
			if (OrderByClause != null)
				builder.Create<IBqlSortNode>(OrderByClause).AppendSorts(query.OrderBy);
		}
	}

	public sealed class Select<TTable> : BqlClassicCommand, IBqlSelect
	{
		internal override Type MainTable { get { return typeof(TTable); } }
	}

	public sealed class Select<TTable, TWhere> : BqlClassicCommand, IBqlSelect
	{
		internal override Type MainTable { get { return typeof(TTable); } }
		internal override Type WhereClause { get { return typeof(TWhere); } }
	}

	public sealed class Select<TTable, TWhere, TOrderBy> : BqlClassicCommand, IBqlSelect
	{
		internal override Type MainTable { get { return typeof(TTable); } }
		internal override Type WhereClause { get { return typeof(TWhere); } }
		internal override Type OrderByClause { get { return typeof(TOrderBy); } }
	}

	public sealed class Select2<TTable, TJoin> : BqlClassicCommand, IBqlSelect
	{
		internal override Type MainTable { get { return typeof(TTable); } }
		internal override Type Join { get { return typeof(TJoin); } }
	}

	public sealed class Select2<TTable, TJoin, TWhere> : BqlClassicCommand, IBqlSelect
	{
		internal override Type MainTable { get { return typeof(TTable); } }
		internal override Type Join { get { return typeof(TJoin); } }
		internal override Type WhereClause { get { return typeof(TWhere); } }
	}

	public sealed class Select2<TTable, TJoin, TWhere, TOrderBy> : BqlClassicCommand, IBqlSelect
	{
		internal override Type MainTable { get { return typeof(TTable); } }
		internal override Type Join { get { return typeof(TJoin); } }
		internal override Type WhereClause { get { return typeof(TWhere); } }
		internal override Type OrderByClause { get { return typeof(TOrderBy); } }
	}

	public abstract class BqlClassicSearch<TField> : BqlClassicCommand, IBqlSearch
	{
		internal override Type MainTable { get { return BqlFieldInfo.GetTable(typeof(TField)); } }
		internal override Type SearchField { get { return typeof(TField); } }
	}

	public sealed class Search<TField> : BqlClassicSearch<TField>
	{
	}

	public sealed class Search<TField, TWhere> : BqlClassicSearch<TField>
	{
		internal override Type WhereClause { get { return typeof(TWhere); } }
	}

	public sealed class Search<TField, TWhere, TOrderBy> : BqlClassicSearch<TField>
	{
		internal override Type WhereClause { get { return typeof(TWhere); } }
		internal override Type OrderByClause { get { return typeof(TOrderBy); } }
	}

	public sealed class Search2<TField, TJoin> : BqlClassicSearch<TField>
	{
		internal override Type Join { get { return typeof(TJoin); } }
	}

	public sealed class Search2<TField, TJoin, TWhere> : BqlClassicSearch<TField>
	{
		internal override Type Join { get { return typeof(TJoin); } }
		internal override Type WhereClause { get { return typeof(TWhere); } }
	}

	public sealed class Search2<TField, TJoin, TWhere, TOrderBy> : BqlClassicSearch<TField>
	{
		internal override Type Join { get { return typeof(TJoin); } }
		internal override Type WhereClause { get { return typeof(TWhere); } }
		internal override Type OrderByClause { get { return typeof(TOrderBy); } }
	}

	public sealed class Search3<TField, TOrderBy> : BqlClassicSearch<TField>
	{
		internal override Type OrderByClause { get { return typeof(TOrderBy); } }
	}

	public sealed class Search3<TField, TJoin, TOrderBy> : BqlClassicSearch<TField>
	{
		internal override Type Join { get { return typeof(TJoin); } }
		internal override Type OrderByClause { get { return typeof(TOrderBy); } }
	}

	public sealed class Search5<TField, TJoin, TAggregate> : BqlClassicSearch<TField>
	{
		internal override Type Join { get { return typeof(TJoin); } }
		internal override Type AggregateClause { get { return typeof(TAggregate); } }
	}

	public sealed class Search5<TField, TJoin, TWhere, TAggregate> : BqlClassicSearch<TField>
	{
		internal override Type Join { get { return typeof(TJoin); } }
		internal override Type WhereClause { get { return typeof(TWhere); } }
		internal override Type AggregateClause { get { return typeof(TAggregate); } }
	}

	public sealed class Search5<TField, TJoin, TWhere, TAggregate, TOrderBy> : BqlClassicSearch<TField>
	{
		internal override Type Join { get { return typeof(TJoin); } }
		internal override Type WhereClause { get { return typeof(TWhere); } }
		internal override Type AggregateClause { get { return typeof(TAggregate); } }
		internal override Type OrderByClause { get { return typeof(TOrderBy); } }
	}

	#endregion
}
