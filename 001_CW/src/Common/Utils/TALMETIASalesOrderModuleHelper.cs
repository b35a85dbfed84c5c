using PX.Data;

using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Graphs;

namespace AdvancedCommission.Common.Utils
{
	/// <summary>
	/// Contains helper methods related to the Sales Order module within the Commission system.
	/// These methods allow for determining whether the sales order commission extension is active
	/// based on setup configuration.
	/// </summary>
	public sealed class TALMETIASalesOrderModuleHelper
	{
		[System.ThreadStatic]
		private static TALMETIACommissionSetupMaint _Graph;
		public static TALMETIACommissionSetupMaint Graph
		{
			get
			{
				if (_Graph == null)
				{
					_Graph = PXGraph.CreateInstance<TALMETIACommissionSetupMaint>();
				}
				else
				{
					return _Graph;
				}
				return _Graph;
			}
		}

		/// <summary>
		/// Determines whether the sales order commission extension is enabled in the settings.
		/// </summary>
		/// <returns>True if enabled, otherwise false.</returns>
		public static bool CanActivateExtension()
		{
			Graph.Clear();
			TALMETIACommissionSetup setup = (TALMETIACommissionSetup)PXSelect<TALMETIACommissionSetup>.Select(Graph);
			if (setup != null)
			{
				return setup.EnableCommissionsFromSO == true;
			}
			return false;
		}
	}
}
