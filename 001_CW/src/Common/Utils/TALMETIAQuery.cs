/*
 * Pairs a BQL command with the list of arguments for its Required parameters.
 */
using System.Collections.Generic;

using PX.Data;

namespace AdvancedCommission.Common.Utils
{
	public class TALMETIAQuery
	{
		public BqlCommand bqlCommand;
		public List<object> parameters;

		public TALMETIAQuery(List<object> parameters)
		{
			this.parameters = parameters;
		}
	}
}
