using System;
using PX.Common.Parser;

namespace AdvancedCommission.Expressions
{
    public class CommissionNameNode : NameNode
    {
        public bool IsAttribute { get; private set; }
        public CommissionObjectType ObjectName { get; private set; }
        public string FieldName { get; private set; }

        public CommissionNameNode(
            ExpressionNode node,
            string name,
            ParserContext context)
            : base(node, name, context)
        {
            var names = Name.Split('.');

            switch (names.Length)
            {
                case (2):
                    ProcessCommonEntity(names);
                    return;
                case (3):
                    ProcessAttribute(names);
                    return;
                default:
                    ProcessInvoiceLine();
                    return;
            }
        }

        private void ProcessInvoiceLine()
        {
            ObjectName = CommissionObjectType.ArTran;
            FieldName = Name;
        }

        private void ProcessCommonEntity(string[] names)
        {
            ObjectName = (CommissionObjectType)Enum.Parse(typeof(CommissionObjectType), names[0], true);

            if (names[1].Trim().EndsWith("_Attributes"))
            {
                IsAttribute = true;
                FieldName = names[1].Substring(0, names[1].Length - 11);
            }
            else
            {
                FieldName = names[1];
            }
        }

        private void ProcessAttribute(string[] names)
        {
            IsAttribute = true;
            ObjectName = (CommissionObjectType)Enum.Parse(typeof(CommissionObjectType), names[0], true);
            FieldName = names[2].Trim('[', ']').Trim();
        }

        public override object Eval(object row)
        {
            return ((CommissionExpressionContext)context).Evaluate(this, row);
        }
    }
}
