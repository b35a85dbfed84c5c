/*
 * Reports whether contract commissions are enabled by reading TALMETIACommissionSetup through one
 * setup graph cached per thread. The graph is cleared before each read, and a missing setup row
 * counts as disabled.
 */
using PX.Data;

using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Graphs;

namespace AdvancedCommission.Common.Utils
{
	public sealed class TALMETIAContractsModuleHelper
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

		public static bool CanActivateExtension()
		{
			Graph.Clear();
			TALMETIACommissionSetup setup = (TALMETIACommissionSetup)PXSelect<TALMETIACommissionSetup>.Select(Graph);
			if (setup != null)
			{
				return setup.EnableCommissionsFromContracts == true;
			}
			return false;
		}
	}
}
