// Stand-in for Acumatica: MatchWithPayGroup<Field>, the condition keeping the pay groups the user may work with.
using PX.Data;

namespace PX.Objects.PR
{
	/// <summary>
	/// Keeps the rows whose pay group (in Field) the user may work with. The stand-in keeps no pay group
	/// restrictions for users, so no row is restricted.
	/// </summary>
	public sealed class MatchWithPayGroup<Field> : IBqlWhere, IBqlUnary, IBqlConditionNode
		where Field : IBqlField
	{
		void IBqlNode.Build(BqlBuilder builder)
		{
		}

		bool IBqlConditionNode.Verify(BqlContext context)
		{
			return true;
		}
	}
}
