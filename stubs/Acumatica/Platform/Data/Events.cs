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

		public class CacheAttached<TField> : EventBase
			where TField : class
		{
			internal override PXEventKind Kind => PXEventKind.CacheAttached;
		}

		public class FieldDefaulting<TField> : EventBase
			where TField : class
		{
			internal override PXEventKind Kind => PXEventKind.FieldDefaulting;
			public PXFieldDefaultingEventArgs Args => (PXFieldDefaultingEventArgs)RawArgs;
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

		public class FieldDefaulting<TRow, TField> : EventBase
			where TRow : class
			where TField : class
		{
			internal override PXEventKind Kind => PXEventKind.FieldDefaulting;
			public PXFieldDefaultingEventArgs Args => (PXFieldDefaultingEventArgs)RawArgs;
			public TRow Row => (TRow)Args.Row;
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

		public class FieldUpdating<TField> : EventBase
			where TField : class
		{
			internal override PXEventKind Kind => PXEventKind.FieldUpdating;
			public PXFieldUpdatingEventArgs Args => (PXFieldUpdatingEventArgs)RawArgs;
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
			public bool ExternalCall => Args.ExternalCall;
		}

		public class FieldUpdating<TRow, TField> : EventBase
			where TRow : class
			where TField : class
		{
			internal override PXEventKind Kind => PXEventKind.FieldUpdating;
			public PXFieldUpdatingEventArgs Args => (PXFieldUpdatingEventArgs)RawArgs;
			public object OldValue => Args.Row == null ? null : Cache.GetValue(Args.Row, typeof(TField).Name);
			public TRow Row => (TRow)Args.Row;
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
			public bool ExternalCall => Args.ExternalCall;
		}

		public class FieldVerifying<TField> : EventBase
			where TField : class
		{
			internal override PXEventKind Kind => PXEventKind.FieldVerifying;
			public PXFieldVerifyingEventArgs Args => (PXFieldVerifyingEventArgs)RawArgs;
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
			public bool ExternalCall => Args.ExternalCall;
		}

		public class FieldVerifying<TRow, TField> : EventBase
			where TRow : class
			where TField : class
		{
			internal override PXEventKind Kind => PXEventKind.FieldVerifying;
			public PXFieldVerifyingEventArgs Args => (PXFieldVerifyingEventArgs)RawArgs;
			public object OldValue => Args.Row == null ? null : Cache.GetValue(Args.Row, typeof(TField).Name);
			public TRow Row => (TRow)Args.Row;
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
			public bool ExternalCall => Args.ExternalCall;
		}

		public class FieldUpdated<TField> : EventBase
			where TField : class
		{
			internal override PXEventKind Kind => PXEventKind.FieldUpdated;
			public PXFieldUpdatedEventArgs Args => (PXFieldUpdatedEventArgs)RawArgs;
			public object Row => (object)Args.Row;
			public object OldValue => Args.OldValue;
			public object NewValue => Cache.GetValue(Args.Row, typeof(TField).Name);
			public bool ExternalCall => Args.ExternalCall;
		}

		public class FieldUpdated<TRow, TField> : EventBase
			where TRow : class
			where TField : class
		{
			internal override PXEventKind Kind => PXEventKind.FieldUpdated;
			public PXFieldUpdatedEventArgs Args => (PXFieldUpdatedEventArgs)RawArgs;
			public TRow Row => (TRow)Args.Row;
			public object OldValue => Args.OldValue;
			public object NewValue => Cache.GetValue(Args.Row, typeof(TField).Name);
			public bool ExternalCall => Args.ExternalCall;
		}

		public class FieldSelecting<TField> : EventBase
			where TField : class
		{
			internal override PXEventKind Kind => PXEventKind.FieldSelecting;
			public PXFieldSelectingEventArgs Args => (PXFieldSelectingEventArgs)RawArgs;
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
			public bool ExternalCall => Args.ExternalCall;
		}

		public class FieldSelecting<TRow, TField> : EventBase
			where TRow : class
			where TField : class
		{
			internal override PXEventKind Kind => PXEventKind.FieldSelecting;
			public PXFieldSelectingEventArgs Args => (PXFieldSelectingEventArgs)RawArgs;
			public TRow Row => (TRow)Args.Row;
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
			public bool ExternalCall => Args.ExternalCall;
		}

		public class ExceptionHandling<TField> : EventBase
			where TField : class
		{
			internal override PXEventKind Kind => PXEventKind.ExceptionHandling;
			public PXExceptionHandlingEventArgs Args => (PXExceptionHandlingEventArgs)RawArgs;
			public object Row => (object)Args.Row;
			public object NewValue
			{
				get => Args.NewValue;
				set => Args.NewValue = value;
			}
			public Exception Exception
			{
				get => Args.Exception;
				set => Args.Exception = value;
			}
			public bool Cancel
			{
				get => Args.Cancel;
				set => Args.Cancel = value;
			}
		}

		public class ExceptionHandling<TRow, TField> : EventBase
			where TRow : class
			where TField : class
		{
			internal override PXEventKind Kind => PXEventKind.ExceptionHandling;
			public PXExceptionHandlingEventArgs Args => (PXExceptionHandlingEventArgs)RawArgs;
			public TRow Row => (TRow)Args.Row;
			public object NewValue
			{
				get => Args.NewValue;
				set => Args.NewValue = value;
			}
			public Exception Exception
			{
				get => Args.Exception;
				set => Args.Exception = value;
			}
			public bool Cancel
			{
				get => Args.Cancel;
				set => Args.Cancel = value;
			}
		}

		public class RowSelecting<TRow> : EventBase
			where TRow : class
		{
			internal override PXEventKind Kind => PXEventKind.RowSelecting;
			public PXRowSelectingEventArgs Args => (PXRowSelectingEventArgs)RawArgs;
			public TRow Row => (TRow)Args.Row;
			public bool IsReadOnly => Args.IsReadOnly;
			public bool Cancel
			{
				get => Args.Cancel;
				set => Args.Cancel = value;
			}
		}

		public class RowSelected<TRow> : EventBase
			where TRow : class
		{
			internal override PXEventKind Kind => PXEventKind.RowSelected;
			public PXRowSelectedEventArgs Args => (PXRowSelectedEventArgs)RawArgs;
			public TRow Row => (TRow)Args.Row;
		}

		public class RowInserting<TRow> : EventBase
			where TRow : class
		{
			internal override PXEventKind Kind => PXEventKind.RowInserting;
			public PXRowInsertingEventArgs Args => (PXRowInsertingEventArgs)RawArgs;
			public TRow Row => (TRow)Args.Row;
			public bool ExternalCall => Args.ExternalCall;
			public bool Cancel
			{
				get => Args.Cancel;
				set => Args.Cancel = value;
			}
		}

		public class RowInserted<TRow> : EventBase
			where TRow : class
		{
			internal override PXEventKind Kind => PXEventKind.RowInserted;
			public PXRowInsertedEventArgs Args => (PXRowInsertedEventArgs)RawArgs;
			public TRow Row => (TRow)Args.Row;
			public bool ExternalCall => Args.ExternalCall;
		}

		public class RowUpdating<TRow> : EventBase
			where TRow : class
		{
			internal override PXEventKind Kind => PXEventKind.RowUpdating;
			public PXRowUpdatingEventArgs Args => (PXRowUpdatingEventArgs)RawArgs;
			public TRow Row => (TRow)Args.Row;
			public TRow NewRow => (TRow)Args.NewRow;
			public bool ExternalCall => Args.ExternalCall;
			public bool Cancel
			{
				get => Args.Cancel;
				set => Args.Cancel = value;
			}
		}

		public class RowUpdated<TRow> : EventBase
			where TRow : class
		{
			internal override PXEventKind Kind => PXEventKind.RowUpdated;
			public PXRowUpdatedEventArgs Args => (PXRowUpdatedEventArgs)RawArgs;
			public TRow Row => (TRow)Args.Row;
			public TRow OldRow => (TRow)Args.OldRow;
			public bool ExternalCall => Args.ExternalCall;
		}

		public class RowDeleting<TRow> : EventBase
			where TRow : class
		{
			internal override PXEventKind Kind => PXEventKind.RowDeleting;
			public PXRowDeletingEventArgs Args => (PXRowDeletingEventArgs)RawArgs;
			public TRow Row => (TRow)Args.Row;
			public bool ExternalCall => Args.ExternalCall;
			public bool Cancel
			{
				get => Args.Cancel;
				set => Args.Cancel = value;
			}
		}

		public class RowDeleted<TRow> : EventBase
			where TRow : class
		{
			internal override PXEventKind Kind => PXEventKind.RowDeleted;
			public PXRowDeletedEventArgs Args => (PXRowDeletedEventArgs)RawArgs;
			public TRow Row => (TRow)Args.Row;
			public bool ExternalCall => Args.ExternalCall;
		}

		public class RowPersisting<TRow> : EventBase
			where TRow : class
		{
			internal override PXEventKind Kind => PXEventKind.RowPersisting;
			public PXRowPersistingEventArgs Args => (PXRowPersistingEventArgs)RawArgs;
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

		public class RowPersisted<TRow> : EventBase
			where TRow : class
		{
			internal override PXEventKind Kind => PXEventKind.RowPersisted;
			public PXRowPersistedEventArgs Args => (PXRowPersistedEventArgs)RawArgs;
			public TRow Row => (TRow)Args.Row;
			public PXDBOperation Operation => Args.Operation;
			public PXTranStatus TranStatus => Args.TranStatus;
			public Exception Exception => Args.Exception;
		}

	}
}
