// Stand-in for Acumatica: PXSelectBase<T> and the classic view classes (PXSelect, PXSelectJoin, PXSelectReadonly, PXFilter, PXSetup).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PX.Data
{
	public abstract partial class PXSelectBase
	{
		public PXView View { get; set; }

		public PXCache Cache => View.Cache;

		public PXGraph _Graph => View?.Graph;

		public bool AllowInsert
		{
			get => Cache.AllowInsert;
			set => Cache.AllowInsert = value;
		}

		public bool AllowUpdate
		{
			get => Cache.AllowUpdate;
			set => Cache.AllowUpdate = value;
		}

		public bool AllowDelete
		{
			get => Cache.AllowDelete;
			set => Cache.AllowDelete = value;
		}

		public bool AllowSelect
		{
			get => Cache.AllowSelect;
			set => Cache.AllowSelect = value;
		}

		internal virtual void Initialize(PXGraph graph, Delegate handler)
		{
			View = new PXView(graph, IsReadOnlyView, CreateCommand(), handler);
		}

		internal virtual bool IsReadOnlyView => false;

		internal abstract BqlCommand CreateCommand();

		public WebDialogResult Ask(string message, MessageButtons buttons) => View.Ask(message, buttons);
		public WebDialogResult AskExt(bool refreshRequired) => View.AskExt(refreshRequired);

		internal static PXView StaticView(PXGraph graph, BqlCommand command, bool readOnly) => new PXView(graph, readOnly, command);
	}

	public abstract partial class PXSelectBase<Table> : PXSelectBase, IEnumerable<PXResult<Table>>
		where Table : class, new()
	{
		public IEnumerator<PXResult<Table>> GetEnumerator() => Select().GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

		protected PXSelectBase()
		{
		}

		public Table Current
		{
			get => (Table)GetCurrent();
			set => Cache.Current = value;
		}

		internal virtual object GetCurrent() => Cache.Current;

		public virtual PXResultset<Table> Select(params object[] arguments)
		{
			return new PXResultset<Table>(View.SelectMulti(arguments));
		}

		public Table SelectSingle(params object[] arguments) => (Table)Select(arguments);

		public Table[] SelectMain(params object[] arguments) => Select(arguments).FirstTableItems.ToArray();

		public PXResultset<Table> Search<Field>(object value, params object[] arguments)
		{
			PXResultset<Table> all = Select(arguments);
			PXResultset<Table> result = new PXResultset<Table>();
			foreach (PXResult<Table> r in all)
				if (PXValueComparer.AreEqual(Cache.GetValue((Table)r, typeof(Field).Name), value))
					result.Add(r);
			return result;
		}

		public PXResultset<Table> Search<Field1, Field2>(object value1, object value2, params object[] arguments)
		{
			PXResultset<Table> all = Select(arguments);
			PXResultset<Table> result = new PXResultset<Table>();
			foreach (PXResult<Table> r in all)
				if (PXValueComparer.AreEqual(Cache.GetValue((Table)r, typeof(Field1).Name), value1) && PXValueComparer.AreEqual(Cache.GetValue((Table)r, typeof(Field2).Name), value2))
					result.Add(r);
			return result;
		}

		public Table Insert() => (Table)Cache.Insert();
		public Table Insert(Table item) => (Table)Cache.Insert(item);
		public Table Update(Table item) => (Table)Cache.Update(item);
		public Table Delete(Table item) => (Table)Cache.Delete(item);
		public Table Locate(Table item) => (Table)Cache.Locate(item);

		public void WhereAnd<TWhere>()
			where TWhere : IBqlWhere, new()
		{
			View.WhereAnd<TWhere>();
		}

		internal static PXResultset<Table> RunStatic(PXGraph graph, BqlCommand command, bool readOnly, object[] currents, object[] arguments)
		{
			PXView view = StaticView(graph, command, readOnly);
			return new PXResultset<Table>(view.SelectMultiBound(currents, arguments));
		}
	}

	public abstract class PXSelectBase<Table, TConfig> : PXSelectBase<Table>
		where Table : class, new()
	{
		internal override BqlCommand CreateCommand() => (BqlCommand)Activator.CreateInstance(SelectTypeOf(typeof(TConfig)));

		internal static Type SelectTypeOf(Type config)
		{
			if (typeof(BqlCommand).IsAssignableFrom(config))
				return config;
			Type[] args = config.GetGenericArguments();
			for (int i = args.Length - 1; i >= 0; i--)
				if (typeof(BqlCommand).IsAssignableFrom(args[i]))
					return args[i];
			throw new NotSupportedException("No select in " + config.FullName);
		}

		public static PXResultset<Table> Select(PXGraph graph, params object[] pars) => RunStatic(graph, (BqlCommand)Activator.CreateInstance(SelectTypeOf(typeof(TConfig))), false, null, pars);
		public static PXResultset<Table> SelectSingleBound(PXGraph graph, object[] currents, params object[] pars) => RunStatic(graph, (BqlCommand)Activator.CreateInstance(SelectTypeOf(typeof(TConfig))), false, currents, pars);
		public static PXResultset<Table> SelectMultiBound(PXGraph graph, object[] currents, params object[] pars) => RunStatic(graph, (BqlCommand)Activator.CreateInstance(SelectTypeOf(typeof(TConfig))), false, currents, pars);
	}

	public class PXSelect<Table> : PXSelectBase<Table, Select<Table>>
		where Table : class, new()
	{
		public PXSelect()
		{
		}

		public PXSelect(PXGraph graph)
		{
			Initialize(graph, null);
		}

		public PXSelect(PXGraph graph, Delegate handler)
		{
			Initialize(graph, handler);
		}
	}

	public class PXSelect<Table, Where> : PXSelectBase<Table, Select<Table, Where>>
		where Table : class, new()
	{
		public PXSelect()
		{
		}

		public PXSelect(PXGraph graph)
		{
			Initialize(graph, null);
		}

		public PXSelect(PXGraph graph, Delegate handler)
		{
			Initialize(graph, handler);
		}
	}

	public class PXSelect<Table, Where, OrderBy> : PXSelectBase<Table, Select<Table, Where, OrderBy>>
		where Table : class, new()
	{
		public PXSelect()
		{
		}

		public PXSelect(PXGraph graph)
		{
			Initialize(graph, null);
		}

		public PXSelect(PXGraph graph, Delegate handler)
		{
			Initialize(graph, handler);
		}
	}

	public class PXSelectReadonly<Table> : PXSelectBase<Table, Select<Table>>
		where Table : class, new()
	{
		public PXSelectReadonly()
		{
		}

		public PXSelectReadonly(PXGraph graph)
		{
			Initialize(graph, null);
		}

		public PXSelectReadonly(PXGraph graph, Delegate handler)
		{
			Initialize(graph, handler);
		}

		internal override bool IsReadOnlyView => true;

		public static new PXResultset<Table> Select(PXGraph graph, params object[] pars) => RunStatic(graph, new Select<Table>(), true, null, pars);
		public static new PXResultset<Table> SelectSingleBound(PXGraph graph, object[] currents, params object[] pars) => RunStatic(graph, new Select<Table>(), true, currents, pars);
		public static new PXResultset<Table> SelectMultiBound(PXGraph graph, object[] currents, params object[] pars) => RunStatic(graph, new Select<Table>(), true, currents, pars);
	}

	public class PXSelectJoin<Table, Join> : PXSelectBase<Table, Select2<Table, Join>>
		where Table : class, new()
	{
		public PXSelectJoin()
		{
		}

		public PXSelectJoin(PXGraph graph)
		{
			Initialize(graph, null);
		}

		public PXSelectJoin(PXGraph graph, Delegate handler)
		{
			Initialize(graph, handler);
		}
	}

	public class PXSelectJoin<Table, Join, Where> : PXSelectBase<Table, Select2<Table, Join, Where>>
		where Table : class, new()
	{
		public PXSelectJoin()
		{
		}

		public PXSelectJoin(PXGraph graph)
		{
			Initialize(graph, null);
		}

		public PXSelectJoin(PXGraph graph, Delegate handler)
		{
			Initialize(graph, handler);
		}
	}

	public class PXSetup<Table> : PXSelectBase<Table, Select<Table>>
		where Table : class, new()
	{
		public PXSetup()
		{
		}

		public PXSetup(PXGraph graph)
		{
			Initialize(graph, null);
		}

		public PXSetup(PXGraph graph, Delegate handler)
		{
			Initialize(graph, handler);
		}

		internal override void Initialize(PXGraph graph, Delegate handler)
		{
			base.Initialize(graph, handler);
			// the setup row is the cache's current whenever the cache has none
			Cache.SetupCurrent = () => (Table)Select();
		}
	}

	public class PXSetup<Table, Join, Where> : PXSelectBase<Table, Select2<Table, Join, Where>>
		where Table : class, new()
	{
		public PXSetup()
		{
		}

		public PXSetup(PXGraph graph)
		{
			Initialize(graph, null);
		}

		public PXSetup(PXGraph graph, Delegate handler)
		{
			Initialize(graph, handler);
		}

		internal override void Initialize(PXGraph graph, Delegate handler)
		{
			base.Initialize(graph, handler);
			// the setup row is the cache's current whenever the cache has none
			Cache.SetupCurrent = () => (Table)Select();
		}
	}

	public class PXFilter<Table> : PXSelectBase<Table, Select<Table>>
		where Table : class, new()
	{
		public PXFilter()
		{
		}

		public PXFilter(PXGraph graph)
		{
			Initialize(graph, null);
		}

		public PXFilter(PXGraph graph, Delegate handler)
		{
			Initialize(graph, handler);
		}

		internal override object GetCurrent()
		{
			Cache.NonPersistent = true;
			if (Cache.Current == null)
			{
				object row = Cache.Insert();
				if (row != null)
					Cache.SetStatus(row, PXEntryStatus.Notchanged);
				Cache.Current = row;
				Cache.IsDirty = false;
			}
			return Cache.Current;
		}

		public override PXResultset<Table> Select(params object[] arguments)
		{
			PXResultset<Table> rs = new PXResultset<Table>();
			object current = GetCurrent();
			if (current != null)
				rs.Add(current);
			return rs;
		}
	}
}
