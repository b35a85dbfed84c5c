// Stand-in for Acumatica: the field type attributes (PXDBString, PXString, PXDBInt, PXDBDecimal, PXDBGuid, PXDBIdentity, PXNote, audit fields, PXDBScalar ...).
using System;

namespace PX.Data
{
	/// <summary>Base of the attributes of fields stored in the database table of the DAC.</summary>
	public class PXDBFieldAttribute : PXEventSubscriberAttribute
	{
		protected bool _IsKey;

		/// <summary>The field is (part of) the key of the table.</summary>
		public virtual bool IsKey
		{
			get { return _IsKey; }
			set { _IsKey = value; }
		}

		/// <summary>The .NET type of the field's values.</summary>
		public virtual Type DataType
		{
			get { throw new NotSupportedException(); }
		}
	}

	/// <summary>Base of the attributes of unbound fields (not stored in the table).</summary>
	public class PXFieldAttribute : PXEventSubscriberAttribute
	{
		/// <summary>The .NET type of the field's values.</summary>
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

		/// <summary>Maximum length; -1 when not limited.</summary>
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

		/// <summary>Maximum length; -1 when not limited.</summary>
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

		/// <summary>Number of decimal places; null when not given.</summary>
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

		/// <summary>Number of decimal places; null when not given.</summary>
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

	/// <summary>A Guid field; with defaulting, a new Guid is its default value.</summary>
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

	/// <summary>An identity field: the database assigns its value when the row is inserted.</summary>
	public class PXDBIdentityAttribute : PXDBFieldAttribute
	{
		public override Type DataType
		{
			get { return typeof(int); }
		}
	}

	/// <summary>The row version of a table (byte[]), changed by the database on every write.</summary>
	public class PXDBTimestampAttribute : PXDBFieldAttribute
	{
		public override Type DataType
		{
			get { return typeof(byte[]); }
		}
	}

	/// <summary>The note id of a row: a new Guid is given to a row inserted without one.</summary>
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

	/// <summary>
	/// Base of the audit fields: on RowPersisting the field takes the session's value (user, screen, time) when the row is
	/// inserted (Created… fields) or inserted and updated (LastModified… fields).
	/// </summary>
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

		/// <summary>The screen id of the session without dots (AR.30.10.00 → AR301000).</summary>
		protected static string ScreenID(PXGraph graph)
		{
			return graph.Accessinfo?.ScreenID?.Replace(".", "");
		}
	}

	/// <summary>The user who created the row.</summary>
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

	/// <summary>The screen the row was created on.</summary>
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

	/// <summary>When the row was created.</summary>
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

	/// <summary>The user who last changed the row.</summary>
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

	/// <summary>The screen the row was last changed on.</summary>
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

	/// <summary>When the row was last changed.</summary>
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

	/// <summary>
	/// A read-only field whose value is a subquery: the searched field of the first row the BQL search returns, its
	/// conditions reading the selected row's own fields. Computed when the row is read (RowSelecting).
	/// </summary>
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
