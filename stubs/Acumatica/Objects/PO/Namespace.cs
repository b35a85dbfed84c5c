// Stand-in for Acumatica: namespace PX.Objects.PO, which the package imports.

namespace PX.Objects.PO
{
	// The package imports PX.Objects.PO without using a type of it.
	internal static class PONamespace
	{
	}
}
