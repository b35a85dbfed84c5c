/*
 * Joins each entry of a PXOuterException's InnerFields with the InnerMessages entry at the same
 * index, as " field: message", into one string.
 */
using PX.Data;

namespace AdvancedCommission.Common.Utils
{
	public class CWACPXOuterExceptionHelper
	{
		public static string GetFieldsErrorMsg(PXOuterException pxOuterException)
		{
			string msg = string.Empty;
			int index = 0;
			foreach (string field in pxOuterException.InnerFields)
			{
				msg = msg + " " + field + ": " + pxOuterException.InnerMessages[index];
				index++;
			}

			return msg;
		}
	}
}
