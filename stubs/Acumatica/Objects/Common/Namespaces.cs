// Stand-in for Acumatica: namespaces PX.Objects, PX.Objects.Common.Extensions and PX.Objects.FS, which the package imports.

namespace PX.Objects
{
	// The package imports PX.Objects without using a type of it.
	internal static class ObjectsNamespace
	{
	}
}

namespace PX.Objects.Common.Extensions
{
	// The package imports PX.Objects.Common.Extensions without using a type of it.
	internal static class CommonExtensionsNamespace
	{
	}
}

namespace PX.Objects.FS
{
	// The package imports PX.Objects.FS (Field Services) without using a type of it.
	internal static class FSNamespace
	{
	}
}
