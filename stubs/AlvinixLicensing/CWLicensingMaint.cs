// Stand-in for the AlvinixLicensing library: the licence check always refuses (no key, setting, date or switch changes that).
using PX.Data;

namespace AlvinixLicensing
{
	public static class CWLicensingMaint
	{
		public static bool CheckLicense(PXGraph graph, string pkg, string version)
		{
			return false;
		}
	}
}
