// Stand-in for Acumatica: PXBuildManager (System.Web.Compilation), whose SortExtensions hook orders graph extensions.
using System;
using System.Collections.Generic;

namespace System.Web.Compilation
{
	public static class PXBuildManager
	{
		public static event Action<List<Type>> SortExtensions;

		internal static void RaiseSortExtensions(List<Type> extensions)
		{
			SortExtensions?.Invoke(extensions);
		}
	}
}
