// Stand-in for Acumatica: the formula expression parser's base types (context, nodes, parser exception).
using System;

namespace PX.Common.Parser
{
	/// <summary>An error in a formula: a wrong token, an unknown name or function, a missing bracket.</summary>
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

	/// <summary>What a parser knows besides the text: the functions a formula may call.</summary>
	public abstract class ParserContext
	{
		/// <summary>Whether a function of that name (ignoring case) exists.</summary>
		public virtual bool IsFunction(string name)
		{
			return false;
		}

		/// <summary>Calls the function with its argument nodes (evaluated by the function as it needs them).</summary>
		public virtual object CallFunction(string name, ExpressionNode[] arguments, object row)
		{
			throw new ParserException(string.Format("The function '{0}' is not known.", name));
		}
	}

	/// <summary>A node of a parsed formula.</summary>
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

		/// <summary>The value of the node for the row.</summary>
		public abstract object Eval(object row);
	}

	/// <summary>A name in a formula ([Table.Field], a bare field name or @Parameter); the parser creates it through CreateNameNode.</summary>
	public class NameNode : ExpressionNode
	{
		/// <param name="node">The function call the name is an argument of, or null.</param>
		/// <param name="name">The name without its outer square brackets.</param>
		/// <param name="context">The parser's context.</param>
		public NameNode(ExpressionNode node, string name, ParserContext context)
			: base(context)
		{
			Node = node;
			Name = name;
		}

		public ExpressionNode Node { get; }

		public string Name { get; }

		/// <summary>A plain name has no source of values; parsers that evaluate names create their own name nodes.</summary>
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
