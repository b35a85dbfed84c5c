/*
 * Holds failure details for a commission run: the failed commission rows and an error message,
 * both keyed by the same nullable integer.
 */
using AdvancedCommission.CW.DAC;
using System.Collections.Generic;

namespace AdvancedCommission.Common.Utils
{
	internal class TALMETIACommissionProcessLog
	{
		public Dictionary<int?, List<TALMETIACommission>> FailedCommissions { get; set; }
		public Dictionary<int?, string> ErrorLog { get; set; }
		public TALMETIACommissionProcessLog()
		{
			FailedCommissions = new Dictionary<int?, List<TALMETIACommission>>();
			ErrorLog = new Dictionary<int?, string>();
		}
	}
}
