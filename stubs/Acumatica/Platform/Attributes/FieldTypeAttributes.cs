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

		public virtual Type DataType
		{
			get { throw new NotSupportedException(); }
		}
	}

	public class PXFieldAttribute : PXEventSubscriberAttribute
	{
		public virtual Type DataType
		{
			get { throw new NotSupportedException(); }
		}
	}

	public class PXDBStringAttribute : PXDBFieldAttribute
	{
		protected int _Length = -1;

		public PXDBStringAttribute()
		{
		}

		public PXDBStringAttribute(int length)
		{
			_Length = length;
		}

		public int Length
		{
			get { return _Length; }
		}

		public bool IsUnicode { get; set; }
		public bool IsFixed { get; set; }
		public string InputMask { get; set; }

		public override Type DataType
		{
			get { return typeof(string); }
		}
	}

	public class PXStringAttribute : PXFieldAttribute
	{
		protected int _Length = -1;

		public PXStringAttribute()
		{
		}

		public PXStringAttribute(int length)
		{
			_Length = length;
		}

		public int Length
		{
			get { return _Length; }
		}

		public bool IsUnicode { get; set; }
		public bool IsFixed { get; set; }
		public string InputMask { get; set; }

		public override Type DataType
		{
			get { return typeof(string); }
		}
	}

	public class PXDBIntAttribute : PXDBFieldAttribute
	{
		public override Type DataType
		{
			get { return typeof(int); }
		}
	}

	public class PXIntAttribute : PXFieldAttribute
	{
		public override Type DataType
		{
			get { return typeof(int); }
		}
	}

	public class PXDBBoolAttribute : PXDBFieldAttribute
	{
		public override Type DataType
		{
			get { return typeof(bool); }
		}
	}

	public class PXBoolAttribute : PXFieldAttribute
	{
		public override Type DataType
		{
			get { return typeof(bool); }
		}
	}

	public class PXDBDecimalAttribute : PXDBFieldAttribute
	{
		protected int? _Precision;

		public PXDBDecimalAttribute()
		{
		}

		public PXDBDecimalAttribute(int precision)
		{
			_Precision = precision;
		}

		public int? Precision
		{
			get { return _Precision; }
		}

		public override Type DataType
		{
			get { return typeof(decimal); }
		}
	}

	public class PXDecimalAttribute : PXFieldAttribute
	{
		protected int? _Precision;

		public PXDecimalAttribute()
		{
		}

		public PXDecimalAttribute(int precision)
		{
			_Precision = precision;
		}

		public int? Precision
		{
			get { return _Precision; }
		}

		public override Type DataType
		{
			get { return typeof(decimal); }
		}
	}

	public class PXDBDateAttribute : PXDBFieldAttribute
	{
		public override Type DataType
		{
			get { return typeof(DateTime); }
		}
	}

	public class PXDateAttribute : PXFieldAttribute
	{
		public override Type DataType
		{
			get { return typeof(DateTime); }
		}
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

		public override Type DataType
		{
			get { return typeof(Guid); }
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
		public override Type DataType
		{
			get { return typeof(int); }
		}
	}

	public class PXDBTimestampAttribute : PXDBFieldAttribute
	{
		public override Type DataType
		{
			get { return typeof(byte[]); }
		}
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
		protected abstract bool OnUpdate { get; }

		protected abstract object SessionValue(PXGraph graph);

		public virtual void RowPersisting(PXCache sender, PXRowPersistingEventArgs e)
		{
			if (e.Operation == PXDBOperation.Insert || (OnUpdate && e.Operation == PXDBOperation.Update))
			{
				sender.SetValue(e.Row, _FieldName, SessionValue(sender.Graph));
			}
		}

		protected static string ScreenID(PXGraph graph)
		{
			return graph.Accessinfo?.ScreenID?.Replace(".", "");
		}
	}

	public class PXDBCreatedByIDAttribute : PXDBAuditFieldAttribute
	{
		public override Type DataType
		{
			get { return typeof(Guid); }
		}

		protected override bool OnUpdate
		{
			get { return false; }
		}

		protected override object SessionValue(PXGraph graph)
		{
			return graph.Accessinfo?.UserID;
		}
	}

	public class PXDBCreatedByScreenIDAttribute : PXDBAuditFieldAttribute
	{
		public override Type DataType
		{
			get { return typeof(string); }
		}

		protected override bool OnUpdate
		{
			get { return false; }
		}

		protected override object SessionValue(PXGraph graph)
		{
			return ScreenID(graph);
		}
	}

	public class PXDBCreatedDateTimeAttribute : PXDBAuditFieldAttribute
	{
		public override Type DataType
		{
			get { return typeof(DateTime); }
		}

		protected override bool OnUpdate
		{
			get { return false; }
		}

		protected override object SessionValue(PXGraph graph)
		{
			return DateTime.Now;
		}
	}

	public class PXDBLastModifiedByIDAttribute : PXDBAuditFieldAttribute
	{
		public PXUIVisibility Visibility { get; set; } = PXUIVisibility.Visible;

		public override Type DataType
		{
			get { return typeof(Guid); }
		}

		protected override bool OnUpdate
		{
			get { return true; }
		}

		protected override object SessionValue(PXGraph graph)
		{
			return graph.Accessinfo?.UserID;
		}
	}

	public class PXDBLastModifiedByScreenIDAttribute : PXDBAuditFieldAttribute
	{
		public override Type DataType
		{
			get { return typeof(string); }
		}

		protected override bool OnUpdate
		{
			get { return true; }
		}

		protected override object SessionValue(PXGraph graph)
		{
			return ScreenID(graph);
		}
	}

	public class PXDBLastModifiedDateTimeAttribute : PXDBAuditFieldAttribute
	{
		public override Type DataType
		{
			get { return typeof(DateTime); }
		}

		protected override bool OnUpdate
		{
			get { return true; }
		}

		protected override object SessionValue(PXGraph graph)
		{
			return DateTime.Now;
		}
	}

	public class PXDBScalarAttribute : PXEventSubscriberAttribute, IPXRowSelectingSubscriber
	{
		protected Type _Search;

		public PXDBScalarAttribute(Type search)
		{
			_Search = search;
		}

		public Type Search
		{
			get { return _Search; }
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
