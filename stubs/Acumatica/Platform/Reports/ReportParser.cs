// Stand-in for Acumatica: the report formula parser (names checked against a report's tables and parameters) and aggregates.
using System;
using System.Collections.Generic;
using PX.Common.Parser;
using PX.Reports.Controls;

namespace PX.Reports.Parser
{
	public class ReportAggregateNode : ExpressionNode
	{
		private static readonly HashSet<string> aggregates = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
		{
			"Sum", "Count", "Avg", "Min", "Max", "First", "Last"
		};

		public ReportAggregateNode(string function, ExpressionNode argument, ParserContext context)
			: base(context)
		{
			Function = function;
			Argument = argument;
		}

		public string Function { get; }

		public ExpressionNode Argument { get; }

		public static bool IsAggregate(string name)
		{
			return name != null && aggregates.Contains(name);
		}

		public override object Eval(object row)
		{
			object value = Argument.Eval(row);
			if (string.Equals(Function, "Count", StringComparison.OrdinalIgnoreCase))
			{
				return value == null ? 0m : 1m;
			}
			return value;
		}
	}

	public class ReportNameNode : NameNode
	{
		public ReportNameNode(ExpressionNode node, string name, ParserContext context)
			: base(node, name, context)
		{
		}
	}

	public class ReportExprParser : ExpressionParser
	{
		private readonly Report report;

		public ReportExprParser(string text, Report report)
			: base(text)
		{
			this.report = report;
		}

		public static ExpressionNode ParseFormulaPanel(string formula, Report report)
		{
			return new ReportExprParser(formula, report).Parse();
		}

		protected override NameNode CreateNameNode(ExpressionNode node, string tokenString)
		{
			return new ReportNameNode(node, tokenString, Context);
		}

		protected override bool IsAggregate(string nodeName)
		{
			return ReportAggregateNode.IsAggregate(nodeName);
		}

		protected override void ValidateName(NameNode node, string tokenString)
		{
			string name = tokenString.Trim();
			if (name.StartsWith("@"))
			{
				if (report?.Parameters[name.Substring(1)] == null)
				{
					throw new ParserException(string.Format("The parameter '{0}' is not defined.", name));
				}
				return;
			}
			int dot = name.IndexOf('.');
			if (dot > 0 && report != null)
			{
				ReportTable table = report.Tables[name.Substring(0, dot)];
				if (table != null && (table.Fields[name.Substring(dot + 1)] != null || table.Fields[name] != null))
				{
					return;
				}
			}
			if (report?.Parameters[name] != null)
			{
				return;
			}
			throw new ParserException(string.Format("The field '[{0}]' is not found.", name));
		}
	}
}
