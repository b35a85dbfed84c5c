// Stand-in for Acumatica: the field type attributes (PXDBString, PXString, PXDBInt, PXDBDecimal, PXDBGuid, PXDBIdentity, PXNote, audit fields, PXDBScalar ...).
using System;

namespace PX.Data
{
	public class PXDBFieldAttribute : PXEventSubscriberAttribute
	{
		protected bool _IsKey;

		public virtual bool IsKey
		{
			get { return _IsKey; }
			set { _IsKey = value; }
		}
	}

	public class PXFieldAttribute : PXEventSubscriberAttribute
	{
	}

	public class PXDBStringAttribute : PXDBFieldAttribute
	{
		public PXDBStringAttribute()
		{
		}

		public PXDBStringAttribute(int length)
		{
		}

		public bool IsUnicode { get; set; }
		public bool IsFixed { get; set; }
		public string InputMask { get; set; }
	}

	public class PXStringAttribute : PXFieldAttribute
	{
		public PXStringAttribute()
		{
		}

		public PXStringAttribute(int length)
		{
		}

		public bool IsUnicode { get; set; }
		public bool IsFixed { get; set; }
		public string InputMask { get; set; }
	}

	public class PXDBIntAttribute : PXDBFieldAttribute
	{
	}

	public class PXIntAttribute : PXFieldAttribute
	{
	}

	public class PXDBBoolAttribute : PXDBFieldAttribute
	{
	}

	public class PXBoolAttribute : PXFieldAttribute
	{
	}

	public class PXDBDecimalAttribute : PXDBFieldAttribute
	{
		public PXDBDecimalAttribute()
		{
		}

		public PXDBDecimalAttribute(int precision)
		{
		}
	}

	public class PXDecimalAttribute : PXFieldAttribute
	{
		public PXDecimalAttribute()
		{
		}

		public PXDecimalAttribute(int precision)
		{
		}
	}

	public class PXDBDateAttribute : PXDBFieldAttribute
	{
	}

	public class PXDateAttribute : PXFieldAttribute
	{
	}

	public class PXDBGuidAttribute : PXDBFieldAttribute, IPXFieldDefaultingSubscriber
	{
		protected bool _WithDefaulting;

		public PXDBGuidAttribute()
		{
		}

		public PXDBGuidAttribute(bool withDefaulting)
		{
			_WithDefaulting = withDefaulting;
		}

		public virtual void FieldDefaulting(PXCache sender, PXFieldDefaultingEventArgs e)
		{
			if (_WithDefaulting)
			{
				e.NewValue = Guid.NewGuid();
			}
		}
	}

	public class PXDBIdentityAttribute : PXDBFieldAttribute
	{
	}

	public class PXDBTimestampAttribute : PXDBFieldAttribute
	{
	}

	public class PXNoteAttribute : PXDBGuidAttribute, IPXRowInsertingSubscriber
	{
		public virtual void RowInserting(PXCache sender, PXRowInsertingEventArgs e)
		{
			if (e.Row != null && sender.GetValue(e.Row, _FieldName) == null)
			{
				sender.SetValue(e.Row, _FieldName, Guid.NewGuid());
			}
		}
	}

	public abstract class PXDBAuditFieldAttribute : PXDBFieldAttribute, IPXRowPersistingSubscriber
	{
		private readonly bool _onUpdate;
		private readonly Func<PXGraph, object> _sessionValue;

		protected PXDBAuditFieldAttribute(bool onUpdate, Func<PXGraph, object> sessionValue)
		{
			_onUpdate = onUpdate;
			_sessionValue = sessionValue;
		}

		public virtual void RowPersisting(PXCache sender, PXRowPersistingEventArgs e)
		{
			if (e.Operation == PXDBOperation.Insert || (_onUpdate && e.Operation == PXDBOperation.Update))
			{
				sender.SetValue(e.Row, _FieldName, _sessionValue(sender.Graph));
			}
		}

		protected static object UserID(PXGraph graph) => graph.Accessinfo?.UserID;
		protected static object ScreenID(PXGraph graph) => graph.Accessinfo?.ScreenID?.Replace(".", "");
		protected static object Now(PXGraph graph) => DateTime.Now;
	}

	public class PXDBCreatedByIDAttribute : PXDBAuditFieldAttribute
	{
		public PXDBCreatedByIDAttribute() : base(false, UserID) { }
	}

	public class PXDBCreatedByScreenIDAttribute : PXDBAuditFieldAttribute
	{
		public PXDBCreatedByScreenIDAttribute() : base(false, ScreenID) { }
	}

	public class PXDBCreatedDateTimeAttribute : PXDBAuditFieldAttribute
	{
		public PXDBCreatedDateTimeAttribute() : base(false, Now) { }
	}

	public class PXDBLastModifiedByIDAttribute : PXDBAuditFieldAttribute
	{
		public PXDBLastModifiedByIDAttribute() : base(true, UserID) { }

		public PXUIVisibility Visibility { get; set; } = PXUIVisibility.Visible;
	}

	public class PXDBLastModifiedByScreenIDAttribute : PXDBAuditFieldAttribute
	{
		public PXDBLastModifiedByScreenIDAttribute() : base(true, ScreenID) { }
	}

	public class PXDBLastModifiedDateTimeAttribute : PXDBAuditFieldAttribute
	{
		public PXDBLastModifiedDateTimeAttribute() : base(true, Now) { }
	}

	public class PXDBScalarAttribute : PXEventSubscriberAttribute, IPXRowSelectingSubscriber
	{
		protected Type _Search;

		public PXDBScalarAttribute(Type search)
		{
			_Search = search;
		}

		public virtual void RowSelecting(PXCache sender, PXRowSelectingEventArgs e)
		{
			if (e.Row != null)
			{
				sender.SetValue(e.Row, _FieldName, AttributeBql.Scalar(sender.Graph, e.Row, _Search));
			}
		}
	}
}
