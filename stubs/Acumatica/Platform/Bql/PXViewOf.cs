// Stand-in for Acumatica: PXViewOf<T>.BasedOn<TSelect>.Config, the configuration of a view over a fluent statement.
using System;

namespace PX.Data
{
	public static class PXViewOf<TTable>
		where TTable : class, IBqlTable, new()
	{
		public static class BasedOn<TSelect>
			where TSelect : BqlCommand, new()
		{
			public sealed class Config
			{
				public sealed class Select : PXResultset<TTable>
				{
					public Select(PXGraph graph, params object[] parameters)
						: base(PXSelectBase<TTable>.RunStatic(graph, new TSelect(), false, null, parameters))
					{
					}
				}
			}
		}
	}
}
