// Stand-in for Acumatica: the IPX…Subscriber interfaces an attribute implements to receive cache events, and IPXInterfaceField.
namespace PX.Data
{
	public interface IPXFieldDefaultingSubscriber
	{
		void FieldDefaulting(PXCache sender, PXFieldDefaultingEventArgs e);
	}

	public interface IPXFieldUpdatingSubscriber
	{
		void FieldUpdating(PXCache sender, PXFieldUpdatingEventArgs e);
	}

	public interface IPXFieldVerifyingSubscriber
	{
		void FieldVerifying(PXCache sender, PXFieldVerifyingEventArgs e);
	}

	public interface IPXFieldUpdatedSubscriber
	{
		void FieldUpdated(PXCache sender, PXFieldUpdatedEventArgs e);
	}

	public interface IPXFieldSelectingSubscriber
	{
		void FieldSelecting(PXCache sender, PXFieldSelectingEventArgs e);
	}

	public interface IPXRowSelectingSubscriber
	{
		void RowSelecting(PXCache sender, PXRowSelectingEventArgs e);
	}

	public interface IPXRowSelectedSubscriber
	{
		void RowSelected(PXCache sender, PXRowSelectedEventArgs e);
	}

	public interface IPXRowInsertingSubscriber
	{
		void RowInserting(PXCache sender, PXRowInsertingEventArgs e);
	}

	public interface IPXRowPersistingSubscriber
	{
		void RowPersisting(PXCache sender, PXRowPersistingEventArgs e);
	}

	public interface IPXRowPersistedSubscriber
	{
		void RowPersisted(PXCache sender, PXRowPersistedEventArgs e);
	}

	public interface IPXExceptionHandlingSubscriber
	{
		void ExceptionHandling(PXCache sender, PXExceptionHandlingEventArgs e);
	}

	public interface IPXInterfaceField
	{
		string DisplayName { get; set; }
		bool Enabled { get; set; }
		bool Visible { get; set; }
		PXUIVisibility Visibility { get; set; }
		bool Required { get; set; }
		PXCacheRights MapEnableRights { get; set; }
		PXCacheRights MapViewRights { get; set; }
	}
}
