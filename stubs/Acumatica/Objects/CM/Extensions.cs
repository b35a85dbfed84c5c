// Stand-in for Acumatica: namespace PX.Objects.CM.Extensions, which the package imports.

namespace PX.Objects.CM.Extensions
{
	// The package imports PX.Objects.CM.Extensions without using a type of it.
	internal static class CMExtensionsNamespace
	{
	}
}
