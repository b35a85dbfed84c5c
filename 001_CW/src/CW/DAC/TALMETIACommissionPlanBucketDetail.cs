/*
 * Stores one detail row of a commission plan bucket: a link from the bucket to a single invoice
 * line and a single sales order line, plus the amount accumulated for it. Each row gets a database
 * identity as its key. The PXParent link on CommissionPlanBucketId makes the framework treat the
 * row as a child of its TALMETIACommissionPlanBucket in the cache. The remaining fields are the
 * platform's standard audit columns, a concurrency timestamp and a note reference.
 */
using System;
using PX.Data;
using PX.Data.ReferentialIntegrity.Attributes;
using PX.Objects.IN;
using PX.Objects.AR;
using PX.Objects.PM;
using PX.Objects.CM;
using PX.Objects.SO;

namespace AdvancedCommission.CW.DAC;

[PXCacheName("TALMETIACommissionPlanBucketDetail")]
[Serializable]
public class TALMETIACommissionPlanBucketDetail : PXBqlTable, IBqlTable, IBqlTableSystemDataStorage
{
    #region Keys

    /// <summary>
    /// The primary key is the identity column alone, so Find takes just the detail id and resolves
    /// the row through FindBy.
    /// </summary>
    public class PK : PrimaryKeyOf<TALMETIACommissionPlanBucketDetail>.By<commissionPlanBucketDetailId>
    {
        public static TALMETIACommissionPlanBucketDetail Find(PXGraph graph, int? commissionPlanBucketDetailId) => FindBy(graph, commissionPlanBucketDetailId);
    }

    #endregion

    #region CommissionPlanBucketDetailId

    /// <summary>
    /// The database assigns this value on insert, so a new row carries a temporary value until it
    /// is saved.
    /// </summary>
    [PXDBIdentity(IsKey = true)]
    public virtual int? CommissionPlanBucketDetailId { get; set; }
    public abstract class commissionPlanBucketDetailId : PX.Data.BQL.BqlInt.Field<commissionPlanBucketDetailId> { }

    #endregion
    #region CommissionPlanBucketId
    /// <summary>
    /// No default is declared here, so the code that creates the row must fill in the bucket id;
    /// the PXParent select matches it against the current row's value.
    /// </summary>
    [PXDBInt()]
    [PXParent(typeof(Select<TALMETIACommissionPlanBucket, Where<TALMETIACommissionPlanBucket.commissionPlanBucketId, Equal<Current<TALMETIACommissionPlanBucketDetail.commissionPlanBucketId>>>>))]
    public virtual int? CommissionPlanBucketId { get; set; }
    public abstract class commissionPlanBucketId : PX.Data.BQL.BqlInt.Field<commissionPlanBucketId> { }
    #endregion

    #region InvoiceReferenceNumber
    /// <summary>
    /// The selector looks up ARInvoice by reference number alone, so the invoice document type is
    /// not part of this lookup.
    /// </summary>
    [PXDBString(15, IsUnicode = true)]
    [PXUIField(DisplayName = "Invoice Ref. Nbr.", Visibility = PXUIVisibility.SelectorVisible)]
    [PXSelector(typeof(ARInvoice.refNbr))]
    public virtual string InvoiceReferenceNumber { get; set; }
    public abstract class invoiceReferenceNumber : PX.Data.BQL.BqlString.Field<invoiceReferenceNumber> { }
    #endregion

    #region InvoiceLineNumber
    /// <summary>
    /// Pairs with InvoiceReferenceNumber to point at one invoice line, and is hidden from the UI.
    /// </summary>
    [PXDBInt]
    [PXUIField(DisplayName = "Invoice Line Number", Visible = false)]
    public int? InvoiceLineNumber { get; set; }
    public abstract class invoiceLineNumber : PX.Data.BQL.BqlInt.Field<invoiceLineNumber> { }
    #endregion

    #region SoOrderNbr

    /// <summary>
    /// Sales orders follow the same pattern: the order is picked by number only, and SoOrderType
    /// and SoLineNbr complete the reference.
    /// </summary>
    [PXDBString(15, IsUnicode = true)]
    [PXUIField(DisplayName = "Order Nbr.")]
    [PXSelector(typeof(Search<SOOrder.orderNbr>))]
    public virtual string SoOrderNbr { get; set; }
    public abstract class soOrderNbr : PX.Data.BQL.BqlString.Field<soOrderNbr> { }

    #endregion
    #region SoLineNbr

    [PXDBInt]
    [PXUIField(DisplayName = "Line Nbr.", Visible = false)]
    public virtual int? SoLineNbr { get; set; }
    public abstract class soLineNbr : PX.Data.BQL.BqlInt.Field<soLineNbr> { }

    #endregion
    #region OrderType

    /// <summary>
    /// This is a fixed two-character code, and the "&gt;" in the mask upper-cases what the user
    /// types.
    /// </summary>
    [PXDBString(2, IsFixed = true, InputMask = ">aa")]
    [PXUIField(DisplayName = "Type")]
    public virtual string SoOrderType { get; set; }
    public abstract class soOrderType : PX.Data.BQL.BqlString.Field<soOrderType> { }
    #endregion

    #region Accumulation
    /// <summary>
    /// The amount is rounded to base-currency precision.
    /// </summary>
    [PXDBBaseCury]
    [PXUIField(DisplayName = "Accumulation")]
    public virtual decimal? Accumulation { get; set; }
    public abstract class accumulation : PX.Data.BQL.BqlDecimal.Field<accumulation> { }
    #endregion

    #region Tstamp
    /// <summary>
    /// Row version that the framework checks on update to detect concurrent changes to the same
    /// row.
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
    [PXNote()]
    public virtual Guid? NoteId { get; set; }
    public abstract class noteId : PX.Data.BQL.BqlGuid.Field<noteId> { }
    #endregion
}
