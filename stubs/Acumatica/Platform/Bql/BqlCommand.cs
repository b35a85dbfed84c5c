// Stand-in for Acumatica: BqlCommand, the base of every BQL statement (describe, WhereAnd/WhereOr, CreateInstance, Compose).
using System;
using System.Collections.Generic;

namespace PX.Data
{
	public abstract partial class BqlCommand : IBqlCreator
	{
		internal virtual void Describe(BqlQuery query, BqlBuilder builder)
		{
			IBqlCommandNode node = this as IBqlCommandNode;
			if (node == null)
				throw new NotSupportedException("The command " + GetType().FullName + " cannot be evaluated.");
			node.Describe(query, builder);
		}

		internal BqlQuery GetQuery()
		{
			BqlBuilder builder = new BqlBuilder();
			BqlQuery query = new BqlQuery();
			Describe(query, builder);
			query.Parameters = builder.Parameters;
			return query;
		}

		public BqlCommand WhereAnd<TWhere>()
		{
			return WhereAnd(typeof(TWhere));
		}

		public BqlCommand WhereAnd(Type where)
		{
			return new BqlExtendedCommand(this, where, false);
		}

		public BqlCommand WhereOr<TWhere>()
		{
			return WhereOr(typeof(TWhere));
		}

		public BqlCommand WhereOr(Type where)
		{
			return new BqlExtendedCommand(this, where, true);
		}

		public static Type GetItemType(Type field)
		{
			return BqlFieldInfo.GetTable(field);
		}

		public static BqlCommand CreateInstance(params Type[] types)
		{
			return (BqlCommand)Activator.CreateInstance(Compose(types));
		}

		public static Type Compose(params Type[] types)
		{
			int position = 0;
			Type result = ComposeNext(types, ref position);
			if (position != types.Length)
				throw new ArgumentException("Too many types to compose a BQL statement.", nameof(types));
			return result;
		}

		private static Type ComposeNext(Type[] types, ref int position)
		{
			if (position >= types.Length)
				throw new ArgumentException("Too few types to compose a BQL statement.", nameof(types));
			Type type = types[position++];
			if (!type.IsGenericTypeDefinition)
				return type;
			Type[] arguments = new Type[type.GetGenericArguments().Length];
			for (int i = 0; i < arguments.Length; i++)
				arguments[i] = ComposeNext(types, ref position);
			return type.MakeGenericType(arguments);
		}
	}

	internal sealed class BqlExtendedCommand : BqlCommand
	{
		public BqlExtendedCommand(BqlCommand source, Type where, bool isOr)
		{
			Source = source;
			Where = where;
			IsOr = isOr;
		}

		public readonly BqlCommand Source;
		public readonly Type Where;
		public readonly bool IsOr;

		internal override void Describe(BqlQuery query, BqlBuilder builder)
		{
			Source.Describe(query, builder);
			query.AddWhere(builder.Condition(Where), IsOr);
		}
	}
}
