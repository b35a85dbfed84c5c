// Stand-in for Acumatica: reflection over DACs (fields, table root, cache extensions, keys) used by caches and the database.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace PX.Data
{
	internal sealed class PXDacInfo
	{
		private static readonly Dictionary<Type, PXDacInfo> _infos = new Dictionary<Type, PXDacInfo>();
		private static List<Type> _allExtensions;
		private static readonly object _lock = new object();

		public Type DacType { get; }
		public Type TableType { get; }
		public List<string> FieldNames { get; } = new List<string>();
		public Dictionary<string, PropertyInfo> Properties { get; } = new Dictionary<string, PropertyInfo>(StringComparer.OrdinalIgnoreCase);
		public Dictionary<string, Type> FieldOwner { get; } = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
		public List<Type> Extensions { get; } = new List<Type>();
		public HashSet<string> Unbound { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		private PXDacInfo(Type dac)
		{
			DacType = dac;
			TableType = GetTableType(dac);
			foreach (PropertyInfo p in OrderedProperties(dac))
				AddField(p, dac);
			foreach (Type ext in ActiveExtensionsOf(dac))
			{
				Extensions.Add(ext);
				foreach (PropertyInfo p in OrderedProperties(ext))
					AddField(p, ext);
			}
			foreach (KeyValuePair<string, PropertyInfo> kv in Properties)
				if (IsUnbound(kv.Value))
					Unbound.Add(kv.Key);
		}

		private Type _signature;

		public Type Signature
		{
			get
			{
				if (_signature == null)
				{
					Type sig = TableType;
					for (Type t = DacType; t != null && t != TableType && IsDac(t); t = t.BaseType)
					{
						bool declaresField = t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
							.Any(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0
								&& p.GetGetMethod(true) != null && p.GetGetMethod(true).GetBaseDefinition().DeclaringType == t && !IsUnbound(p));
						if (declaresField)
						{
							sig = t;
							break;
						}
					}
					_signature = sig;
				}
				return _signature;
			}
		}

		private static bool IsUnbound(PropertyInfo p)
		{
			bool unbound = false;
			foreach (PXEventSubscriberAttribute a in Flatten(p.GetCustomAttributes(false).OfType<PXEventSubscriberAttribute>()))
			{
				if (a is PXDBFieldAttribute)
					return false;
				if (a is PXFieldAttribute || a is PXDBScalarAttribute)
					unbound = true;
			}
			return unbound;
		}

		internal static IEnumerable<PXEventSubscriberAttribute> Flatten(IEnumerable<PXEventSubscriberAttribute> list)
		{
			foreach (PXEventSubscriberAttribute a in list)
			{
				yield return a;
				if (a is PXAggregateAttribute agg)
					foreach (PXEventSubscriberAttribute inner in Flatten(agg.GetAggregatedAttributes()))
						yield return inner;
			}
		}

		private void AddField(PropertyInfo p, Type owner)
		{
			if (Properties.TryGetValue(p.Name, out PropertyInfo existing))
			{
				// a derived DAC's override (or new) property replaces the base's one, keeping its position
				if (existing.DeclaringType != null && p.DeclaringType != null && p.DeclaringType.IsSubclassOf(existing.DeclaringType))
				{
					Properties[p.Name] = p;
					FieldOwner[p.Name] = owner;
				}
				return;
			}
			Properties[p.Name] = p;
			FieldOwner[p.Name] = owner;
			FieldNames.Add(p.Name);
		}

		private static IEnumerable<PropertyInfo> OrderedProperties(Type t)
		{
			List<Type> chain = new List<Type>();
			for (Type c = t; c != null && c != typeof(object) && c.Name != "PXBqlTable" && c != typeof(PXCacheExtension) && !(c.IsGenericType && c.Namespace == "PX.Data" && c.Name.StartsWith("PXCacheExtension")); c = c.BaseType)
				chain.Insert(0, c);
			foreach (Type c in chain)
			{
				foreach (PropertyInfo p in c.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				{
					if (p.GetIndexParameters().Length > 0 || !p.CanRead || !p.CanWrite)
						continue;
					yield return p;
				}
			}
		}

		public static PXDacInfo Get(Type dac)
		{
			lock (_lock)
			{
				if (!_infos.TryGetValue(dac, out PXDacInfo info))
				{
					info = new PXDacInfo(dac);
					_infos[dac] = info;
				}
				return info;
			}
		}

		public static void Reset()
		{
			lock (_lock)
				_infos.Clear();
		}

		public static bool IsDac(Type t) => t != null && t.IsClass && t.GetInterface("IBqlTable") != null && !typeof(PXCacheExtension).IsAssignableFrom(t);

		public static Type GetTableType(Type dac)
		{
			Type t = dac;
			while (t.BaseType != null && IsDac(t.BaseType) && t.BaseType.Name != "PXBqlTable" && !t.BaseType.IsAbstract)
				t = t.BaseType;
			return t;
		}

		public static Type ExtendedDac(Type ext)
		{
			for (Type t = ext; t != null; t = t.BaseType)
			{
				if (t.IsGenericType && t.Namespace == "PX.Data" && t.Name.StartsWith("PXCacheExtension`"))
				{
					Type[] a = t.GetGenericArguments();
					return a[a.Length - 1];
				}
			}
			return null;
		}

		public static Type DacOfField(Type field)
		{
			Type d = field.DeclaringType;
			if (d == null)
				return null;
			if (typeof(PXCacheExtension).IsAssignableFrom(d))
				return ExtendedDac(d);
			return d;
		}

		public static bool IsExtensionActive(Type ext)
		{
			MethodInfo m = ext.GetMethod("IsActive", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static, null, Type.EmptyTypes, null);
			if (m == null || m.ReturnType != typeof(bool))
				return true;
			try
			{
				return (bool)m.Invoke(null, null);
			}
			catch
			{
				return false;
			}
		}

		private static IEnumerable<Type> ActiveExtensionsOf(Type dac)
		{
			List<Type> all = AllCacheExtensions();
			List<Type> result = new List<Type>();
			foreach (Type ext in all)
			{
				Type target = ExtendedDac(ext);
				if (target != null && target.IsAssignableFrom(dac) && IsExtensionActive(ext))
					result.Add(ext);
			}
			return result;
		}

		internal static List<Type> AllCacheExtensions()
		{
			if (_allExtensions == null)
			{
				List<Type> list = new List<Type>();
				foreach (Type t in PXTypeScanner.AllTypes())
					if (!t.IsAbstract && typeof(PXCacheExtension).IsAssignableFrom(t))
						list.Add(t);
				_allExtensions = list;
			}
			return _allExtensions;
		}

		internal static void ForgetExtensions()
		{
			lock (_lock)
			{
				_allExtensions = null;
				_infos.Clear();
			}
		}
	}

	internal static class PXTypeScanner
	{
		private static bool _binLoaded;
		private static bool _subscribed;

		private static void LoadBin()
		{
			if (!_subscribed)
			{
				_subscribed = true;
				AppDomain.CurrentDomain.AssemblyLoad += (s, e) =>
				{
					PXDacInfo.ForgetExtensions();
					PXGraphBuilder.ForgetTypes();
				};
			}
			if (_binLoaded)
				return;
			_binLoaded = true;
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			if (string.IsNullOrEmpty(dir) || !System.IO.Directory.Exists(dir))
				return;
			HashSet<string> loaded = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).Select(a => a.GetName().Name), StringComparer.OrdinalIgnoreCase);
			foreach (string file in System.IO.Directory.GetFiles(dir, "*.dll"))
			{
				string name = System.IO.Path.GetFileNameWithoutExtension(file);
				if (loaded.Contains(name) || name.StartsWith("System") || name.StartsWith("Microsoft") || name.StartsWith("xunit") || name.StartsWith("Autofac") || name.StartsWith("CommonServiceLocator") || name.StartsWith("testhost") || name.StartsWith("nunit") || name.StartsWith("mscorlib"))
					continue;
				try
				{
					Assembly.Load(AssemblyName.GetAssemblyName(file));
				}
				catch (Exception)
				{
				}
			}
		}

		public static IEnumerable<Type> AllTypes()
		{
			LoadBin();
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (a.IsDynamic)
					continue;
				string n = a.GetName().Name;
				if (n.StartsWith("System") || n.StartsWith("Microsoft") || n == "mscorlib" || n.StartsWith("Autofac") || n.StartsWith("xunit") || n.StartsWith("NUnit") || n.StartsWith("nunit"))
					continue;
				Type[] types;
				try
				{
					types = a.GetTypes();
				}
				catch (ReflectionTypeLoadException ex)
				{
					types = ex.Types.Where(t => t != null).ToArray();
				}
				foreach (Type t in types)
					yield return t;
			}
		}
	}

	internal static class PXRowExtensions
	{
		private static readonly ConditionalWeakTable<object, Dictionary<Type, PXCacheExtension>> _table = new ConditionalWeakTable<object, Dictionary<Type, PXCacheExtension>>();

		public static PXCacheExtension Get(object row, Type extType)
		{
			Dictionary<Type, PXCacheExtension> d = _table.GetOrCreateValue(row);
			lock (d)
			{
				if (!d.TryGetValue(extType, out PXCacheExtension ext))
				{
					ext = (PXCacheExtension)Activator.CreateInstance(extType, true);
					ext._base = row;
					d[extType] = ext;
				}
				return ext;
			}
		}

		public static object GetValue(object row, string field)
		{
			PXDacInfo info = PXDacInfo.Get(row.GetType());
			if (!info.Properties.TryGetValue(field, out PropertyInfo p))
				return null;
			Type owner = info.FieldOwner[field];
			object target = typeof(PXCacheExtension).IsAssignableFrom(owner) ? Get(row, owner) : row;
			return p.GetValue(target);
		}

		public static void SetValue(object row, string field, object value)
		{
			PXDacInfo info = PXDacInfo.Get(row.GetType());
			if (!info.Properties.TryGetValue(field, out PropertyInfo p))
				return;
			Type owner = info.FieldOwner[field];
			object target = typeof(PXCacheExtension).IsAssignableFrom(owner) ? Get(row, owner) : row;
			p.SetValue(target, PXConvert.ChangeType(value, p.PropertyType));
		}

		public static Dictionary<string, object> Snapshot(object row)
		{
			return Snapshot(row, false);
		}

		public static Dictionary<string, object> Snapshot(object row, bool boundOnly)
		{
			Dictionary<string, object> d = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
			PXDacInfo info = PXDacInfo.Get(row.GetType());
			foreach (string f in info.FieldNames)
				if (!boundOnly || !info.Unbound.Contains(f))
					d[f] = GetValue(row, f);
			return d;
		}

		public static void Fill(object row, IDictionary<string, object> values)
		{
			PXDacInfo info = PXDacInfo.Get(row.GetType());
			foreach (string f in info.FieldNames)
				if (values.TryGetValue(f, out object v))
					SetValue(row, f, v);
		}

		public static object Copy(object row, Type asType = null)
		{
			object copy = Activator.CreateInstance(asType ?? row.GetType());
			Fill(copy, Snapshot(row));
			return copy;
		}
	}

	internal static class PXConvert
	{
		public static object ChangeType(object value, Type type)
		{
			if (value == null)
				return null;
			Type target = Nullable.GetUnderlyingType(type) ?? type;
			if (target.IsInstanceOfType(value))
				return value;
			if (target.IsEnum)
				return Enum.ToObject(target, value);
			if (target == typeof(Guid) && value is string s)
				return Guid.Parse(s);
			try
			{
				return Convert.ChangeType(value, target, System.Globalization.CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				return value;
			}
		}
	}
}
