/*
 * Adapts the reason-code maintenance screen for commission usages. The usage list attribute is
 * swapped for the commission-aware one. While each row is read, a flag records whether any
 * commission whose status is not calculated refers to the code. On display, commission-usage codes
 * hide their account and subaccount fields, and the two default commission codes or codes in use
 * lose deletion and editing. Saving a commission-usage code skips the required checks on account
 * and subaccount.
 */
using AdvancedCommission.Common.Constants.InitializableConstants;
using AdvancedCommission.CS.CacheExtensions;
using AdvancedCommission.CS.Descriptor.Attributes;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Descriptor.Attributes;
using PX.Common;
using PX.Data;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;
using PX.Objects.CS;
using System.Collections.Generic;
using System.Linq;

namespace AdvancedCommission.CS.GraphExtensions
{
	public class TALMETIAReasonCodeMaintExt : PXGraphExtension<ReasonCodeMaint>
	{
		public static bool IsActive()
		{
			return true;
		}

		/// <summary>
		/// Append keeps the field's other attributes, while the base usage list is removed and
		/// replaced, so the two lists never apply together.
		/// </summary>
		[PXMergeAttributes(Method = MergeMethod.Append)]
		[PXRemoveBaseAttribute(typeof(ReasonCodeUsages.ListAttribute))]
		[TALMETIAReasonCodeUsages]
		public virtual void _(Events.CacheAttached<ReasonCode.usage> args)
		{
		}

		public virtual void _(Events.RowSelected<ReasonCode> args)
		{
			var reasonCode = args.Row;

			if (reasonCode == null)
			{
				return;
			}

			if (reasonCode.Usage.IsIn(ReasonCodeConstants.CommissionUsage, ReasonCodeConstants.CommissionAdjustmentUsage))
			{
				HideNotCommissionsFields(reasonCode);
				EnableDeleteButton(reasonCode);
			}
			else
			{
				// Delete is an action of the whole screen, so it is re-enabled here after a
				// commission-usage code may have turned it off.
				Base.Delete.SetEnabled(true);
			}
			// Runs for every usage, so a default or used code is read-only whatever its usage.
			EnableFields(reasonCode);
		}

		protected void _(Events.RowSelecting<ReasonCode> args)
		{
			var reasonCode = args.Row;

			if (reasonCode != null)
			{
				// RowSelecting runs while the data reader is still open, so the nested query needs
				// its own connection scope.
				using (new PXConnectionScope())
				{
					var commissions = GetCommissionsByReasonCodeId(reasonCode.ReasonCodeID);

					// For example, a code referenced only by calculated commissions gets false and
					// stays editable.
					reasonCode.GetExtension<TALMETIAReasonCodeExt>().UsrTALMETIAUseInCommission = commissions.Any();
				}
			}
		}

		/// <summary>
		/// Overrides the base RowPersisting handler, and the base checks run only for other usages.
		/// </summary>
		protected void ReasonCode_RowPersisting(PXCache cache, PXRowPersistingEventArgs args, PXRowPersisting baseHandler)
		{
			var row = args.Row as ReasonCode;

			if (row != null 
				&& row.Usage.IsIn(ReasonCodeConstants.CommissionUsage, ReasonCodeConstants.CommissionAdjustmentUsage))
			{
				// These fields are hidden for commission usages, so leaving them empty must not
				// block the save.
				PXDefaultAttribute.SetPersistingCheck<ReasonCode.accountID>(cache, row, PXPersistingCheck.Nothing);
				PXDefaultAttribute.SetPersistingCheck<ReasonCode.subID>(cache, row, PXPersistingCheck.Nothing);
				return;
			}

			baseHandler(cache, args);
		}

		private void HideNotCommissionsFields(ReasonCode reasonCode)
		{
			PXUIFieldAttribute.SetVisible<ReasonCode.accountID>(Base.reasoncode.Cache, reasonCode, false);
			PXUIFieldAttribute.SetVisible<ReasonCode.salesAcctID>(Base.reasoncode.Cache, reasonCode, false);
			PXUIFieldAttribute.SetVisible<ReasonCode.salesSubID>(Base.reasoncode.Cache, reasonCode, false);
			PXUIFieldAttribute.SetVisible<ReasonCode.subMask>(Base.reasoncode.Cache, reasonCode, false);
			PXUIFieldAttribute.SetVisible<ReasonCode.subMaskFinance>(Base.reasoncode.Cache, reasonCode, false);
			PXUIFieldAttribute.SetVisible<ReasonCode.subMaskInventory>(Base.reasoncode.Cache, reasonCode, false);
			PXUIFieldAttribute.SetVisible<ReasonCode.subID>(Base.reasoncode.Cache, reasonCode, false);
		}

		private void EnableDeleteButton(ReasonCode reasonCode)
		{
			var reasonCodeExt = reasonCode.GetExtension<TALMETIAReasonCodeExt>();
			// The default Commission and Commission Adjustment codes can never be deleted.
			var isDefaultReasonCode = IsDefaultReasonCode(reasonCode.ReasonCodeID);
			bool usedInCommission = reasonCodeExt.UsrTALMETIAUseInCommission.GetValueOrDefault();
			bool needEnableDeletion = !isDefaultReasonCode && !usedInCommission;

			Base.Delete.SetEnabled(needEnableDeletion);
		}

		private void EnableFields(ReasonCode reasonCode)
		{
			var reasonCodeExt = reasonCode.GetExtension<TALMETIAReasonCodeExt>();
			var isDefaultReasonCode = IsDefaultReasonCode(reasonCode.ReasonCodeID);
			bool usedInCommission = reasonCodeExt.UsrTALMETIAUseInCommission.GetValueOrDefault();
			bool needEnableFields = !isDefaultReasonCode && !usedInCommission;

			// SetEnabled without a field affects every field of the current record.
			PXUIFieldAttribute.SetEnabled(Base.reasoncode.Cache, Base.reasoncode.Current, needEnableFields);
		}

		private bool IsDefaultReasonCode(string reasonCodeId)
		{
			return reasonCodeId.IsIn(ReasonCodeConstants.Commission, ReasonCodeConstants.CommissionAdjustment);
		}

		/// <summary>
		/// Calculated commissions are ignored, so only commissions at other statuses lock the code.
		/// </summary>
		private IEnumerable<TALMETIACommission> GetCommissionsByReasonCodeId(string reasonCodeId)
		{
			return SelectFrom<TALMETIACommission>
				.Where<TALMETIACommission.reasonCode.IsEqual<P.AsString>
					.And<TALMETIACommission.status.IsNotEqual<TALMETIACommissionCalculationStatusAttribute.calculated>>>
				.View.Select(Base, reasonCodeId).FirstTableItems;
		}
	}
}
