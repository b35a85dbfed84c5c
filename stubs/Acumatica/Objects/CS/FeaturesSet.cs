// Stand-in for Acumatica: the enabled-feature switches (PX.Objects.CS.FeaturesSet), named in PXAccess.FeatureInstalled<>.
using PX.Data.BQL;

// The package writes `using PX.Objects.CS.FeaturesSet;` and names the switches directly, so FeaturesSet is a namespace here.
namespace PX.Objects.CS.FeaturesSet
{
	public abstract class projectModule : BqlBool.Field<projectModule> { }
}
