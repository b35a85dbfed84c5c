using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PX.Data;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Processors;

namespace AdvancedCommission.CW.Graphs
{
	public partial class TALMETIACommissionAdjustmentEntry
	{
		/// <summary>
		/// The adjustments of the results that the current user created or that belong to the user's salesperson.
		/// </summary>
		private IEnumerable GetUserCommissions(PXResultset<TALMETIACommission> results)
		{
			int? salesPersonId = AdministrationSecurity.GetEmployee(this, Accessinfo.UserID)?.SalesPersonID;
			HashSet<int?> userCommissionIds = new HashSet<int?>(GetUserCommissions().RowCast<TALMETIACommission>()
				.Concat(GetSalesPersonCommissions(salesPersonId).RowCast<TALMETIACommission>())
				.Select(commission => commission.CommissionId));

			List<PXResult<TALMETIACommission>> userCommissions = new List<PXResult<TALMETIACommission>>();
			foreach (PXResult<TALMETIACommission> result in results)
			{
				if (userCommissionIds.Contains(result.GetItem<TALMETIACommission>().CommissionId))
				{
					userCommissions.Add(result);
				}
			}

			return userCommissions;
		}
	}
}
