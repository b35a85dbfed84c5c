using PX.Data;
using AdvancedCommission.CW.DAC;

namespace AdvancedCommission.CW.Descriptor.DataView
{
	/// <summary>
	/// The rules of one kind (Table) of the current plan (Primary), in their sort order.
	/// </summary>
	public class TALMETIACommissionRuleOrderedSelect<Primary, Table, Where, OrderBy> : PXSelect<Table, Where, OrderBy>
		where Primary : class, IBqlTable, new()
		where Table : TALMETIACommissionRule, new()
		where Where : IBqlWhere, new()
		where OrderBy : IBqlOrderBy, new()
	{
		public TALMETIACommissionRuleOrderedSelect(PXGraph graph)
			: base(graph)
		{
		}
	}
}
