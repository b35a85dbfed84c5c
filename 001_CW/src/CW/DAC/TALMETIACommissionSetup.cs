/*
 * Holds the commission module's configuration record, which is edited through
 * TALMETIACommissionSetupMaint. It covers switches for the sources that produce commissions,
 * numbering sequences for plans, rules and commissions, split and draw options, and payroll and GL
 * defaults. EnablePayrollIntegration and EnableGLIntegration control, through PXUIVisible, whether
 * their dependent default fields are shown. Those dependent defaults may still be saved empty
 * because they skip the null check. The audit, timestamp and note columns are filled by the
 * framework, and FK declares the pay-group reference used by DefaultPayGroupID.
 */
using System;
using AdvancedCommission.Common.Constants.InitializableConstants;
using PX.Data;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;
using PX.Data.EP;
using PX.Data.ReferentialIntegrity.Attributes;
using PX.Objects.CS;
using PX.Objects.EP;
using PX.Objects.GL;
using PX.Objects.PM;
using PX.Objects.PR;
using PX.TM;
using static PX.Data.BQL.BqlPlaceholder;

namespace AdvancedCommission.CW.DAC
{
	/// <summary>
	/// PXPrimaryGraph opens TALMETIACommissionSetupMaint when a user navigates to this record.
	/// </summary>
	[PXPrimaryGraph(typeof(AdvancedCommission.CW.Graphs.TALMETIACommissionSetupMaint))]
	[Serializable]
	[PXCacheName("Commission Setup")]
	public class TALMETIACommissionSetup : PXBqlTable, IBqlTable
	{
		#region ActivateWithdawalsSpecsforPaymentMethod
		/// <summary>
		/// The display caption and the region label describe different settings, so the property
		/// name is the one to search for in code. It defaults to false and keeps the normal null
		/// check on save.
		/// </summary>
		[PXDBBool]
		[PXDefault(false)]
		[PXUIField(DisplayName = "Activate AP Bill Import Cash Acct Override by Branch" , Visibility = PXUIVisibility.Visible)]
		public virtual bool? ActivateCashActOverride { get; set; }
		public abstract class activateCashActOverride : PX.Data.BQL.BqlBool.Field<activateCashActOverride> { }
		#endregion
		#region EnableCommissionsFromSO
		/// <summary>
		/// This and the next two source switches start as true, so a new setup record enables Sales
		/// Order, Contracts and Projects/Tasks until a user clears them.
		/// </summary>
		[PXDBBool]
		[PXDefault(true)]
		[PXUIField(DisplayName = "Sales Order",Visibility = PXUIVisibility.Visible)]
		public virtual bool? EnableCommissionsFromSO { get; set; }
		public abstract class enableCommissionsFromSO : PX.Data.BQL.BqlBool.Field<enableCommissionsFromSO> { }
		#endregion
		#region EnableCommissionsFromContracts
		[PXDBBool]
		[PXDefault(true)]
		[PXUIField(DisplayName = "Contracts", Visibility = PXUIVisibility.Visible)]
		public virtual bool? EnableCommissionsFromContracts { get; set; }
		public abstract class enableCommissionsFromContracts : PX.Data.BQL.BqlBool.Field<enableCommissionsFromContracts> { }
		#endregion
		#region EnableCommissionsFromProjects
		[PXDBBool]
		[PXDefault(true)]
		[PXUIField(DisplayName = "Projects/Tasks", Visibility = PXUIVisibility.Visible)]
		public virtual bool? EnableCommissionsFromProjects { get; set; }
		public abstract class enableCommissionsFromProjects : PX.Data.BQL.BqlBool.Field<enableCommissionsFromProjects> { }
		#endregion
		#region CommissionNumberingSequence
		#region CommissionPlanNumberingId
		/// <summary>
		/// Each numbering field holds up to 10 Unicode characters and defaults to a value from
		/// NumberingSequenceConstants. Its selector accepts only existing Numbering IDs and shows
		/// their descriptions. A missing sequence with that ID leaves the default unresolvable in
		/// the selector.
		/// </summary>
		[PXDBString(10, IsUnicode = true)]
		[PXDefault(NumberingSequenceConstants.CommissionPlanNumberingId)]
		[PXUIField(DisplayName = "Commission Plan Numbering Sequence", Visibility = PXUIVisibility.Visible)]
		[PXSelector(typeof(Numbering.numberingID), DescriptionField = typeof(Numbering.descr))]
		public virtual string CommissionPlanNumberingId { get; set; }
		public abstract class commissionPlanNumberingId : PX.Data.BQL.BqlString.Field<commissionPlanNumberingId> { }
		#endregion
		#region CommissionRuleNumberingId
		[PXDBString(10, IsUnicode = true)]
		[PXDefault(NumberingSequenceConstants.CommissionRuleNumberingId)]
		[PXUIField(DisplayName = "Rules Numbering Sequence", Visibility = PXUIVisibility.Visible)]
		[PXSelector(typeof(Numbering.numberingID), DescriptionField = typeof(Numbering.descr))]
		public virtual string CommissionRuleNumberingId { get; set; }
		public abstract class commissionRuleNumberingId : PX.Data.BQL.BqlString.Field<commissionRuleNumberingId> { }
		#endregion
		#region CommissionNumberingId
		[PXDBString(10, IsUnicode = true)]
		[PXDefault(NumberingSequenceConstants.CommissionNumberingId)]
		[PXUIField(DisplayName = "Commission Numbering Sequence", Visibility = PXUIVisibility.Visible)]
		[PXSelector(typeof(Numbering.numberingID), DescriptionField = typeof(Numbering.descr))]
		public virtual string CommissionNumberingId { get; set; }
		public abstract class commissionNumberingId : PX.Data.BQL.BqlString.Field<commissionNumberingId> { }
		#endregion
		#endregion
		#region EnableChangeOnSOLine
		/// <summary>
		/// Defaults to true, so lines that already have calculated commission stay editable unless
		/// this is turned off.
		/// </summary>
		[PXDBBool]
		[PXDefault(true)]
		[PXUIField(DisplayName = "Enable change/delete on sales order lines with calculated commission", Visibility = PXUIVisibility.Visible)]
		public virtual bool? EnableChangeOnSOLine { get; set; }
		public abstract class enableChangeOnSOLine : PX.Data.BQL.BqlBool.Field<enableChangeOnSOLine> { }
		#endregion
		#region RequireDfltARInvoiceSplitsToInsertTransactions
		/// <summary>
		/// This flag and the ones that follow default to false but use PersistingCheck.Nothing, so
		/// a null read from the database is also accepted on save.
		/// </summary>
		[PXDBBool]
		[PXDefault(false, PersistingCheck = PXPersistingCheck.Nothing)]
		[PXUIField(DisplayName = "Require default invoice splits to insert new detail lines", Visibility = PXUIVisibility.Visible)]
		public virtual bool? RequireDfltARInvoiceSplitsToInsertTransactions { get; set; }
		public abstract class requireDfltARInvoiceSplitsToInsertTransactions : BqlBool.Field<requireDfltARInvoiceSplitsToInsertTransactions> { }
		#endregion
		#region RequireDfltSOInoviceSplitsToInsertTransactions
		/// <summary>
		/// The region label and the property name differ in spelling and document, and BQL
		/// references use requireDfltSOOrderSplitsToInsertTransactions.
		/// </summary>
		[PXDBBool]
		[PXDefault(false, PersistingCheck = PXPersistingCheck.Nothing)]
		[PXUIField(DisplayName = "Require default Sales Order splits to insert new detail lines", Visibility = PXUIVisibility.Visible)]
		public virtual bool? RequireDfltSOOrderSplitsToInsertTransactions { get; set; }
		public abstract class requireDfltSOOrderSplitsToInsertTransactions : BqlBool.Field<requireDfltSOOrderSplitsToInsertTransactions> { }
		#endregion
		#region RequireSplitTotal100
		[PXDBBool]
		[PXDefault(false, PersistingCheck = PXPersistingCheck.Nothing)]
		[PXUIField(DisplayName = "Require Splits to total 100%", Visibility = PXUIVisibility.Visible)]
		public virtual bool? RequireSplitTotal100 { get; set; }
		public abstract class requireSplitTotal100 : BqlBool.Field<requireSplitTotal100> { }
		#endregion
		#region EnableDraws
		[PXDBBool]
		[PXDefault(false, PersistingCheck = PXPersistingCheck.Nothing)]
		[PXUIField(DisplayName = "Enable Draws", Visibility = PXUIVisibility.Visible)]
		public virtual bool? EnableDraws { get; set; }
		public abstract class enableDraws : BqlBool.Field<enableDraws> { }
		#endregion

		#region PayrollIntegration
		#region EnablePayrollIntegration
		/// <summary>
		/// When this is true, the PXUIVisible conditions on the three payroll defaults below show
		/// them. They stay hidden, but keep their stored values, while it is false.
		/// </summary>
		[PXDBBool]
		[PXDefault(false, PersistingCheck = PXPersistingCheck.Nothing)]
		[PXUIField(DisplayName = "Enable Payroll Integration", Visibility = PXUIVisibility.Visible)]
		public virtual bool? EnablePayrollIntegration { get; set; }
		public abstract class enablePayrollIntegration : BqlBool.Field<enablePayrollIntegration> { }
		#endregion

		#region DefaultPayrollType
		/// <summary>
		/// The value is a code of at most 3 characters, with choices from PayrollType.BatchList.
		/// </summary>
		[PXDBString(3, IsUnicode = true)]
		[PXDefault(PersistingCheck = PXPersistingCheck.Nothing)]
		[PXUIField(DisplayName = "Default Payroll Type")]
		[PayrollType.BatchList]
		[PXUIVisible(typeof(Where<enablePayrollIntegration.IsEqual<True>>))]
		public string DefaultPayrollType { get; set; }
		public abstract class defaultPayrollType : BqlString.Field<defaultPayrollType> { }
		#endregion

		#region DefaultPayrollGroup
		/// <summary>
		/// The selector is filtered by MatchWithPayGroup on payGroupID. PXForeignReference with
		/// FK.PayGroup ties the stored value to a PRPayGroup row.
		/// </summary>
		[PXDBString(15, IsUnicode = true)]
		[PXUIField(DisplayName = "Default Pay Group")]
		[PXDefault(PersistingCheck = PXPersistingCheck.Nothing)]
		[PXSelector(typeof(SearchFor<PRPayGroup.payGroupID>.Where<MatchWithPayGroup<PRPayGroup.payGroupID>>), DescriptionField = typeof(PRPayGroup.description))]
		[PXForeignReference(typeof(FK.PayGroup))]
		[PXUIVisible(typeof(Where<enablePayrollIntegration.IsEqual<True>>))]
		public string DefaultPayGroupID { get; set; }
		public abstract class defaultPayGroupID : BqlString.Field<defaultPayGroupID> { }
		#endregion

		#region DefaultPayrollCode
		/// <summary>
		/// The input mask upper-cases the entry and allows at most 15 characters. PXRestrictor
		/// rejects an inactive earning type and puts its typeCD into the message, for example "'OT'
		/// Earning Type is not active…". PXForeignReference links the stored code to
		/// EPEarningType.typeCD.
		/// </summary>
		[PXDBString(15, IsUnicode = true, InputMask = ">CCCCCCCCCCCCCCC")]
		[PXDefault(PersistingCheck = PXPersistingCheck.Nothing)]
		[PXUIField(DisplayName = "Default Code")]
		[PXRestrictor(typeof(Where<EPEarningType.isActive.IsEqual<True>>), "'{0}' Earning Type is not active. Choose another Earning Type.", typeof(EPEarningType.typeCD))]
		[PREarningTypeSelector(null)]
		[PXForeignReference(typeof(Field<TALMETIACommissionSetup.defaultTypeCD>.IsRelatedTo<EPEarningType.typeCD>))]
		[PXUIVisible(typeof(Where<enablePayrollIntegration.IsEqual<True>>))]
		public string DefaultTypeCD { get; set; }
		public abstract class defaultTypeCD : PX.Data.BQL.BqlString.Field<defaultTypeCD> { }
		#endregion
		#endregion
		#region GLIntegration
		#region EnableGLIntegration
		/// <summary>
		/// Controls the visibility of the default GL account and subaccount below, and defaults to
		/// false.
		/// </summary>
		[PXDBBool]
		[PXDefault(false, PersistingCheck = PXPersistingCheck.Nothing)]
		[PXUIField(DisplayName = "Enable GL Integration")]
		public virtual bool? EnableGLIntegration { get; set; }
		public abstract class enableGLIntegration : BqlBool.Field<enableGLIntegration> { }
		#endregion
		#region DefaultGLAccount
		/// <summary>
		/// The Account attribute supplies the account lookup. The field is shown only when GL
		/// integration is on and may be saved empty.
		/// </summary>
		[Account(DisplayName = "Default GL Account")]
		[PXUIVisible(typeof(Where<enableGLIntegration.IsEqual<True>>))]
		[PXDefault(PersistingCheck = PXPersistingCheck.Nothing)]
		public virtual int? DefaultGLAccount { get; set; }
		public abstract class defaultGLAccount : BqlInt.Field<defaultGLAccount> { }
		#endregion
		#region DefaultGLSubID
		/// <summary>
		/// The subaccount is bound to defaultGLAccount and the current branch from AccessInfo, so
		/// changing the account or branch affects which subaccounts apply.
		/// </summary>
		[SubAccount(typeof(TALMETIACommissionSetup.defaultGLAccount), typeof(AccessInfo.branchID), true)]
		[PXUIVisible(typeof(Where<enableGLIntegration.IsEqual<True>>))]
		[PXDefault(PersistingCheck = PXPersistingCheck.Nothing)]
		public int? DefaultGLSubID { get; set; }
		public abstract class defaultGLSubID : BqlInt.Field<defaultGLSubID> { }
		#endregion
		#endregion

		#region Tstamp
		/// <summary>
		/// Row version that the framework compares on update, so a save made from a stale copy of
		/// the record is refused.
		/// </summary>
		[PXDBTimestamp()]
		public virtual byte[] Tstamp
		{
			get;
			set;
		}
		public abstract class tstamp : PX.Data.BQL.BqlByteArray.Field<tstamp>
		{
		}
		#endregion
		#region CreatedByID
		/// <summary>
		/// This and the next five audit fields are set by their attributes when the row is inserted
		/// or updated, so code does not assign them.
		/// </summary>
		[PXDBCreatedByID()]
		public virtual Guid? CreatedById
		{
			get;
			set;
		}
		public abstract class createdById : PX.Data.BQL.BqlGuid.Field<createdById>
		{
		}
		#endregion
		#region CreatedByScreenID
		[PXDBCreatedByScreenID()]
		public virtual string CreatedByScreenId
		{
			get;
			set;
		}
		public abstract class createdByScreenId : PX.Data.BQL.BqlString.Field<createdByScreenId>
		{
		}
		#endregion
		#region CreatedDateTime
		[PXDBCreatedDateTime()]
		public virtual DateTime? CreatedDateTime
		{
			get;
			set;
		}
		public abstract class createdDateTime : PX.Data.BQL.BqlDateTime.Field<createdDateTime>
		{
		}
		#endregion
		#region LastModifiedByID
		[PXDBLastModifiedByID(Visibility = PXUIVisibility.Invisible)]
		public virtual Guid? LastModifiedById
		{
			get;
			set;
		}
		public abstract class lastModifiedById : PX.Data.BQL.BqlGuid.Field<lastModifiedById>
		{
		}
		#endregion
		#region LastModifiedByScreenID
		[PXDBLastModifiedByScreenID()]
		public virtual string LastModifiedByScreenId
		{
			get;
			set;
		}
		public abstract class lastModifiedByScreenId : PX.Data.BQL.BqlString.Field<lastModifiedByScreenId>
		{
		}
		#endregion
		#region LastModifiedDateTime
		[PXDBLastModifiedDateTime()]
		public virtual DateTime? LastModifiedDateTime
		{
			get;
			set;
		}
		public abstract class lastModifiedDateTime : PX.Data.BQL.BqlDateTime.Field<lastModifiedDateTime>
		{
		}
		#endregion
		#region NoteID
		/// <summary>
		/// PXNote keeps the record's note and attachment link in this Guid.
		/// </summary>
		[PXNote()]
		public virtual Guid? NoteId
		{
			get;
			set;
		}
		public abstract class noteId : PX.Data.BQL.BqlGuid.Field<noteId>
		{
		}
		#endregion

		/// <summary>
		/// Foreign-key definitions for this record. PayGroup is referenced by PXForeignReference on
		/// DefaultPayGroupID.
		/// </summary>
		public static class FK
		{
			/// <summary>
			/// Relates defaultPayGroupID to the primary key PRPayGroup.payGroupID.
			/// </summary>
			public class PayGroup : PrimaryKeyOf<PRPayGroup>.By<PRPayGroup.payGroupID>.ForeignKeyOf<TALMETIACommissionSetup>.By<defaultPayGroupID> { }
		}
	}
}
