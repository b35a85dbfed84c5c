/*
 * Extends salesperson maintenance with commission plan links, a read-only list of commission
 * draws, and a payroll employee link. Initialize locks the draws cache and, when draws are
 * disabled in setup, hides the draw fields and rows. RowSelected shows a payroll warning when
 * integration is on and no employee is linked. Employee verification rejects an employee already
 * linked to another salesperson and sets a flag that stops RowSelected from replacing that error.
 * Separate handlers block deactivating a salesperson who has customer splits and reject a negative
 * minimum draw amount.
 */
using System.Collections.Generic;

namespace AdvancedCommission.AR.GraphExtensions
{
    using System.Linq;
    using CacheExtensions;
    using CW.DAC;
    using DAC;
    using PX.Common;
    using PX.Data;
    using PX.Data.BQL.Fluent;
    using PX.Objects.AR;
    using PX.Objects.CR;
    using PX.Objects.EP;
    using PX.Objects.FS;
    using PX.Objects.IN;
    using PX.Objects.SO;

    /// <summary>
    /// Sales Person Maintenance screen to include Employee ID and Draw Account
    /// </summary>
    public class TALMETIASalesPersonMaintExt : PXGraphExtension<SalesPersonMaint>
    {
        #region Selection / Views
        // Purposefully not a join table - we don't want to add nested records when inserting a new record
        public PXSelectJoin<TALMETIASalesPersonCommissionPlan,
           LeftJoin<TALMETIACommissionPlan, On<TALMETIACommissionPlan.commissionPlanId, Equal<TALMETIASalesPersonCommissionPlan.commissionPlanId>>>,
           Where<TALMETIASalesPersonCommissionPlan.salespersonId, Equal<Current<SalesPerson.salesPersonID>>>> TALMETIASalespersonCommissionPlan;

        /// <summary>
        /// Commission Draws View
        /// </summary>
        public
            SelectFrom<TALMETIACommissionDraw>
            .Where<TALMETIACommissionDraw.salespersonId
                .IsEqual<SalesPerson.salesPersonID.FromCurrent>>.View TALMETIACommissionDraw;
        #endregion

        #region Setup Selection
        public PXSetup<TALMETIACommissionSetup> TALMETIASetup;
        #endregion



        #region Local Members
        /// <summary>
        /// Set to true when the employee check finds a duplicate and back to false when a unique
        /// employee is entered. While it is true, RowSelected does not raise its own result on the
        /// employee field. That result is null when no warning applies, which would clear the
        /// duplicate error.
        /// </summary>
        private bool duplicated;
        #endregion

        #region Is Active
        public static bool IsActive()
        {
            return true;
        }
        #endregion

        public override void Initialize()
        {
            this.duplicated = false;
            // A null EnableDraws setting is treated as disabled.
            bool drawsEnabled = TALMETIASetup.Current.EnableDraws.GetValueOrDefault();

            // Draws are shown on this screen only as a list; they are never inserted, changed or
            // deleted here.
            this.TALMETIACommissionDraw.Cache.AllowUpdate = false;
            this.TALMETIACommissionDraw.Cache.AllowInsert = false;
            this.TALMETIACommissionDraw.Cache.AllowDelete = false;

            if (!drawsEnabled)
            {
                PXUIFieldAttribute.SetVisible<TALMETIASalesPersonExt.usrTALMETIADrawBalance>(Base.Salesperson.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALMETIASalesPersonExt.usrTALMETIAMinDrawAmt>(Base.Salesperson.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALMETIASalesPersonExt.usrTALMETIAIsAdvance>(Base.Salesperson.Cache, null, false);

                PXUIFieldAttribute.SetVisible<TALMETIACommissionDraw.origDrawBalance>(this.TALMETIACommissionDraw.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALMETIACommissionDraw.isAdvance>(this.TALMETIACommissionDraw.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALMETIACommissionDraw.commCalcAmt>(this.TALMETIACommissionDraw.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALMETIACommissionDraw.commissionDate>(this.TALMETIACommissionDraw.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALMETIACommissionDraw.drawAmt>(this.TALMETIACommissionDraw.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALMETIACommissionDraw.drawBalance>(this.TALMETIACommissionDraw.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALMETIACommissionDraw.minDrawAmt>(this.TALMETIACommissionDraw.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALMETIACommissionDraw.maxDrawPmt>(this.TALMETIACommissionDraw.Cache, null, false);

                // With selection disabled, the draws grid shows no rows at all.
                this.TALMETIACommissionDraw.Cache.AllowSelect = false;
            }
        }

        #region Event Handlers
        /// <summary>
        /// The SalesPerson selector attribute is removed from the plan link's salesperson field,
        /// leaving it a plain integer key.
        /// </summary>
        [PXMergeAttributes(Method = MergeMethod.Merge)]
        [PXRemoveBaseAttribute(typeof(SalesPersonAttribute))]
        [PXDBInt(IsKey = true)]
        public virtual void _(Events.CacheAttached<TALMETIASalesPersonCommissionPlan.salespersonId> e)
        {
        }

        protected void _(Events.RowSelected<SalesPerson> args)
        {
            if (args.Row == null)
            {
                return;
            }

            // A missing setup record skips the warning. The visibility check below still hides the
            // field in that case.
            if (this.TALMETIASetup.Current != null && !this.duplicated)
            {
                TALMETIASalesPersonExt rowExt = args.Cache.GetExtension<TALMETIASalesPersonExt>(args.Row);
                args.Cache.RaiseExceptionHandling<TALMETIASalesPersonExt.usrTALMETIAEmployeeID>(
                    args.Row,
                    rowExt?.UsrTALMETIAEmployeeID,
                    this.GetEmployeeException(this.TALMETIASetup.Current.EnablePayrollIntegration,
                                              rowExt?.UsrTALMETIAEmployeeID));
            }

            PXUIFieldAttribute.SetVisible<TALMETIASalesPersonExt.usrTALMETIAEmployeeID>(args.Cache, args.Row, this.TALMETIASetup.Current != null && this.TALMETIASetup.Current.EnablePayrollIntegration == true);
        }

        protected void _(Events.FieldVerifying<TALMETIASalesPersonExt.usrTALMETIAEmployeeID> args)
        {
            if (args.Row == null)
            {
                return;
            }

            if (args.NewValue != null)
            {
                // Looks for a different salesperson whose employee field already holds the new
                // value, joined to that employee so both names are available for the message.
                PXResult<SalesPerson, EPEmployee> salesPerson = (PXResult<SalesPerson, EPEmployee>)PXSelectJoin<SalesPerson,
                                                                    InnerJoin<EPEmployee,
                                                                         On<EPEmployee.bAccountID, Equal<TALMETIASalesPersonExt.usrTALMETIAEmployeeID>>>,
                                                                    Where<TALMETIASalesPersonExt.usrTALMETIAEmployeeID, Equal<Required<TALMETIASalesPersonExt.usrTALMETIAEmployeeID>>,
                                                                        And<SalesPerson.salesPersonID, NotEqual<Current<SalesPerson.salesPersonID>>
                                                                        >>>.Select(Base, args.NewValue);

                // The cast yields null when no other salesperson uses this employee.
                if (salesPerson != null)
                {
                    this.duplicated = true;
                    EPEmployee employee = salesPerson;
                    SalesPerson linkedSalesPerson = salesPerson;
                    var returnString = string.Format("Employee: {0} is already linked to Salesperson: {1}", employee.AcctName, linkedSalesPerson.Descr);

                    // NewValue is set to the employee's account code so the field shows that code
                    // next to the error rather than the internal ID.
                    args.NewValue = employee.AcctCD;
                    throw new PXSetPropertyException(args.Row as SalesPerson, returnString, PXErrorLevel.Error);
                }
                else
                {
                    this.duplicated = false;
                }
            }
        }

        protected virtual void _(Events.FieldVerifying<SalesPerson.isActive> e)
        {
            SalesPerson salesPerson = (SalesPerson)e.Row;
            if(salesPerson == null)
            {
                return;
            }

            // Only a change from active to inactive is checked; an unchanged value or a change to
            // active passes at once.
            if (Equals(e.OldValue, e.NewValue) || (bool)e.NewValue == true)
            {
                return;
            }

            // Only splits whose type is the Customer type's full name are counted, so splits held
            // on other kinds of record do not block deactivation.
            if(PXSelect<TALMETIACommissionSplit,
                       Where<TALMETIACommissionSplit.salesPersonId, Equal<Required<TALMETIACommissionSplit.salesPersonId>>,
                       And<TALMETIACommissionSplit.type, Equal<Required<TALMETIACommissionSplit.type>>>>>.Select(Base,salesPerson.SalesPersonID,typeof(Customer).FullName).Count > 0)
            {
                throw new PXSetPropertyException<SalesPerson.isActive>("Sales Person assigned to customer(s).  Cannot set Sales Person to Inactive.", PXErrorLevel.Error);
            }
        }

        protected virtual void _(Events.FieldVerifying<TALMETIASalesPersonExt.usrTALMETIAMinDrawAmt> e)
        {
            SalesPerson row = (SalesPerson)e.Row;
            if(row == null)
            {
                return;
            }

            // A null amount passes, because a null compared with 0 is not less than zero.
            if ((decimal?)e.NewValue < 0.0m)
            {
                throw new PXSetPropertyException<TALMETIASalesPersonExt.usrTALMETIAMinDrawAmt>("Amount cannot be less than zero.", PXErrorLevel.Error);
            }
        }
        #endregion

        #region Private Events
        /// <summary>
        /// Returns a warning only when payroll integration is explicitly on and no employee is
        /// linked. Otherwise it returns null, which clears any message RowSelected set on the field
        /// earlier.
        /// </summary>
        private PXSetPropertyException GetEmployeeException(bool? isPayrollEnabled, int? employeeID)
        {
            PXSetPropertyException exception = null;

            if (isPayrollEnabled == true && employeeID == null)
            {
                exception = new PXSetPropertyException<TALMETIASalesPersonExt.usrTALMETIAEmployeeID>("You have enabled the Payroll integration. Employee link is needed to process commissions related to this Salesperson into Payroll", PXErrorLevel.Warning);
            }

            return exception;
        }
        #endregion
    }
}
