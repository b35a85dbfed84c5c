// Stand-in for Acumatica: PX.Data.ReferentialIntegrity.Attributes (PrimaryKeyOf<>.By<>, ForeignKeyOf<>.By<>, Field<>.IsRelatedTo<>, PXForeignReference).
using System;
using System.Linq;

namespace PX.Data.ReferentialIntegrity.Attributes
{
	public static class PrimaryKeyOf<Table>
		where Table : class, IBqlTable, new()
	{
		public class By<KeyField1>
			where KeyField1 : IBqlField
		{
			public static Table FindBy(PXGraph graph, object key1)
			{
				return PrimaryKeyFinder.Find<Table>(graph, new[] { typeof(KeyField1) }, new[] { key1 });
			}

			public class ForeignKeyOf<Child>
				where Child : class, IBqlTable
			{
				public class By<ChildField1> : IForeignKey
					where ChildField1 : IBqlField
				{
					public Type ParentTable { get { return typeof(Table); } }
					public Type ChildTable { get { return typeof(Child); } }
					public Type[] ParentFields { get { return new[] { typeof(KeyField1) }; } }
					public Type[] ChildFields { get { return new[] { typeof(ChildField1) }; } }
				}
			}
		}

		public class By<KeyField1, KeyField2>
			where KeyField1 : IBqlField
			where KeyField2 : IBqlField
		{
			public static Table FindBy(PXGraph graph, object key1, object key2)
			{
				return PrimaryKeyFinder.Find<Table>(graph, new[] { typeof(KeyField1), typeof(KeyField2) }, new[] { key1, key2 });
			}

			public class ForeignKeyOf<Child>
				where Child : class, IBqlTable
			{
				public class By<ChildField1, ChildField2> : IForeignKey
					where ChildField1 : IBqlField
					where ChildField2 : IBqlField
				{
					public Type ParentTable { get { return typeof(Table); } }
					public Type ChildTable { get { return typeof(Child); } }
					public Type[] ParentFields { get { return new[] { typeof(KeyField1), typeof(KeyField2) }; } }
					public Type[] ChildFields { get { return new[] { typeof(ChildField1), typeof(ChildField2) }; } }
				}
			}
		}

		public class By<KeyField1, KeyField2, KeyField3>
			where KeyField1 : IBqlField
			where KeyField2 : IBqlField
			where KeyField3 : IBqlField
		{
			public static Table FindBy(PXGraph graph, object key1, object key2, object key3)
			{
				return PrimaryKeyFinder.Find<Table>(graph, new[] { typeof(KeyField1), typeof(KeyField2), typeof(KeyField3) }, new[] { key1, key2, key3 });
			}

			public class ForeignKeyOf<Child>
				where Child : class, IBqlTable
			{
				public class By<ChildField1, ChildField2, ChildField3> : IForeignKey
					where ChildField1 : IBqlField
					where ChildField2 : IBqlField
					where ChildField3 : IBqlField
				{
					public Type ParentTable { get { return typeof(Table); } }
					public Type ChildTable { get { return typeof(Child); } }
					public Type[] ParentFields { get { return new[] { typeof(KeyField1), typeof(KeyField2), typeof(KeyField3) }; } }
					public Type[] ChildFields { get { return new[] { typeof(ChildField1), typeof(ChildField2), typeof(ChildField3) }; } }
				}
			}
		}
	}

	public interface IForeignKey
	{
		Type ParentTable { get; }
		Type ChildTable { get; }
		Type[] ParentFields { get; }
		Type[] ChildFields { get; }
	}

	public static class Field<ChildField>
		where ChildField : IBqlField
	{
		public class IsRelatedTo<ParentField>
			where ParentField : IBqlField
		{
		}
	}

	public class PXForeignReferenceAttribute : PXEventSubscriberAttribute
	{
		public PXForeignReferenceAttribute(Type foreignKey)
		{
		}
	}

	internal static class PrimaryKeyFinder
	{
		internal static Table Find<Table>(PXGraph graph, Type[] keyFields, object[] keys)
			where Table : class, IBqlTable, new()
		{
			if (graph == null)
			{
				throw new ArgumentNullException(nameof(graph));
			}
			if (keys.Any(key => key == null))
			{
				return null;
			}
			BqlCommand select = AttributeBql.SelectWhereEqual(typeof(Table), keyFields);
			object result = new PXView(graph, false, select).SelectSingle(keys);
			return AttributeBql.Item(result, typeof(Table)) as Table;
		}
	}
}
