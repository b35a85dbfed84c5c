// Stand-in for Acumatica: the formula tokenizer (numbers, strings, [names], identifiers, operators).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace PX.Common.Parser
{
	internal enum TokenKind
	{
		Number,
		String,
		Name,
		Identifier,
		Operator,
		LeftParen,
		RightParen,
		Comma,
		End
	}

	internal sealed class Token
	{
		public Token(TokenKind kind, string text, object value, int position)
		{
			Kind = kind;
			Text = text;
			Value = value;
			Position = position;
		}

		public TokenKind Kind { get; }
		public string Text { get; }
		public object Value { get; }
		public int Position { get; }

		public bool Is(TokenKind kind, string text)
		{
			return Kind == kind && string.Equals(Text, text, StringComparison.OrdinalIgnoreCase);
		}

		public bool IsOperator(string text)
		{
			return Is(TokenKind.Operator, text);
		}

		public bool IsWord(string text)
		{
			return Is(TokenKind.Identifier, text);
		}
	}

	internal static class Tokenizer
	{
		private static readonly string[] operators = { "<>", "<=", ">=", "==", "!=", "&&", "||", "+", "-", "*", "/", "%", "=", "<", ">", "&", "!" };

		public static List<Token> Tokenize(string text)
		{
			var tokens = new List<Token>();
			int i = 0;
			while (i < text.Length)
			{
				char c = text[i];
				if (char.IsWhiteSpace(c))
				{
					i++;
					continue;
				}
				int start = i;
				if (char.IsDigit(c) || (c == '.' && i + 1 < text.Length && char.IsDigit(text[i + 1])))
				{
					while (i < text.Length && char.IsDigit(text[i]))
					{
						i++;
					}
					if (i < text.Length && text[i] == '.')
					{
						i++;
						while (i < text.Length && char.IsDigit(text[i]))
						{
							i++;
						}
					}
					if (i < text.Length && (text[i] == 'e' || text[i] == 'E'))
					{
						int mark = i;
						i++;
						if (i < text.Length && (text[i] == '+' || text[i] == '-'))
						{
							i++;
						}
						if (i < text.Length && char.IsDigit(text[i]))
						{
							while (i < text.Length && char.IsDigit(text[i]))
							{
								i++;
							}
						}
						else
						{
							i = mark;
						}
					}
					string number = text.Substring(start, i - start);
					decimal value;
					if (!decimal.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
					{
						throw new ParserException(string.Format("Invalid number '{0}' at position {1}.", number, start + 1));
					}
					tokens.Add(new Token(TokenKind.Number, number, value, start));
				}
				else if (c == '\'' || c == '"')
				{
					var sb = new StringBuilder();
					i++;
					bool closed = false;
					while (i < text.Length)
					{
						if (text[i] == c)
						{
							if (i + 1 < text.Length && text[i + 1] == c)
							{
								sb.Append(c);
								i += 2;
								continue;
							}
							i++;
							closed = true;
							break;
						}
						sb.Append(text[i]);
						i++;
					}
					if (!closed)
					{
						throw new ParserException(string.Format("The string starting at position {0} is not closed.", start + 1));
					}
					tokens.Add(new Token(TokenKind.String, text.Substring(start, i - start), sb.ToString(), start));
				}
				else if (c == '[')
				{
					int depth = 0;
					while (i < text.Length)
					{
						if (text[i] == '[')
						{
							depth++;
						}
						else if (text[i] == ']')
						{
							depth--;
							if (depth == 0)
							{
								break;
							}
						}
						i++;
					}
					if (i >= text.Length)
					{
						throw new ParserException(string.Format("The name starting at position {0} has no closing ']'.", start + 1));
					}
					string name = text.Substring(start + 1, i - start - 1).Trim();
					i++;
					if (name.Length == 0)
					{
						throw new ParserException(string.Format("Empty name at position {0}.", start + 1));
					}
					tokens.Add(new Token(TokenKind.Name, name, name, start));
				}
				else if (char.IsLetter(c) || c == '_' || c == '@')
				{
					i++;
					while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_' || text[i] == '.'))
					{
						i++;
					}
					string word = text.Substring(start, i - start);
					if (word == "@")
					{
						throw new ParserException(string.Format("A parameter name is expected after '@' at position {0}.", start + 1));
					}
					tokens.Add(new Token(TokenKind.Identifier, word, word, start));
				}
				else if (c == '(')
				{
					i++;
					tokens.Add(new Token(TokenKind.LeftParen, "(", null, start));
				}
				else if (c == ')')
				{
					i++;
					tokens.Add(new Token(TokenKind.RightParen, ")", null, start));
				}
				else if (c == ',')
				{
					i++;
					tokens.Add(new Token(TokenKind.Comma, ",", null, start));
				}
				else
				{
					string op = null;
					foreach (string candidate in operators)
					{
						if (string.CompareOrdinal(text, i, candidate, 0, candidate.Length) == 0)
						{
							op = candidate;
							break;
						}
					}
					if (op == null)
					{
						throw new ParserException(string.Format("Unexpected character '{0}' at position {1}.", c, start + 1));
					}
					i += op.Length;
					tokens.Add(new Token(TokenKind.Operator, op, null, start));
				}
			}
			tokens.Add(new Token(TokenKind.End, string.Empty, null, text.Length));
			return tokens;
		}
	}
}
