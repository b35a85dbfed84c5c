namespace AdvancedCommission.Expressions
{
	/// <summary>
	/// The entities a commission formula can name (e.g. [SOOrder.OrderNbr]); one per retrieval, parsed ignoring case.
	/// </summary>
	public enum CommissionObjectType
	{
		ArTran,
		ArInvoice,
		Customer,
		InventoryItem,
		InItemClass,
		SoOrder,
		SoLine,
		Contract,
		ContractItem,
		ContractDetail,
		PmProject,
		PmTask,
		PmRecurringItem
	}
}
