// Stand-in for Acumatica: PXViewOf<T>.BasedOn<TSelect>.Config, the configuration of a view over a fluent statement.
using System;

namespace PX.Data
{
	/// <summary>Configuration of a view of DAC TTable over a statement: PXViewOf&lt;T&gt;.BasedOn&lt;TSelect&gt;.Config
	/// is the TConfig of PXSelectBase&lt;T, TConfig&gt;.</summary>
	public static class PXViewOf<TTable>
		where TTable : class, IBqlTable, new()
	{
		public static class BasedOn<TSelect>
			where TSelect : BqlCommand, new()
		{
			public sealed class Config
			{
				/// <summary>Runs the statement once: <c>new PXViewOf&lt;T&gt;.BasedOn&lt;S&gt;.Config.Select(graph, parameters)</c>;
				/// the result converts to the first row (or null).</summary>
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
