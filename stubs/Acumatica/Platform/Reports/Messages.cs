// Stand-in for Acumatica: localization of report and formula editor captions.
namespace PX.Reports
{
	public static class Messages
	{
		public static string GetLocal(string message)
		{
			return message;
		}
	}
}
