// Stand-in for Acumatica: namespaces the package imports without using a type of them (PX.TM, PX.CS, PX.Data.EP).

namespace PX.TM
{
	// The package imports PX.TM without using a type of it.
	internal static class TMNamespace
	{
	}
}

namespace PX.CS
{
	// The package imports PX.CS without using a type of it.
	internal static class CSNamespace
	{
	}
}

namespace PX.Data.EP
{
	// The package imports PX.Data.EP without using a type of it.
	internal static class EPNamespace
	{
	}
}
