// Stand-in for Acumatica: MatchWithPayGroup<Field>, the condition keeping the pay groups the user may work with.
using PX.Data;

namespace PX.Objects.PR
{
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
