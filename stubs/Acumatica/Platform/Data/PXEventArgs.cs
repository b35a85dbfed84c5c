// Stand-in for Acumatica: event argument classes and handler delegates of PXCache/PXGraph events.
using System;

namespace PX.Data
{
	public enum PXEventKind
	{
		FieldDefaulting,
		FieldUpdating,
		FieldVerifying,
		FieldUpdated,
		FieldSelecting,
		ExceptionHandling,
		RowSelecting,
		RowSelected,
		RowInserting,
		RowInserted,
		RowUpdating,
		RowUpdated,
		RowDeleting,
		RowDeleted,
		RowPersisting,
		RowPersisted,
		CacheAttached
	}

	public abstract class PXEventArgsBase : EventArgs
	{
	}

	public delegate void PXFieldDefaulting(PXCache sender, PXFieldDefaultingEventArgs e);

	public delegate void PXFieldUpdating(PXCache sender, PXFieldUpdatingEventArgs e);

	public delegate void PXFieldVerifying(PXCache sender, PXFieldVerifyingEventArgs e);

	public delegate void PXFieldUpdated(PXCache sender, PXFieldUpdatedEventArgs e);

	public delegate void PXFieldSelecting(PXCache sender, PXFieldSelectingEventArgs e);

	public delegate void PXExceptionHandling(PXCache sender, PXExceptionHandlingEventArgs e);

	public delegate void PXRowSelecting(PXCache sender, PXRowSelectingEventArgs e);

	public delegate void PXRowSelected(PXCache sender, PXRowSelectedEventArgs e);

	public delegate void PXRowInserting(PXCache sender, PXRowInsertingEventArgs e);

	public delegate void PXRowInserted(PXCache sender, PXRowInsertedEventArgs e);

	public delegate void PXRowUpdating(PXCache sender, PXRowUpdatingEventArgs e);

	public delegate void PXRowUpdated(PXCache sender, PXRowUpdatedEventArgs e);

	public delegate void PXRowDeleting(PXCache sender, PXRowDeletingEventArgs e);

	public delegate void PXRowDeleted(PXCache sender, PXRowDeletedEventArgs e);

	public delegate void PXRowPersisting(PXCache sender, PXRowPersistingEventArgs e);

	public delegate void PXRowPersisted(PXCache sender, PXRowPersistedEventArgs e);

	public sealed class PXFieldDefaultingEventArgs : PXEventArgsBase
	{
		public PXFieldDefaultingEventArgs(object row, object newValue)
		{
			Row = row;
			NewValue = newValue;
		}

		public object Row { get; internal set; }
		public object NewValue { get; set; }
		public bool Cancel { get; set; }
	}

	public sealed class PXFieldUpdatingEventArgs : PXEventArgsBase
	{
		public PXFieldUpdatingEventArgs(object row, object newValue)
		{
			Row = row;
			NewValue = newValue;
		}

		public object Row { get; internal set; }
		public object NewValue { get; set; }
		public bool Cancel { get; set; }
	}

	public sealed class PXFieldVerifyingEventArgs : PXEventArgsBase
	{
		public PXFieldVerifyingEventArgs(object row, object newValue)
		{
			Row = row;
			NewValue = newValue;
		}

		public object Row { get; internal set; }
		public object NewValue { get; set; }
		public bool Cancel { get; set; }
	}

	public sealed class PXFieldUpdatedEventArgs : PXEventArgsBase
	{
		public PXFieldUpdatedEventArgs(object row, object oldValue)
		{
			Row = row;
			OldValue = oldValue;
		}

		public object Row { get; internal set; }
		public object OldValue { get; internal set; }
	}

	public sealed class PXFieldSelectingEventArgs : PXEventArgsBase
	{
		public PXFieldSelectingEventArgs(object row, object returnValue)
		{
			Row = row;
			ReturnValue = returnValue;
		}

		public object Row { get; internal set; }
		public object ReturnValue { get; set; }
		public object ReturnState
		{
			get => ReturnValue;
			set => ReturnValue = value;
		}
		public bool IsAltered { get; set; }
		public bool Cancel { get; set; }
	}

	public sealed class PXExceptionHandlingEventArgs : PXEventArgsBase
	{
		public PXExceptionHandlingEventArgs(object row, object newValue, Exception exception)
		{
			Row = row;
			NewValue = newValue;
			Exception = exception;
		}

		public object Row { get; internal set; }
		public object NewValue { get; set; }
		public Exception Exception { get; set; }
		public bool Cancel { get; set; }
	}

	public sealed class PXRowSelectingEventArgs : PXEventArgsBase
	{
		public PXRowSelectingEventArgs(object row, bool isReadOnly)
		{
			Row = row;
			IsReadOnly = isReadOnly;
		}

		public object Row { get; internal set; }
		public bool IsReadOnly { get; set; }
		public bool Cancel { get; set; }
	}

	public sealed class PXRowSelectedEventArgs : PXEventArgsBase
	{
		public PXRowSelectedEventArgs(object row)
		{
			Row = row;
		}

		public object Row { get; internal set; }
	}

	public sealed class PXRowInsertingEventArgs : PXEventArgsBase
	{
		public PXRowInsertingEventArgs(object row)
		{
			Row = row;
		}

		public object Row { get; internal set; }
		public bool Cancel { get; set; }
	}

	public sealed class PXRowInsertedEventArgs : PXEventArgsBase
	{
		public PXRowInsertedEventArgs(object row)
		{
			Row = row;
		}

		public object Row { get; internal set; }
	}

	public sealed class PXRowUpdatingEventArgs : PXEventArgsBase
	{
		public PXRowUpdatingEventArgs(object row)
		{
			Row = row;
		}

		public object Row { get; internal set; }
		public bool Cancel { get; set; }
	}

	public sealed class PXRowUpdatedEventArgs : PXEventArgsBase
	{
		public PXRowUpdatedEventArgs(object row, object oldRow)
		{
			Row = row;
			OldRow = oldRow;
		}

		public object Row { get; internal set; }
		public object OldRow { get; internal set; }
	}

	public sealed class PXRowDeletingEventArgs : PXEventArgsBase
	{
		public PXRowDeletingEventArgs(object row)
		{
			Row = row;
		}

		public object Row { get; internal set; }
		public bool Cancel { get; set; }
	}

	public sealed class PXRowDeletedEventArgs : PXEventArgsBase
	{
		public PXRowDeletedEventArgs(object row)
		{
			Row = row;
		}

		public object Row { get; internal set; }
	}

	public sealed class PXRowPersistingEventArgs : PXEventArgsBase
	{
		public PXRowPersistingEventArgs(object row, PXDBOperation operation)
		{
			Row = row;
			Operation = operation;
		}

		public object Row { get; internal set; }
		public PXDBOperation Operation { get; set; }
		public bool Cancel { get; set; }
	}

	public sealed class PXRowPersistedEventArgs : PXEventArgsBase
	{
		public PXRowPersistedEventArgs(object row, PXDBOperation operation, PXTranStatus tranStatus)
		{
			Row = row;
			Operation = operation;
			TranStatus = tranStatus;
		}

		public object Row { get; internal set; }
		public PXDBOperation Operation { get; internal set; }
		public PXTranStatus TranStatus { get; internal set; }
	}
}
