// Stand-in for Acumatica: the formula expression parser (a recursive-descent parser over the formula tokens).
using System;
using System.Collections.Generic;
using PX.Reports.Parser;

namespace PX.Common.Parser
{
	public abstract class ExpressionParser
	{
		private readonly string text;
		private ParserContext parserContext;
		private List<Token> tokens;
		private int position;
		private ExpressionNode currentCall;

		protected ExpressionParser(string text)
		{
			this.text = text;
		}

		public string Text
		{
			get { return text; }
		}

		protected ParserContext Context
		{
			get
			{
				if (parserContext == null)
				{
					parserContext = CreateContext();
				}
				return parserContext;
			}
		}

		protected virtual ParserContext CreateContext()
		{
			return new ExpressionContext();
		}

		protected virtual NameNode CreateNameNode(ExpressionNode node, string tokenString)
		{
			return new NameNode(node, tokenString, Context);
		}

		protected virtual void ValidateName(NameNode node, string tokenString)
		{
		}

		protected virtual bool IsAggregate(string nodeName)
		{
			return false;
		}

		protected virtual ExpressionNode CreateAggregateNode(string name, ExpressionNode argument)
		{
			return new ReportAggregateNode(name, argument, Context);
		}

		public ExpressionNode Parse()
		{
			if (string.IsNullOrWhiteSpace(text))
			{
				throw new ParserException("The expression is empty.");
			}
			tokens = Tokenizer.Tokenize(text);
			position = 0;
			currentCall = null;
			ExpressionNode result = ParseOr();
			if (Current.Kind != TokenKind.End)
			{
				throw Unexpected(Current);
			}
			return result;
		}

		#region Grammar

		private Token Current
		{
			get { return tokens[position]; }
		}

		private Token Next()
		{
			Token token = tokens[position];
			if (token.Kind != TokenKind.End)
			{
				position++;
			}
			return token;
		}

		private static ParserException Unexpected(Token token)
		{
			if (token.Kind == TokenKind.End)
			{
				return new ParserException("Unexpected end of the expression.");
			}
			return new ParserException(string.Format("Unexpected '{0}' at position {1}.", token.Text, token.Position + 1));
		}

		private ExpressionNode ParseBinary(Func<ExpressionNode> operand, Func<Token, BinaryOperator?> match)
		{
			ExpressionNode left = operand();
			for (BinaryOperator? op = match(Current); op != null; op = match(Current))
			{
				Next();
				left = new BinaryNode(op.Value, left, operand(), Context);
			}
			return left;
		}

		private ExpressionNode ParseOr() => ParseBinary(ParseAnd, t => t.IsWord("Or") || t.IsOperator("||") ? BinaryOperator.Or : (BinaryOperator?)null);

		private ExpressionNode ParseAnd() => ParseBinary(ParseNot, t => t.IsWord("And") || t.IsOperator("&&") ? BinaryOperator.And : (BinaryOperator?)null);

		private ExpressionNode ParseNot()
		{
			if (Current.IsWord("Not") || Current.IsOperator("!"))
			{
				Next();
				return new UnaryNode(UnaryOperator.Not, ParseNot(), Context);
			}
			return ParseComparison();
		}

		private ExpressionNode ParseComparison() => ParseBinary(ParseAdditive, t =>
			t.IsOperator("=") || t.IsOperator("==") ? BinaryOperator.Equal :
			t.IsOperator("<>") || t.IsOperator("!=") ? BinaryOperator.NotEqual :
			t.IsOperator("<") ? BinaryOperator.Less :
			t.IsOperator("<=") ? BinaryOperator.LessOrEqual :
			t.IsOperator(">") ? BinaryOperator.Greater :
			t.IsOperator(">=") ? BinaryOperator.GreaterOrEqual : (BinaryOperator?)null);

		private ExpressionNode ParseAdditive() => ParseBinary(ParseMultiplicative, t =>
			t.IsOperator("+") ? BinaryOperator.Add :
			t.IsOperator("-") ? BinaryOperator.Subtract :
			t.IsOperator("&") ? BinaryOperator.Concat : (BinaryOperator?)null);

		private ExpressionNode ParseMultiplicative() => ParseBinary(ParseUnary, t =>
			t.IsOperator("*") ? BinaryOperator.Multiply :
			t.IsOperator("/") ? BinaryOperator.Divide :
			t.IsOperator("%") || t.IsWord("Mod") ? BinaryOperator.Modulo : (BinaryOperator?)null);

		private ExpressionNode ParseUnary()
		{
			if (Current.IsOperator("-"))
			{
				Next();
				return new UnaryNode(UnaryOperator.Negate, ParseUnary(), Context);
			}
			if (Current.IsOperator("+"))
			{
				Next();
				return ParseUnary();
			}
			return ParsePrimary();
		}

		private ExpressionNode ParsePrimary()
		{
			Token token = Next();
			switch (token.Kind)
			{
				case TokenKind.Number:
				case TokenKind.String:
					return new ConstantNode(token.Value, Context);
				case TokenKind.LeftParen:
					{
						ExpressionNode inner = ParseOr();
						Expect(TokenKind.RightParen, ")");
						return inner;
					}
				case TokenKind.Name:
					return MakeName(token.Text);
				case TokenKind.Identifier:
					if (Current.Kind == TokenKind.LeftParen)
					{
						return ParseCall(token);
					}
					if (token.IsWord("True"))
					{
						return new ConstantNode(true, Context);
					}
					if (token.IsWord("False"))
					{
						return new ConstantNode(false, Context);
					}
					if (token.IsWord("Null") || token.IsWord("Nothing"))
					{
						return new ConstantNode(null, Context);
					}
					if (IsKeyword(token.Text))
					{
						throw Unexpected(token);
					}
					return MakeName(token.Text);
				default:
					throw Unexpected(token);
			}
		}

		private static bool IsKeyword(string word)
		{
			return string.Equals(word, "And", StringComparison.OrdinalIgnoreCase)
				|| string.Equals(word, "Or", StringComparison.OrdinalIgnoreCase)
				|| string.Equals(word, "Not", StringComparison.OrdinalIgnoreCase)
				|| string.Equals(word, "Mod", StringComparison.OrdinalIgnoreCase);
		}

		private ExpressionNode MakeName(string name)
		{
			NameNode node = CreateNameNode(currentCall, name);
			ValidateName(node, name);
			return node;
		}

		private ExpressionNode ParseCall(Token nameToken)
		{
			string name = nameToken.Text;
			bool aggregate = IsAggregate(name);
			if (!aggregate && !Context.IsFunction(name))
			{
				throw new ParserException(string.Format("The function '{0}' at position {1} is not known.", name, nameToken.Position + 1));
			}
			var call = new FunctionNode(name, Context);
			ExpressionNode outerCall = currentCall;
			currentCall = call;
			var arguments = new List<ExpressionNode>();
			Expect(TokenKind.LeftParen, "(");
			if (Current.Kind != TokenKind.RightParen)
			{
				arguments.Add(ParseOr());
				while (Current.Kind == TokenKind.Comma)
				{
					Next();
					arguments.Add(ParseOr());
				}
			}
			Expect(TokenKind.RightParen, ")");
			currentCall = outerCall;
			if (aggregate)
			{
				if (arguments.Count == 1)
				{
					return CreateAggregateNode(name, arguments[0]);
				}
				if (!Context.IsFunction(name))
				{
					throw new ParserException(string.Format("The aggregate '{0}' at position {1} takes one argument.", name, nameToken.Position + 1));
				}
			}
			call.Arguments = arguments.ToArray();
			return call;
		}

		private void Expect(TokenKind kind, string text)
		{
			Token token = Current;
			if (token.Kind != kind)
			{
				if (token.Kind == TokenKind.End)
				{
					throw new ParserException(string.Format("'{0}' is expected at the end of the expression.", text));
				}
				throw new ParserException(string.Format("'{0}' is expected at position {1}, found '{2}'.", text, token.Position + 1, token.Text));
			}
			Next();
		}

		#endregion
	}
}
