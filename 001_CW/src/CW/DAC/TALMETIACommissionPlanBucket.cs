/*
 * Defines a database table that holds an accumulated base-currency amount tied to a commission
 * plan and a salesperson. The database assigns each row an identity key, and the PK class looks
 * rows up by that key. The plan is picked through a selector that shows the plan code. The
 * salesperson is checked against the SalesPerson table through the FK declaration. Standard
 * Acumatica timestamp, audit and note fields handle concurrency and history automatically.
 */
using System;
using PX.Data;
using PX.Data.ReferentialIntegrity.Attributes;
using PX.Objects.IN;
using PX.Objects.AR;
using PX.Objects.PM;
using PX.Objects.CM;

namespace AdvancedCommission.CW.DAC;

[PXCacheName("Commission Plan Bucket")]
[Serializable]
public class TALMETIACommissionPlanBucket : PXBqlTable, IBqlTable, IBqlTableSystemDataStorage
{
    #region Keys

    /// <summary>
    /// Find delegates to FindBy, which resolves the record by its identity value through the
    /// graph's cache and database.
    /// </summary>
    public class PK : PrimaryKeyOf<TALMETIACommissionPlanBucket>.By<commissionPlanBucketId>
    {
        public static TALMETIACommissionPlanBucket Find(PXGraph graph, int? commissionPlanBucketId) => FindBy(graph, commissionPlanBucketId);
    }

    public static class FK
    {
        /// <summary>
        /// Maps SalesPersonId to SalesPerson.salesPersonID; PXForeignReference on SalesPersonId
        /// uses this to block deleting a salesperson that buckets still reference.
        /// </summary>
        public class SalesPerson : PrimaryKeyOf<PX.Objects.AR.SalesPerson>.By<PX.Objects.AR.SalesPerson.salesPersonID>.ForeignKeyOf<TALMETIACommissionPlanBucket>.By<salesPersonId> { }
    }
    #endregion

    #region CommissionPlanBucketId

    /// <summary>
    /// The database generates this value on insert, so a newly inserted row carries a temporary
    /// placeholder key in the cache until it is persisted.
    /// </summary>
    [PXDBIdentity(IsKey = true)]
    public virtual int? CommissionPlanBucketId { get; set; }
    public abstract class commissionPlanBucketId : PX.Data.BQL.BqlInt.Field<commissionPlanBucketId> { }

    #endregion

    #region CommissionPlanId
    /// <summary>
    /// Stores the plan's integer id while the UI shows commissionPlanCd; the selector has no
    /// filter, so any plan can be chosen.
    /// </summary>
    [PXDBInt()]
    [PXSelector(typeof(Search<TALMETIACommissionPlan.commissionPlanId>), SubstituteKey = typeof(TALMETIACommissionPlan.commissionPlanCd))]
    [PXUIField(DisplayName = "Plan ID", Visibility = PXUIVisibility.SelectorVisible)]
    public virtual int? CommissionPlanId { get; set; }
    public abstract class commissionPlanId : PX.Data.BQL.BqlInt.Field<commissionPlanId> { }
    #endregion

    #region SalesPersonId
    [PXForeignReference(typeof(FK.SalesPerson))]
    [SalesPerson(DescriptionField = typeof(SalesPerson.descr), DisplayName = "Salesperson ID")]
    public virtual int? SalesPersonId { get; set; }
    public abstract class salesPersonId : PX.Data.BQL.BqlInt.Field<salesPersonId> { }
    #endregion

    #region Accumulation
    /// <summary>
    /// Stored with base-currency precision and has no default, so it stays null until something
    /// sets it.
    /// </summary>
    [PXDBBaseCury]
    [PXUIField(DisplayName = "Accumulation")]
    public virtual decimal? Accumulation { get; set; }
    public abstract class accumulation : PX.Data.BQL.BqlDecimal.Field<accumulation> { }
    #endregion

    #region Tstamp
    /// <summary>
    /// Used for optimistic concurrency: a save fails if another process changed the row after it
    /// was read.
    /// </summary>
    [PXDBTimestamp()]
    public virtual Byte[] Tstamp { get; set; }
    public abstract class tstamp : PX.Data.BQL.BqlByteArray.Field<tstamp> { }
    #endregion

    #region CreatedBy
    [PXDBCreatedByID()]
    public virtual Guid? CreatedById { get; set; }
    public abstract class createdById : PX.Data.BQL.BqlGuid.Field<createdById> { }

    [PXDBCreatedByScreenID()]
    public virtual string CreatedByScreenId { get; set; }
    public abstract class createdByScreenId : PX.Data.BQL.BqlString.Field<createdByScreenId> { }

    [PXDBCreatedDateTime()]
    public virtual DateTime? CreatedDateTime { get; set; }
    public abstract class createdDateTime : PX.Data.BQL.BqlDateTime.Field<createdDateTime> { }
    #endregion
    #region LastModifiedBy
    [PXDBLastModifiedByID(Visibility = PXUIVisibility.Invisible)]
    public virtual Guid? LastModifiedById { get; set; }
    public abstract class lastModifiedById : PX.Data.BQL.BqlGuid.Field<lastModifiedById> { }

    [PXDBLastModifiedByScreenID()]
    public virtual string LastModifiedByScreenId { get; set; }
    public abstract class lastModifiedByScreenId : PX.Data.BQL.BqlString.Field<lastModifiedByScreenId> { }

    [PXDBLastModifiedDateTime()]
    public virtual DateTime? LastModifiedDateTime { get; set; }
    public abstract class lastModifiedDateTime : PX.Data.BQL.BqlDateTime.Field<lastModifiedDateTime> { }

    #endregion

    #region NoteID
    /// <summary>
    /// Links notes and attachments to the row.
    /// </summary>
    [PXNote()]
    public virtual Guid? NoteId { get; set; }
    public abstract class noteId : PX.Data.BQL.BqlGuid.Field<noteId> { }
    #endregion
}
