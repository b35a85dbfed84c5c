using PX.Common.Parser;

namespace AdvancedCommission.Expressions
{
    public class CommissionExpressionContext : ExpressionContext
    {
        private readonly CommissionEngine commissionEngine;

        public CommissionExpressionContext(CommissionEngine commissionEngine) =>
            this.commissionEngine = commissionEngine;

        public object Evaluate(CommissionNameNode node, object row) =>
            node.IsAttribute
                ? commissionEngine.Evaluate(node.ObjectName, null, node.FieldName, row)
                : commissionEngine.Evaluate(node.ObjectName, node.FieldName, null, row);
    }
}
