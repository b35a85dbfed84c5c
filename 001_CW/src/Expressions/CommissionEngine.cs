using AdvancedCommission.Expressions.Retrievals.Interfaces;

namespace AdvancedCommission.Expressions
{
    public sealed class CommissionEngine
    {
        private readonly IRetrievalFactory retrievalFactory;

        public CommissionEngine(IRetrievalFactory retrievalFactory) 
            => this.retrievalFactory = retrievalFactory;

        public object Evaluate(
            CommissionObjectType objectName,
            string fieldName,
            string attribute,
            object row) =>
            retrievalFactory
                .GetRetrieval(objectName)
                .Retrieve(fieldName, attribute, row);
    }
}
