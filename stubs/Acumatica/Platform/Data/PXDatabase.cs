// Stand-in for Acumatica: the in-memory database (one table per DAC root), PXDatabase, transaction and connection scopes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace PX.Data
{
	public class PXDataFieldRestrict
	{
		public PXDataFieldRestrict(string fieldName, object value)
		{
			FieldName = fieldName;
			Value = value;
		}

		public string FieldName { get; }
		public object Value { get; }
	}

	internal sealed class PXDbRow
	{
		public Dictionary<string, object> Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		public Type WrittenType;

		public bool IsVisibleAs(Type dac) => WrittenType == null || PXDacInfo.Get(dac).Signature.IsAssignableFrom(WrittenType);

		public PXDbRow Clone()
		{
			return new PXDbRow { Values = new Dictionary<string, object>(Values, StringComparer.OrdinalIgnoreCase), WrittenType = WrittenType };
		}
	}

	public static partial class PXDatabase
	{
		private static readonly object _lock = new object();
		private static Dictionary<Type, List<PXDbRow>> _tables = new Dictionary<Type, List<PXDbRow>>();
		private static readonly Dictionary<string, int> _identities = new Dictionary<string, int>();

		internal static List<PXDbRow> Table(Type dac)
		{
			Type root = PXDacInfo.GetTableType(dac);
			lock (_lock)
			{
				if (!_tables.TryGetValue(root, out List<PXDbRow> t))
				{
					t = new List<PXDbRow>();
					_tables[root] = t;
				}
				return t;
			}
		}

		internal static List<object> ReadAll(Type dac)
		{
			List<object> result = new List<object>();
			foreach (PXDbRow r in Table(dac).ToList())
				if (r.IsVisibleAs(dac))
					result.Add(Materialize(dac, r));
			return result;
		}

		private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<object, PXDbRow> _origins = new System.Runtime.CompilerServices.ConditionalWeakTable<object, PXDbRow>();

		internal static PXDbRow OriginOf(object row)
		{
			return row != null && _origins.TryGetValue(row, out PXDbRow r) ? r : null;
		}

		internal static void SetOrigin(object row, PXDbRow r)
		{
			_origins.Remove(row);
			_origins.Add(row, r);
		}

		internal static object Materialize(Type dac, PXDbRow r)
		{
			object o = Activator.CreateInstance(dac);
			PXRowExtensions.Fill(o, r.Values);
			SetOrigin(o, r);
			return o;
		}

		internal static PXDbRow Find(Type dac, object row, IList<string> keys)
		{
			if (keys.Count == 0)
				return Table(dac).FirstOrDefault(r => r.IsVisibleAs(dac));
			foreach (PXDbRow r in Table(dac))
			{
				bool match = true;
				foreach (string k in keys)
				{
					r.Values.TryGetValue(k, out object v);
					if (!PXValueComparer.AreEqual(v, PXRowExtensions.GetValue(row, k)))
					{
						match = false;
						break;
					}
				}
				if (match)
					return r;
			}
			return null;
		}

		internal static void InsertRow(Type dac, object row)
		{
			PXDbRow r = new PXDbRow { WrittenType = row.GetType() };
			foreach (KeyValuePair<string, object> kv in PXRowExtensions.Snapshot(row, true))
				r.Values[kv.Key] = kv.Value;
			Table(dac).Add(r);
			SetOrigin(row, r);
		}

		internal static bool UpdateRow(Type dac, object row, IList<string> keys)
		{
			PXDbRow r = Find(dac, row, keys);
			if (r == null)
				return false;
			foreach (KeyValuePair<string, object> kv in PXRowExtensions.Snapshot(row, true))
				r.Values[kv.Key] = kv.Value;
			return true;
		}

		internal static bool DeleteRow(Type dac, object row, IList<string> keys)
		{
			PXDbRow r = Find(dac, row, keys);
			if (r == null)
				return false;
			Table(dac).Remove(r);
			return true;
		}

		internal static int NextIdentity(Type dac, string field)
		{
			string key = PXDacInfo.GetTableType(dac).FullName + "." + field.ToLowerInvariant();
			lock (_lock)
			{
				_identities.TryGetValue(key, out int last);
				int max = last;
				foreach (PXDbRow r in Table(dac))
					if (r.Values.TryGetValue(field, out object v) && v != null && Convert.ToInt32(v) > max)
						max = Convert.ToInt32(v);
				_identities[key] = max + 1;
				return max + 1;
			}
		}

		public static bool Delete<Table>(params PXDataFieldRestrict[] pars)
			where Table : class
		{
			List<PXDbRow> table = PXDatabase.Table(typeof(Table));
			int removed = table.RemoveAll(r => r.IsVisibleAs(typeof(Table)) && pars.All(p =>
			{
				r.Values.TryGetValue(p.FieldName, out object v);
				return PXValueComparer.AreEqual(v, p.Value);
			}));
			return removed > 0;
		}

		public static void ResetSlots()
		{
		}

		public static void Reset()
		{
			lock (_lock)
			{
				_tables = new Dictionary<Type, List<PXDbRow>>();
				_identities.Clear();
			}
		}

		public static void Seed<Table>(Table row)
			where Table : class
		{
			InsertRow(typeof(Table), row);
		}

		public static List<Table> SelectAll<Table>()
			where Table : class
		{
			return ReadAll(typeof(Table)).Cast<Table>().ToList();
		}

		// each row with a copy of its values: a restore puts the same rows back, so the rows the caches read stay theirs
		internal static Dictionary<Type, List<KeyValuePair<PXDbRow, PXDbRow>>> TakeSnapshot()
		{
			lock (_lock)
				return _tables.ToDictionary(kv => kv.Key, kv => kv.Value.Select(r => new KeyValuePair<PXDbRow, PXDbRow>(r, r.Clone())).ToList());
		}

		internal static void RestoreSnapshot(Dictionary<Type, List<KeyValuePair<PXDbRow, PXDbRow>>> snapshot)
		{
			lock (_lock)
			{
				foreach (KeyValuePair<Type, List<PXDbRow>> kv in _tables)
				{
					kv.Value.Clear();
					if (!snapshot.TryGetValue(kv.Key, out List<KeyValuePair<PXDbRow, PXDbRow>> rows))
						continue;
					foreach (KeyValuePair<PXDbRow, PXDbRow> r in rows)
					{
						r.Key.Values = r.Value.Values;
						r.Key.WrittenType = r.Value.WrittenType;
						kv.Value.Add(r.Key);
					}
				}
			}
		}
	}

	internal static class PXValueComparer
	{
		public static bool AreEqual(object a, object b)
		{
			if (a == null || b == null)
				return a == null && b == null;
			if (a is string sa && b is string sb)
				return string.Equals(sa.TrimEnd(), sb.TrimEnd(), StringComparison.OrdinalIgnoreCase);
			if (IsNumeric(a) && IsNumeric(b))
				return Convert.ToDecimal(a) == Convert.ToDecimal(b);
			return a.Equals(b);
		}

		public static bool IsNumeric(object o) => o is int || o is long || o is short || o is decimal || o is double || o is float || o is byte;
	}

	public class PXTransactionScope : IDisposable
	{
		[ThreadStatic]
		private static int _depth;
		private readonly Dictionary<Type, List<KeyValuePair<PXDbRow, PXDbRow>>> _snapshot;
		private bool _completed;
		private bool _disposed;

		public PXTransactionScope()
		{
			_snapshot = PXDatabase.TakeSnapshot();
			_depth++;
		}

		public void Complete()
		{
			_completed = true;
		}

		public void Dispose()
		{
			if (_disposed)
				return;
			_disposed = true;
			_depth--;
			if (!_completed)
				PXDatabase.RestoreSnapshot(_snapshot);
		}
	}

	public class PXConnectionScope : IDisposable
	{
		public void Dispose()
		{
		}
	}

	public static class PXTimeStampScope
	{
		public static void SetRecordComesFirst(Type table, bool value)
		{
		}
	}
}
