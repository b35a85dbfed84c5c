// Stand-in for Acumatica: the generic event types (Events.RowSelected<T>, Events.FieldUpdated<TField> ...) used in `_(...)` handlers.
using System;

namespace PX.Data
{
	public class Events
	{
		public abstract class EventBase
		{
			public PXCache Cache { get; private set; }
			internal object RawArgs { get; private set; }

			internal void Init(PXCache cache, object args)
			{
				Cache = cache;
				RawArgs = args;
			}

			internal abstract PXEventKind Kind { get; }
		}

		public abstract class EventBase<TArgs> : EventBase
		{
			public TArgs Args => (TArgs)RawArgs;
		}

		public class CacheAttached<TField> : EventBase
			where TField : class
		{
			internal override PXEventKind Kind => PXEventKind.CacheAttached;
		}

		public class FieldDefaulting<TField> : EventBase<PXFieldDefaultingEventArgs>
			where TField : class
		{
			internal override PXEventKind Kind => PXEventKind.FieldDefaulting;
			public object Row => (object)Args.Row;
			public object NewValue
			{
				get => Args.NewValue;
				set => Args.NewValue = value;
			}
			public bool Cancel
			{
				get => Args.Cancel;
				set => Args.Cancel = value;
			}
		}

		public class FieldDefaulting<TRow, TField> : FieldDefaulting<TField>
			where TRow : class
			where TField : class
		{
			public new TRow Row => (TRow)Args.Row;
		}

		public class FieldUpdating<TField> : EventBase<PXFieldUpdatingEventArgs>
			where TField : class
		{
			internal override PXEventKind Kind => PXEventKind.FieldUpdating;
			public object OldValue => Args.Row == null ? null : Cache.GetValue(Args.Row, typeof(TField).Name);
			public object Row => (object)Args.Row;
			public object NewValue
			{
				get => Args.NewValue;
				set => Args.NewValue = value;
			}
			public bool Cancel
			{
				get => Args.Cancel;
				set => Args.Cancel = value;
			}
		}

		public class FieldUpdating<TRow, TField> : FieldUpdating<TField>
			where TRow : class
			where TField : class
		{
			public new TRow Row => (TRow)Args.Row;
		}

		public class FieldVerifying<TField> : EventBase<PXFieldVerifyingEventArgs>
			where TField : class
		{
			internal override PXEventKind Kind => PXEventKind.FieldVerifying;
			public object OldValue => Args.Row == null ? null : Cache.GetValue(Args.Row, typeof(TField).Name);
			public object Row => (object)Args.Row;
			public object NewValue
			{
				get => Args.NewValue;
				set => Args.NewValue = value;
			}
			public bool Cancel
			{
				get => Args.Cancel;
				set => Args.Cancel = value;
			}
		}

		public class FieldVerifying<TRow, TField> : FieldVerifying<TField>
			where TRow : class
			where TField : class
		{
			public new TRow Row => (TRow)Args.Row;
		}

		public class FieldUpdated<TField> : EventBase<PXFieldUpdatedEventArgs>
			where TField : class
		{
			internal override PXEventKind Kind => PXEventKind.FieldUpdated;
			public object Row => (object)Args.Row;
			public object OldValue => Args.OldValue;
			public object NewValue => Cache.GetValue(Args.Row, typeof(TField).Name);
		}

		public class FieldUpdated<TRow, TField> : FieldUpdated<TField>
			where TRow : class
			where TField : class
		{
			public new TRow Row => (TRow)Args.Row;
		}

		public class FieldSelecting<TField> : EventBase<PXFieldSelectingEventArgs>
			where TField : class
		{
			internal override PXEventKind Kind => PXEventKind.FieldSelecting;
			public object Row => (object)Args.Row;
			public object ReturnValue
			{
				get => Args.ReturnValue;
				set => Args.ReturnValue = value;
			}
			public object ReturnState
			{
				get => Args.ReturnState;
				set => Args.ReturnState = value;
			}
			public bool IsAltered
			{
				get => Args.IsAltered;
				set => Args.IsAltered = value;
			}
		}

		public class FieldSelecting<TRow, TField> : FieldSelecting<TField>
			where TRow : class
			where TField : class
		{
			public new TRow Row => (TRow)Args.Row;
		}

		public class ExceptionHandling<TField> : EventBase<PXExceptionHandlingEventArgs>
			where TField : class
		{
			internal override PXEventKind Kind => PXEventKind.ExceptionHandling;
			public object Row => (object)Args.Row;
			public object NewValue
			{
				get => Args.NewValue;
				set => Args.NewValue = value;
			}
			public bool Cancel
			{
				get => Args.Cancel;
				set => Args.Cancel = value;
			}
		}

		public class ExceptionHandling<TRow, TField> : ExceptionHandling<TField>
			where TRow : class
			where TField : class
		{
			public new TRow Row => (TRow)Args.Row;
		}

		public class RowSelecting<TRow> : EventBase<PXRowSelectingEventArgs>
			where TRow : class
		{
			internal override PXEventKind Kind => PXEventKind.RowSelecting;
			public TRow Row => (TRow)Args.Row;
			public bool IsReadOnly => Args.IsReadOnly;
			public bool Cancel
			{
				get => Args.Cancel;
				set => Args.Cancel = value;
			}
		}

		public class RowSelected<TRow> : EventBase<PXRowSelectedEventArgs>
			where TRow : class
		{
			internal override PXEventKind Kind => PXEventKind.RowSelected;
			public TRow Row => (TRow)Args.Row;
		}

		public class RowInserting<TRow> : EventBase<PXRowInsertingEventArgs>
			where TRow : class
		{
			internal override PXEventKind Kind => PXEventKind.RowInserting;
			public TRow Row => (TRow)Args.Row;
			public bool Cancel
			{
				get => Args.Cancel;
				set => Args.Cancel = value;
			}
		}

		public class RowInserted<TRow> : EventBase<PXRowInsertedEventArgs>
			where TRow : class
		{
			internal override PXEventKind Kind => PXEventKind.RowInserted;
			public TRow Row => (TRow)Args.Row;
		}

		public class RowUpdating<TRow> : EventBase<PXRowUpdatingEventArgs>
			where TRow : class
		{
			internal override PXEventKind Kind => PXEventKind.RowUpdating;
			public TRow Row => (TRow)Args.Row;
			public bool Cancel
			{
				get => Args.Cancel;
				set => Args.Cancel = value;
			}
		}

		public class RowUpdated<TRow> : EventBase<PXRowUpdatedEventArgs>
			where TRow : class
		{
			internal override PXEventKind Kind => PXEventKind.RowUpdated;
			public TRow Row => (TRow)Args.Row;
			public TRow OldRow => (TRow)Args.OldRow;
		}

		public class RowDeleting<TRow> : EventBase<PXRowDeletingEventArgs>
			where TRow : class
		{
			internal override PXEventKind Kind => PXEventKind.RowDeleting;
			public TRow Row => (TRow)Args.Row;
			public bool Cancel
			{
				get => Args.Cancel;
				set => Args.Cancel = value;
			}
		}

		public class RowDeleted<TRow> : EventBase<PXRowDeletedEventArgs>
			where TRow : class
		{
			internal override PXEventKind Kind => PXEventKind.RowDeleted;
			public TRow Row => (TRow)Args.Row;
		}

		public class RowPersisting<TRow> : EventBase<PXRowPersistingEventArgs>
			where TRow : class
		{
			internal override PXEventKind Kind => PXEventKind.RowPersisting;
			public TRow Row => (TRow)Args.Row;
			public PXDBOperation Operation
			{
				get => Args.Operation;
				set => Args.Operation = value;
			}
			public bool Cancel
			{
				get => Args.Cancel;
				set => Args.Cancel = value;
			}
		}

		public class RowPersisted<TRow> : EventBase<PXRowPersistedEventArgs>
			where TRow : class
		{
			internal override PXEventKind Kind => PXEventKind.RowPersisted;
			public TRow Row => (TRow)Args.Row;
			public PXDBOperation Operation => Args.Operation;
			public PXTranStatus TranStatus => Args.TranStatus;
		}
	}
}
