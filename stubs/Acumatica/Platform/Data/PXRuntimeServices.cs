// Stand-in for Acumatica: long operations, trace, messages, feature access, the shared user session and PXCacheEx.
using System;
using System.Collections.Generic;
using System.Linq;

namespace PX.Data
{
	public delegate void PXToggleAsyncDelegate();

	public class RowTaskInfo
	{
		public Guid NativeKey { get; set; }
		public string Screen { get; set; }
		public string User { get; set; }
		public DateTime StartTime { get; set; }
	}

	public static class PXLongOperation
	{
		[ThreadStatic]
		private static int _depth;
		private static readonly List<RowTaskInfo> _tasks = new List<RowTaskInfo>();
		private static readonly Dictionary<string, object> _customInfo = new Dictionary<string, object>();

		public static void StartOperation(object key, PXToggleAsyncDelegate method)
		{
			PXGraph graph = key as PXGraph ?? (key as PXGraphExtension)?._graph;
			Run(graph, () => method());
		}

		internal static void Run(PXGraph graph, Action method)
		{
			RowTaskInfo task = new RowTaskInfo
			{
				NativeKey = Guid.NewGuid(),
				Screen = PXAccessInfoHolder.Current?.ScreenID ?? string.Empty,
				User = PXAccessInfoHolder.Current?.UserName,
				StartTime = DateTime.Now
			};
			lock (_tasks)
				_tasks.Add(task);
			_depth++;
			try
			{
				method();
			}
			finally
			{
				_depth--;
				lock (_tasks)
					_tasks.Remove(task);
			}
		}

		public static bool IsLongOperationContext() => _depth > 0;

		public static void SetCustomInfo(object info, string key)
		{
			lock (_customInfo)
				_customInfo[key ?? string.Empty] = info;
		}

		public static void SetCustomInfo(object info)
		{
			SetCustomInfo(info, null);
		}

		public static object GetCustomInfo(string key)
		{
			lock (_customInfo)
				return _customInfo.TryGetValue(key ?? string.Empty, out object v) ? v : null;
		}

		public static RowTaskInfo[] GetTaskList()
		{
			lock (_tasks)
				return _tasks.ToArray();
		}
	}

	public static class PXTrace
	{
		private static readonly List<string> _messages = new List<string>();

		public static IReadOnlyList<string> Messages
		{
			get
			{
				lock (_messages)
					return _messages.ToList();
			}
		}

		private static void Write(string level, string message)
		{
			lock (_messages)
				_messages.Add(level + ": " + message);
		}

		public static void WriteError(string message) => Write("Error", message);
		public static void WriteError(string format, params object[] args) => Write("Error", PXException.Format(format, args));
		public static void WriteError(Exception exception) => Write("Error", exception?.Message);

		public static void Clear()
		{
			lock (_messages)
				_messages.Clear();
		}
	}

	public static class PXMessages
	{
		public static string Localize(string message) => message;
		public static string LocalizeFormatNoPrefix(string format, params object[] args) => PXException.Format(format, args);
	}

	public static partial class PXAccess
	{
		private static readonly HashSet<string> _features = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		public static bool FeatureInstalled<Feature>() => FeatureInstalled(typeof(Feature).FullName) || FeatureInstalled(typeof(Feature).Name);

		public static bool FeatureInstalled(string featureName)
		{
			lock (_features)
				return featureName != null && _features.Contains(featureName);
		}

		public static void SetFeature<Feature>(bool enabled) => SetFeature(typeof(Feature).FullName, enabled);

		public static void SetFeature(string featureName, bool enabled)
		{
			lock (_features)
			{
				if (enabled)
					_features.Add(featureName);
				else
					_features.Remove(featureName);
			}
			PXDacInfo.ForgetExtensions();
		}
	}

	public class PXSharedUserSession
	{
		private static readonly Dictionary<string, PXSharedUserSession> _sessions = new Dictionary<string, PXSharedUserSession>(StringComparer.OrdinalIgnoreCase);

		public SessionItems Items { get; } = new SessionItems();

		// a key never stored reads as null
		public class SessionItems : Dictionary<string, object>
		{
			public new object this[string key]
			{
				get => TryGetValue(key, out object v) ? v : null;
				set => base[key] = value;
			}
		}

		public object this[string key]
		{
			get => Items.TryGetValue(key, out object v) ? v : null;
			set => Items[key] = value;
		}

		public void Add(string key, object value) => Items[key] = value;

		public void Remove(string key) => Items.Remove(key);

		public static PXSharedUserSession CurrentUser
		{
			get
			{
				string user = PXAccessInfoHolder.Current?.UserName ?? string.Empty;
				lock (_sessions)
				{
					if (!_sessions.TryGetValue(user, out PXSharedUserSession s))
					{
						s = new PXSharedUserSession();
						_sessions[user] = s;
					}
					return s;
				}
			}
		}
	}

	public static class PXCacheEx
	{
		public static TExtension GetExtension<TExtension>(object item) where TExtension : PXCacheExtension
		{
			if (item == null)
				return null;
			return (TExtension)PXRowExtensions.Get(item, typeof(TExtension));
		}

		public static TExtension GetExtension<TExtension>(this IBqlTable item) where TExtension : PXCacheExtension
		{
			return GetExtension<TExtension>((object)item);
		}
	}
}
