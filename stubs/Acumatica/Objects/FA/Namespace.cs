// Stand-in for Acumatica: namespace PX.Objects.FA, which the package imports.

namespace PX.Objects.FA
{
	// The package imports PX.Objects.FA without using a type of it.
	internal static class FANamespace
	{
	}
}
