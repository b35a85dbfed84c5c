// Stand-in for Acumatica: namespace PX.Objects.TX, which the package imports.

namespace PX.Objects.TX
{
	// The package imports PX.Objects.TX without using a type of it.
	internal static class TXNamespace
	{
	}
}
