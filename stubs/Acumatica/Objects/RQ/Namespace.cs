// Stand-in for Acumatica: namespace PX.Objects.RQ, which the package imports.

namespace PX.Objects.RQ
{
	// The package imports PX.Objects.RQ without using a type of it.
	internal static class RQNamespace
	{
	}
}
