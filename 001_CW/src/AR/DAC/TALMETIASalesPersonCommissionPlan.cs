using System;
using AdvancedCommission.CW.DAC;
using PX.Data;
using PX.Data.ReferentialIntegrity.Attributes;
using PX.Objects.AR;

namespace AdvancedCommission.AR.DAC
{
    /// <summary>
    /// Link row between a salesperson and a commission plan. The key is the pair, so each
    /// salesperson can hold a given plan only once.
    /// </summary>
    [Serializable]
    [PXCacheName("Salesperson Commission Plan")]
    public class TALMETIASalesPersonCommissionPlan : PXBqlTable, IBqlTable, IBqlTableSystemDataStorage
    {
        #region SalesPersonId
        /// <summary>
        /// The identifier of the <see cref="SalesPerson"/> object.
        /// </summary>
        [SalesPerson(DisplayName = "Salesperson ID", DescriptionField = typeof(SalesPerson.descr), IsKey = true)]
        [PXDBDefault(typeof(SalesPerson.salesPersonID))]
        [PXParent(typeof(Select<SalesPerson, Where<SalesPerson.salesPersonID, Equal<Current<salespersonId>>>>))]
        public virtual int? SalesPersonId    {  get; set; }
        /// <summary>
        /// First key part. When this row is saved with its salesperson in the same graph,
        /// PXDBDefault copies that salesperson's ID in. PXParent makes deleting the salesperson in
        /// a graph delete this row too.
        /// </summary>
        public abstract class salespersonId : PX.Data.BQL.BqlInt.Field<salespersonId> { }
        #endregion

        #region CommissionPlanId
        /// <summary>
        /// The identifier of the <see cref="TALMETIACommissionPlan"/> object.
        /// </summary>
        [PXDBInt(IsKey = true)]
        [PXDefault]
        [PXUIField(DisplayName = "ID", Visibility = PXUIVisibility.SelectorVisible)]
        [PXSelector(typeof(Search<TALMETIACommissionPlan.commissionPlanId>), SubstituteKey = typeof(TALMETIACommissionPlan.commissionPlanCd))]
        [PXParent(typeof(Select<TALMETIACommissionPlan, Where<TALMETIACommissionPlan.commissionPlanId, Equal<Current<commissionPlanId>>>>))]
        public virtual int? CommissionPlanId
        {
            get;
            set;
        }
        /// <summary>
        /// Second key part. PXDefault with no value means the plan ID must be set before saving, or
        /// the save fails. Users pick by plan code while the integer ID is stored. This is a second
        /// parent, so deleting the plan in a graph also removes the link.
        /// </summary>
        public abstract class commissionPlanId : PX.Data.BQL.BqlInt.Field<commissionPlanId> { }
        #endregion

        #region Tstamp
        /// <summary>
        /// System column: timestamp.
        /// </summary>
        [PXDBTimestamp]
        public virtual byte[] Tstamp { get; set; }
        /// <summary>
        /// Row version checked on update, so a concurrent edit of the same row is rejected.
        /// </summary>
        public abstract class tstamp : PX.Data.BQL.BqlByteArray.Field<tstamp> { }
        #endregion

        #region CreatedById
        /// <summary>
        /// System column: identifier of the record creator.
        /// </summary>
        [PXDBCreatedByID]
        public virtual Guid? CreatedById { get; set; }
        public abstract class createdById : PX.Data.BQL.BqlGuid.Field<createdById> { }
        #endregion

        #region CreatedByScreenId
        /// <summary>
        /// System column: identifier of the screen through which the record was created.
        /// </summary>
        [PXDBCreatedByScreenID]
        public virtual string CreatedByScreenId { get; set; }
        public abstract class createdByScreenId : PX.Data.BQL.BqlString.Field<createdByScreenId> { }
        #endregion

        #region CreatedDateTime
        /// <summary>
        /// System column: creation time.
        /// </summary>
        [PXDBCreatedDateTime]
        public virtual DateTime? CreatedDateTime { get; set; }
        public abstract class createdDateTime : PX.Data.BQL.BqlDateTime.Field<createdDateTime> { }
        #endregion

        #region LastModifiedById
        /// <summary>
        /// System column: identifier of the user who last updated the record.
        /// </summary>
        [PXDBLastModifiedByID(Visibility = PXUIVisibility.Invisible)]
        public virtual Guid? LastModifiedById { get; set; }
        public abstract class lastModifiedById : PX.Data.BQL.BqlGuid.Field<lastModifiedById> { }
        #endregion

        #region LastModifiedByScreenId
        /// <summary>
        /// System column: identifier of the screen through which the record was last modified.
        /// </summary>
        [PXDBLastModifiedByScreenID]
        public virtual string LastModifiedByScreenId { get; set; }
        public abstract class lastModifiedByScreenId : PX.Data.BQL.BqlString.Field<lastModifiedByScreenId> { }
        #endregion

        #region LastModifiedDateTime
        /// <summary>
        /// System column: last modification time.
        /// </summary>
        [PXDBLastModifiedDateTime]
        public virtual DateTime? LastModifiedDateTime { get; set; }
        public abstract class lastModifiedDateTime : PX.Data.BQL.BqlDateTime.Field<lastModifiedDateTime> { }
        #endregion

        #region NoteId
        [PXNote()]
        public virtual Guid? NoteId
        {
            get;
            set;
        }
        public abstract class noteId : PX.Data.BQL.BqlGuid.Field<noteId> { }
        #endregion

        #region Keys
        /// <exclude/>
        public class PK : PrimaryKeyOf<TALMETIASalesPersonCommissionPlan>.By<salespersonId, commissionPlanId>
        {
            /// <summary>
            /// Looks up one link row by both key parts, salesperson first.
            /// </summary>
            public static TALMETIASalesPersonCommissionPlan Find(PXGraph graph, int? salespersonId, int? commissionPlanId) => FindBy(graph, salespersonId, commissionPlanId);
        }
        #endregion
    }
}
