using PX.Data;

namespace AdvancedCommission.Common.Utils
{
	public class CWACPXOuterExceptionHelper
	{
		public static string GetFieldsErrorMsg(PXOuterException pxOuterExeception)
		{
			string msg = string.Empty;
			int index = 0;
			foreach (string field in pxOuterExeception.InnerFields)
			{
				msg = msg + " " + field + ": " + pxOuterExeception.InnerMessages[index];
				index++;
			}

			return msg;
		}
	}
}
