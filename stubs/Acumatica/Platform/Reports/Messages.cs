// Stand-in for Acumatica: localization of report and formula editor captions.
namespace PX.Reports
{
	public static class Messages
	{
		/// <summary>The localized text; the stand-in has one language, so the text is returned as given.</summary>
		public static string GetLocal(string message)
		{
			return message;
		}
	}
}
