// Stand-in for Acumatica: the parser of generic inquiry formula columns ("=[Alias.Field] * 2"), over the formula language.
using System;
using PX.Common.Parser;

namespace PX.Data.Maintenance.GI
{
	internal sealed class GIFormulaParser : ExpressionParser
	{
		private readonly Func<object, string, object> getField;

		internal GIFormulaParser(string text, Func<object, string, object> getField)
			: base(text)
		{
			this.getField = getField;
		}

		protected override NameNode CreateNameNode(ExpressionNode node, string tokenString)
		{
			return new FieldNode(node, tokenString, Context, getField);
		}

		private sealed class FieldNode : NameNode
		{
			private readonly Func<object, string, object> getField;

			internal FieldNode(ExpressionNode node, string name, ParserContext context, Func<object, string, object> getField)
				: base(node, name, context)
			{
				this.getField = getField;
			}

			public override object Eval(object row)
			{
				return getField(row, Name);
			}
		}
	}
}
