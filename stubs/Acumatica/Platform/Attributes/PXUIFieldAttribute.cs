// Stand-in for Acumatica: PXUIFieldAttribute (field and action UI state: display name, enabled, visible, required, errors).
using System;
using System.Collections.Generic;
using System.Linq;

namespace PX.Data
{
	public class PXUIFieldAttribute : PXEventSubscriberAttribute, IPXInterfaceField, IPXExceptionHandlingSubscriber, IPXFieldSelectingSubscriber
	{
		protected string _DisplayName;
		protected bool _Enabled = true;
		protected bool _Visible = true;
		protected PXUIVisibility _Visibility = PXUIVisibility.Visible;
		protected bool _Required;
		protected PXCacheRights _MapEnableRights = PXCacheRights.Update;
		protected PXCacheRights _MapViewRights = PXCacheRights.Select;

		public string DisplayName
		{
			get { return _DisplayName ?? _FieldName; }
			set { _DisplayName = value; }
		}

		public bool Enabled
		{
			get { return _Enabled; }
			set { _Enabled = value; }
		}

		public bool Visible
		{
			get { return _Visible; }
			set { _Visible = value; }
		}

		public PXUIVisibility Visibility
		{
			get { return _Visibility; }
			set { _Visibility = value; }
		}

		public bool Required
		{
			get { return _Required; }
			set { _Required = value; }
		}

		public PXCacheRights MapEnableRights
		{
			get { return _MapEnableRights; }
			set { _MapEnableRights = value; }
		}

		public PXCacheRights MapViewRights
		{
			get { return _MapViewRights; }
			set { _MapViewRights = value; }
		}

		public virtual void ExceptionHandling(PXCache sender, PXExceptionHandlingEventArgs e)
		{
			if (e.Exception is PXSetPropertyException)
			{
				e.Cancel = true;
			}
		}

		public virtual void FieldSelecting(PXCache sender, PXFieldSelectingEventArgs e)
		{
			if (!(e.ReturnValue is PXFieldState) && !e.IsAltered)
			{
				return;
			}
			PXSetPropertyException error = e.Row == null ? null : sender.GetException(e.Row, _FieldName);
			PXFieldState state = e.ReturnState as PXFieldState ?? new PXFieldState(e.ReturnState);
			state.Name = _FieldName ?? state.Name;
			state.DisplayName = DisplayName ?? state.DisplayName;
			state.Required |= _Required;
			if (error != null)
			{
				state.Error = error.Message;
				state.ErrorLevel = error.ErrorLevel;
			}
			state.Enabled = _Enabled;
			state.Visible = _Visible;
			if (_Visibility != PXUIVisibility.Undefined)
				state.Visibility = _Visibility;
			e.ReturnState = state;
		}

		#region Static helpers

		protected static string NameOf<Field>()
			where Field : IBqlField
		{
			return typeof(Field).Name;
		}

		protected static IEnumerable<PXUIFieldAttribute> Attributes(PXCache cache, object data, string name)
		{
			if (name != null)
			{
				return cache.GetAttributes(data, name).OfType<PXUIFieldAttribute>().ToList();
			}
			List<PXUIFieldAttribute> attributes = new List<PXUIFieldAttribute>();
			foreach (string field in cache.Fields)
			{
				attributes.AddRange(cache.GetAttributes(data, field).OfType<PXUIFieldAttribute>());
			}
			return attributes;
		}

		private static void Set(PXCache cache, object data, string name, Action<PXUIFieldAttribute> set)
		{
			foreach (PXUIFieldAttribute attribute in Attributes(cache, data, name))
			{
				set(attribute);
			}
		}

		public static void SetEnabled<Field>(PXCache cache, object data, bool isEnabled) where Field : IBqlField => SetEnabled(cache, data, NameOf<Field>(), isEnabled);
		public static void SetEnabled(PXCache cache, object data, string name, bool isEnabled) => Set(cache, data, name, a => a.Enabled = isEnabled);
		public static void SetEnabled(PXCache cache, object data, bool isEnabled) => SetEnabled(cache, data, null, isEnabled);
		public static void SetEnabled(PXCache cache, string name, bool isEnabled) => SetEnabled(cache, null, name, isEnabled);

		public static void SetVisible<Field>(PXCache cache, object data, bool isVisible) where Field : IBqlField => SetVisible(cache, data, NameOf<Field>(), isVisible);
		public static void SetVisible(PXCache cache, object data, string name, bool isVisible) => Set(cache, data, name, a => a.Visible = isVisible);

		public static void SetRequired<Field>(PXCache cache, bool required) where Field : IBqlField => SetRequired(cache, NameOf<Field>(), required);
		public static void SetRequired(PXCache cache, string name, bool required) => Set(cache, null, name, a => a.Required = required);

		public static void SetDisplayName<Field>(PXCache cache, string displayName) where Field : IBqlField => SetDisplayName(cache, NameOf<Field>(), displayName);
		public static void SetDisplayName(PXCache cache, string name, string displayName) => Set(cache, null, name, a => a.DisplayName = displayName);

		public static void SetError<Field>(PXCache cache, object data, string error) where Field : IBqlField => SetError(cache, data, NameOf<Field>(), error, null);
		public static void SetError<Field>(PXCache cache, object data, string error, string errorValue) where Field : IBqlField => SetError(cache, data, NameOf<Field>(), error, errorValue);
		public static void SetError(PXCache cache, object data, string name, string error, string errorValue) => Raise(cache, data, name, errorValue, error, PXErrorLevel.Error);

		public static void SetWarning<Field>(PXCache cache, object data, string warning) where Field : IBqlField => SetWarning(cache, data, NameOf<Field>(), warning);
		public static void SetWarning(PXCache cache, object data, string name, string warning) => Raise(cache, data, name, null, warning, PXErrorLevel.Warning);

		private static void Raise(PXCache cache, object data, string name, object value, string message, PXErrorLevel level)
		{
			cache.RaiseExceptionHandling(name, data, value, message == null ? null : new PXSetPropertyException(message, level));
		}

		#endregion
	}
}
