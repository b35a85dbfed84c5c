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

	/// <summary>How the attributes of a CacheAttached handler combine with the field's existing attributes.</summary>
	public enum MergeMethod
	{
		Replace,
		Append,
		Merge
	}

	/// <summary>Level of an attribute instance: declared on the DAC type, copied for a cache, or copied for one row.</summary>
	public enum PXAttributeLevel
	{
		Type,
		Cache,
		Item
	}
}
