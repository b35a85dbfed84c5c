// Stand-in for Acumatica: the Generic Inquiry screen (GenericInquiryDesigner), editing a GI and its parts.
using PX.Data;

namespace PX.Data.Maintenance.GI
{
	public class GenericInquiryDesigner : PXGraph<GenericInquiryDesigner, GIDesign>
	{
		public PXSelect<GIDesign> Designs;

		public PXSelect<GITable, Where<GITable.designID, Equal<Current<GIDesign.designID>>>> Tables;

		public PXSelect<GIRelation, Where<GIRelation.designID, Equal<Current<GIDesign.designID>>>> Relations;

		public PXSelect<GIOn, Where<GIOn.designID, Equal<Current<GIDesign.designID>>>> JoinConditions;

		public PXSelect<GIFilter, Where<GIFilter.designID, Equal<Current<GIDesign.designID>>>> Parameters;

		public PXSelect<GIWhere, Where<GIWhere.designID, Equal<Current<GIDesign.designID>>>> Wheres;

		public PXSelect<GIGroupBy, Where<GIGroupBy.designID, Equal<Current<GIDesign.designID>>>> GroupBy;

		public PXSelect<GISort, Where<GISort.designID, Equal<Current<GIDesign.designID>>>> Sortings;

		public PXSelect<GIResult, Where<GIResult.designID, Equal<Current<GIDesign.designID>>>> Results;
	}
}
