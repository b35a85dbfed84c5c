// Stand-in for Acumatica: the parser of generic inquiry formula columns ("=[Alias.Field] * 2"), over the formula language.
using System;
using PX.Common.Parser;

namespace PX.Data.Maintenance.GI
{
	/// <summary>Parses a formula of a generic inquiry result column; its names [Alias.Field] read the joined row.</summary>
	internal sealed class GIFormulaParser : ExpressionParser
	{
		private readonly Func<object, string, object> getField;

		/// <param name="text">The formula without its leading "=".</param>
		/// <param name="getField">Reads the field "Alias.Field" of the row the formula is evaluated for.</param>
		internal GIFormulaParser(string text, Func<object, string, object> getField)
			: base(text)
		{
			this.getField = getField;
		}

		protected override NameNode CreateNameNode(ExpressionNode node, string tokenString)
		{
			return new FieldNode(node, tokenString, Context, getField);
		}

		/// <summary>A [Alias.Field] name of a formula.</summary>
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
