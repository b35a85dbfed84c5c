using AdvancedCommission.Expressions.Retrievals.Interfaces;
using CommonServiceLocator;
using PX.Common.Parser;
using PX.Reports.Parser;

namespace AdvancedCommission.Expressions
{
    public class CommissionExpressionParser : ExpressionParser
    {
        private CommissionExpressionParser(string text) : base(text)
        {
        }

        protected override ParserContext CreateContext() =>
            new CommissionExpressionContext(
                new CommissionEngine(
                    ServiceLocator
                        .Current
                        ?.GetInstance<IRetrievalFactory>()));

        protected override NameNode CreateNameNode(
            ExpressionNode node,
            string tokenString) =>
            new CommissionNameNode(node, tokenString, Context);

        protected override void ValidateName(
            NameNode node,
            string tokenString)
        {
        }

        protected override bool IsAggregate(string nodeName) =>
            ReportAggregateNode.IsAggregate(nodeName);

        public static new object Parse(string formula, object row)
        {
            if (formula.StartsWith("="))
                formula = formula.Substring(1);

            return new CommissionExpressionParser(formula).Parse().Eval(row);
        }
    }
}
