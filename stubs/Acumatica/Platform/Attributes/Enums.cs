// Stand-in for Acumatica: enums used by attributes, caches and persisting (PX.Data).
namespace PX.Data
{
	public enum PXUIVisibility
	{
		Undefined,
		Invisible,
		Visible,
		SelectorVisible
	}

	public enum PXPersistingCheck
	{
		Null,
		NullOrBlank,
		Nothing
	}

	public enum PXCacheRights
	{
		Denied,
		Select,
		Update,
		Insert,
		Delete
	}

	public enum PXErrorLevel
	{
		Undefined,
		Warning,
		Error,
		RowWarning,
		RowError
	}

	public enum PXSpecialButtonType
	{
		Default,
		AddNew,
		CopyPaste,
		ActionsFolder
	}

	public enum PXDBOperation
	{
		Select,
		Insert,
		Update,
		Delete
	}

	public enum PXEntryStatus
	{
		Notchanged,
		Updated,
		Inserted,
		Deleted,
		InsertedDeleted
	}

	public enum PXSelectorMode
	{
		Undefined,
		DisplayMode
	}

	public enum MergeMethod
	{
		Replace,
		Append,
		Merge
	}

	public enum PXAttributeLevel
	{
		Type,
		Cache,
		Item
	}
}
