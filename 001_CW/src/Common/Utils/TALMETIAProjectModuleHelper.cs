using PX.Data;
using PX.Objects.CS.FeaturesSet;

using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Graphs;

namespace AdvancedCommission.Common.Utils
{
	/// <summary>
	/// Provides helper methods for integrating with the Project Management module
	/// within the Advanced Commission system. It determines whether the Project module
	/// is installed and whether the extension should be activated based on the commission setup.
	/// </summary>
	public sealed class TALMETIAProjectModuleHelper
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
		/// Determines whether the extension can be activated based on project integration settings.
		/// </summary>
		/// <returns>True if the extension is enabled and the project module is installed; otherwise, false.</returns>
		public static bool CanActivateExtension()
		{
			if (PXAccess.FeatureInstalled<projectModule>())
			{
				Graph.Clear();
				TALMETIACommissionSetup setup = (TALMETIACommissionSetup)PXSelect<TALMETIACommissionSetup>.Select(Graph);
				if (setup != null)
				{
					return setup.EnableCommissionsFromProjects == true;
				}
				return false;
			}
			return false;
		}
	}
}
