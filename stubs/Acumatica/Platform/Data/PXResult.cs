// Stand-in for Acumatica: PXResult<...> (one row of a select with its joined rows) and PXResultset<...>.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PX.Data
{
	public class PXResult
	{
		internal object[] _items;
		internal Type[] _types;

		public PXResult(params object[] items)
		{
			_items = items ?? new object[0];
			_types = _items.Select(i => i?.GetType()).ToArray();
		}

		internal object[] Items => _items;

		public object this[int i] => _items[i];

		public object this[Type t]
		{
			get
			{
				for (int i = 0; i < _items.Length; i++)
					if (_types[i] == t)
						return _items[i];
				for (int i = 0; i < _items.Length; i++)
					if (_items[i] != null && t.IsInstanceOfType(_items[i]))
						return _items[i];
				return null;
			}
		}

		public T GetItem<T>() where T : class
		{
			return this[typeof(T)] as T;
		}

		public object GetItem(Type t) => this[t];

		internal static PXResult Create(Type[] tables, object[] items)
		{
			Type generic;
			switch (tables.Length)
			{
				case 1: generic = typeof(PXResult<>); break;
				case 2: generic = typeof(PXResult<,>); break;
				case 3: generic = typeof(PXResult<,,>); break;
				case 4: generic = typeof(PXResult<,,,>); break;
				case 5: generic = typeof(PXResult<,,,,>); break;
				case 6: generic = typeof(PXResult<,,,,,>); break;
				case 7: generic = typeof(PXResult<,,,,,,>); break;
				case 8: generic = typeof(PXResult<,,,,,,,>); break;
				default: throw new NotSupportedException();
			}
			PXResult r = (PXResult)Activator.CreateInstance(generic.MakeGenericType(tables), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, new object[] { items }, null);
			r._types = tables;
			return r;
		}

		internal static T Unwrap<T>(object row) where T : class
		{
			if (row is PXResult r)
				return r.GetItem<T>();
			return row as T;
		}
	}

	public class PXResult<T0> : PXResult
		where T0 : class
	{
		public PXResult(T0 i0)
			: base(new object[] { i0 })
		{
		}

		internal PXResult(object[] items)
			: base(items)
		{
		}

		public static implicit operator T0(PXResult<T0> r) => r == null ? null : r._items.Length > 0 ? r._items[0] as T0 : null;
	}

	public class PXResult<T0, T1> : PXResult<T0>
		where T0 : class
		where T1 : class
	{
		public PXResult(T0 i0, T1 i1)
			: base(new object[] { i0, i1 })
		{
		}

		internal PXResult(object[] items)
			: base(items)
		{
		}

		public static implicit operator T1(PXResult<T0, T1> r) => r == null ? null : r._items.Length > 1 ? r._items[1] as T1 : null;
	}

	public class PXResult<T0, T1, T2> : PXResult<T0, T1>
		where T0 : class
		where T1 : class
		where T2 : class
	{
		public PXResult(T0 i0, T1 i1, T2 i2)
			: base(new object[] { i0, i1, i2 })
		{
		}

		internal PXResult(object[] items)
			: base(items)
		{
		}

		public static implicit operator T2(PXResult<T0, T1, T2> r) => r == null ? null : r._items.Length > 2 ? r._items[2] as T2 : null;
	}

	public class PXResult<T0, T1, T2, T3> : PXResult<T0, T1, T2>
		where T0 : class
		where T1 : class
		where T2 : class
		where T3 : class
	{
		public PXResult(T0 i0, T1 i1, T2 i2, T3 i3)
			: base(new object[] { i0, i1, i2, i3 })
		{
		}

		internal PXResult(object[] items)
			: base(items)
		{
		}

		public static implicit operator T3(PXResult<T0, T1, T2, T3> r) => r == null ? null : r._items.Length > 3 ? r._items[3] as T3 : null;
	}

	public class PXResult<T0, T1, T2, T3, T4> : PXResult<T0, T1, T2, T3>
		where T0 : class
		where T1 : class
		where T2 : class
		where T3 : class
		where T4 : class
	{
		public PXResult(T0 i0, T1 i1, T2 i2, T3 i3, T4 i4)
			: base(new object[] { i0, i1, i2, i3, i4 })
		{
		}

		internal PXResult(object[] items)
			: base(items)
		{
		}

		public static implicit operator T4(PXResult<T0, T1, T2, T3, T4> r) => r == null ? null : r._items.Length > 4 ? r._items[4] as T4 : null;
	}

	public class PXResult<T0, T1, T2, T3, T4, T5> : PXResult<T0, T1, T2, T3, T4>
		where T0 : class
		where T1 : class
		where T2 : class
		where T3 : class
		where T4 : class
		where T5 : class
	{
		public PXResult(T0 i0, T1 i1, T2 i2, T3 i3, T4 i4, T5 i5)
			: base(new object[] { i0, i1, i2, i3, i4, i5 })
		{
		}

		internal PXResult(object[] items)
			: base(items)
		{
		}

		public static implicit operator T5(PXResult<T0, T1, T2, T3, T4, T5> r) => r == null ? null : r._items.Length > 5 ? r._items[5] as T5 : null;
	}

	public class PXResult<T0, T1, T2, T3, T4, T5, T6> : PXResult<T0, T1, T2, T3, T4, T5>
		where T0 : class
		where T1 : class
		where T2 : class
		where T3 : class
		where T4 : class
		where T5 : class
		where T6 : class
	{
		public PXResult(T0 i0, T1 i1, T2 i2, T3 i3, T4 i4, T5 i5, T6 i6)
			: base(new object[] { i0, i1, i2, i3, i4, i5, i6 })
		{
		}

		internal PXResult(object[] items)
			: base(items)
		{
		}

		public static implicit operator T6(PXResult<T0, T1, T2, T3, T4, T5, T6> r) => r == null ? null : r._items.Length > 6 ? r._items[6] as T6 : null;
	}

	public class PXResult<T0, T1, T2, T3, T4, T5, T6, T7> : PXResult<T0, T1, T2, T3, T4, T5, T6>
		where T0 : class
		where T1 : class
		where T2 : class
		where T3 : class
		where T4 : class
		where T5 : class
		where T6 : class
		where T7 : class
	{
		public PXResult(T0 i0, T1 i1, T2 i2, T3 i3, T4 i4, T5 i5, T6 i6, T7 i7)
			: base(new object[] { i0, i1, i2, i3, i4, i5, i6, i7 })
		{
		}

		internal PXResult(object[] items)
			: base(items)
		{
		}

		public static implicit operator T7(PXResult<T0, T1, T2, T3, T4, T5, T6, T7> r) => r == null ? null : r._items.Length > 7 ? r._items[7] as T7 : null;
	}

	public class PXResultset<T0> : IEnumerable<PXResult<T0>>
		where T0 : class
	{
		internal readonly List<PXResult<T0>> _rows = new List<PXResult<T0>>();

		public PXResultset()
		{
		}

		internal PXResultset(IEnumerable<object> rows)
		{
			foreach (object row in rows)
				Add(row);
		}

		internal void Add(object row)
		{
			if (row is PXResult<T0> r)
				_rows.Add(r);
			else if (row is PXResult pr)
				_rows.Add(new PXResult<T0>(pr.Items));
			else if (row != null)
				_rows.Add(new PXResult<T0>(new[] { row }));
		}

		public int Count => _rows.Count;

		public PXResult<T0> this[int index] => _rows[index];

		public IEnumerable<T0> FirstTableItems => _rows.Select(r => (T0)r).ToList();

		public T0 TopFirst => _rows.Count == 0 ? null : (T0)_rows[0];

		public IEnumerator<PXResult<T0>> GetEnumerator() => _rows.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => _rows.GetEnumerator();

		public static implicit operator T0(PXResultset<T0> rs) => rs == null || rs._rows.Count == 0 ? null : (T0)rs._rows[0];

		public static implicit operator PXResult<T0>(PXResultset<T0> rs) => rs == null || rs._rows.Count == 0 ? null : rs._rows[0];
	}

	public class PXDelegateResult : List<object>
	{
		public bool IsResultFiltered { get; set; }
		public bool IsResultSorted { get; set; }
		public bool IsResultTruncated { get; set; }
	}

	public static class PXResultExtensions
	{
		public static IEnumerable<T> RowCast<T>(this IEnumerable source) where T : class
		{
			foreach (object o in source)
			{
				T item = PXResult.Unwrap<T>(o);
				if (item != null)
					yield return item;
			}
		}
	}
}
