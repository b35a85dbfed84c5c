// Stand-in for Acumatica: fluent BQL (PX.Data.BQL.Fluent): SelectFrom<> and its chain (joins, Where, OrderBy, SearchFor), FbqlSelect, FbqlJoins, Brackets.
using System;
using System.Collections.Generic;

namespace PX.Data.BQL
{
	public sealed class Brackets<TCondition> : BqlChainableConditionBase<Brackets<TCondition>>
	{
		private IBqlConditionNode _condition;

		internal override void BuildCondition(BqlBuilder builder)
		{
			_condition = builder.Condition(typeof(TCondition));
		}

		internal override bool VerifyCondition(BqlContext context)
		{
			return _condition.Verify(context);
		}
	}
}

namespace PX.Data.BQL.Fluent
{
	public interface IFbqlJoin : IBqlJoin
	{
	}

	public static class FbqlJoins
	{
		public abstract class FbqlJoinOn<TTable, TCondition> : IFbqlJoin, IBqlJoinNode
		{
			private IBqlConditionNode _on;

			internal abstract BqlJoinKind Kind { get; }

			void IBqlNode.Build(BqlBuilder builder)
			{
				_on = builder.Condition(typeof(TCondition));
			}

			void IBqlJoinNode.AppendJoins(List<BqlJoinInfo> joins)
			{
				joins.Add(new BqlJoinInfo { Kind = Kind, Table = typeof(TTable), On = _on });
			}
		}

		public abstract class Inner<TTable>
		{
			public sealed class On<TCondition> : FbqlJoinOn<TTable, TCondition>
			{
				internal override BqlJoinKind Kind { get { return BqlJoinKind.Inner; } }
			}
		}

		public abstract class Left<TTable>
		{
			public sealed class On<TCondition> : FbqlJoinOn<TTable, TCondition>
			{
				internal override BqlJoinKind Kind { get { return BqlJoinKind.Left; } }
			}
		}
	}

	public abstract partial class FbqlSelect<TCommand, TTable> : BqlCommand, IBqlSelect
		where TTable : class, IBqlTable, new()
	{
		public sealed class SearchFor<TField> : BqlCommand, IBqlSearch, IBqlCommandNode
		{
			void IBqlCommandNode.Describe(BqlQuery query, BqlBuilder builder)
			{
				BqlCommand command = (BqlCommand)Activator.CreateInstance(typeof(TCommand));
				command.Describe(query, builder);
				query.SearchField = typeof(TField);
			}
		}
	}

	public class SelectFromBase<TTable, TJoins> : FbqlSelect<SelectFromBase<TTable, TJoins>, TTable>, IBqlCommandNode
		where TTable : class, IBqlTable, new()
	{
		void IBqlCommandNode.Describe(BqlQuery query, BqlBuilder builder)
		{
			DescribeFrom(query, builder);
		}

		internal static void DescribeFrom(BqlQuery query, BqlBuilder builder)
		{
			query.Table = typeof(TTable);
			IBqlTypeArray array = Activator.CreateInstance(typeof(TJoins)) as IBqlTypeArray;
			if (array == null)
				throw new NotSupportedException("The type " + typeof(TJoins).FullName + " is not a list of joins.");
			List<Type> joins = new List<Type>();
			array.AppendTypes(joins);
			foreach (Type join in joins)
				builder.Create<IBqlJoinNode>(join).AppendJoins(query.Joins);
		}

		internal static void DescribeSorts(BqlQuery query, BqlBuilder builder, params Type[] columns)
		{
			foreach (Type column in columns)
				builder.Create<IBqlSortNode>(column).AppendSorts(query.OrderBy);
		}

		public abstract class InnerJoin<TJoin>
		{
			public sealed class On<TCondition> : SelectFromBase<TTable, TypeArrayOf<IFbqlJoin>.Append<TJoins, FbqlJoins.Inner<TJoin>.On<TCondition>>>
			{
			}
		}

		public abstract class LeftJoin<TJoin>
		{
			public sealed class On<TCondition> : SelectFromBase<TTable, TypeArrayOf<IFbqlJoin>.Append<TJoins, FbqlJoins.Left<TJoin>.On<TCondition>>>
			{
			}
		}

		public sealed class Where<TCondition> : FbqlSelect<Where<TCondition>, TTable>, IBqlCommandNode
		{
			void IBqlCommandNode.Describe(BqlQuery query, BqlBuilder builder)
			{
				DescribeFrom(query, builder);
				query.Where = builder.Condition(typeof(TCondition));
			}

			public sealed class OrderBy<TColumn> : FbqlSelect<OrderBy<TColumn>, TTable>, IBqlCommandNode
			{
				void IBqlCommandNode.Describe(BqlQuery query, BqlBuilder builder)
				{
					DescribeFrom(query, builder);
					query.Where = builder.Condition(typeof(TCondition));
					DescribeSorts(query, builder, typeof(TColumn));
				}
			}

			public sealed class OrderBy<TColumn1, TColumn2> : FbqlSelect<OrderBy<TColumn1, TColumn2>, TTable>, IBqlCommandNode
			{
				void IBqlCommandNode.Describe(BqlQuery query, BqlBuilder builder)
				{
					DescribeFrom(query, builder);
					query.Where = builder.Condition(typeof(TCondition));
					DescribeSorts(query, builder, typeof(TColumn1), typeof(TColumn2));
				}
			}

			public sealed class AggregateTo<TFunction> : FbqlSelect<AggregateTo<TFunction>, TTable>, IBqlCommandNode
			{
				void IBqlCommandNode.Describe(BqlQuery query, BqlBuilder builder)
				{
					DescribeFrom(query, builder);
					query.Where = builder.Condition(typeof(TCondition));
					builder.Create<IBqlAggregateNode>(typeof(TFunction)).AppendAggregates(query.Aggregates);
				}
			}
		}

		public sealed class OrderBy<TColumn> : FbqlSelect<OrderBy<TColumn>, TTable>, IBqlCommandNode
		{
			void IBqlCommandNode.Describe(BqlQuery query, BqlBuilder builder)
			{
				DescribeFrom(query, builder);
				DescribeSorts(query, builder, typeof(TColumn));
			}
		}

		public sealed class OrderBy<TColumn1, TColumn2> : FbqlSelect<OrderBy<TColumn1, TColumn2>, TTable>, IBqlCommandNode
		{
			void IBqlCommandNode.Describe(BqlQuery query, BqlBuilder builder)
			{
				DescribeFrom(query, builder);
				DescribeSorts(query, builder, typeof(TColumn1), typeof(TColumn2));
			}
		}
	}

	public class SelectFrom<TTable> : SelectFromBase<TTable, TypeArrayOf<IFbqlJoin>.Empty>
		where TTable : class, IBqlTable, new()
	{
	}

	public sealed class SearchFor<TField> : BqlCommand, IBqlSearch, IBqlCommandNode
	{
		void IBqlCommandNode.Describe(BqlQuery query, BqlBuilder builder)
		{
			query.Table = BqlFieldInfo.GetTable(typeof(TField));
			query.SearchField = typeof(TField);
		}

		public sealed class Where<TCondition> : BqlCommand, IBqlSearch, IBqlCommandNode
		{
			void IBqlCommandNode.Describe(BqlQuery query, BqlBuilder builder)
			{
				query.Table = BqlFieldInfo.GetTable(typeof(TField));
				query.SearchField = typeof(TField);
				query.Where = builder.Condition(typeof(TCondition));
			}
		}
	}
}
