// Stand-in for Acumatica: the formula expression parser's base types (context, nodes, parser exception).
using System;

namespace PX.Common.Parser
{
	public class ParserException : Exception
	{
		public ParserException(string message)
			: base(message)
		{
		}

		public ParserException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}

	public abstract class ParserContext
	{
		public virtual bool IsFunction(string name)
		{
			return false;
		}

		public virtual object CallFunction(string name, ExpressionNode[] arguments, object row)
		{
			throw new ParserException(string.Format("The function '{0}' is not known.", name));
		}
	}

	public abstract class ExpressionNode
	{
		protected ParserContext context;

		protected ExpressionNode(ParserContext context)
		{
			this.context = context;
		}

		public ParserContext Context
		{
			get { return context; }
		}

		public abstract object Eval(object row);
	}

	public class NameNode : ExpressionNode
	{
		public NameNode(ExpressionNode node, string name, ParserContext context)
			: base(context)
		{
			Name = name;
		}

		public string Name { get; }

		public override object Eval(object row)
		{
			throw new NotSupportedException();
		}

		public override string ToString()
		{
			return "[" + Name + "]";
		}
	}
}
