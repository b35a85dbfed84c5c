// Stand-in for Acumatica: a report definition with its tables, fields and parameters (what formulas may name).
using System;
using System.Collections.Generic;

namespace PX.Reports.Controls
{
	public class Report
	{
		public ReportTableCollection Tables { get; } = new ReportTableCollection();
		public ReportParameterCollection Parameters { get; } = new ReportParameterCollection();
	}

	public class ReportTable
	{
		public ReportTable()
		{
		}

		public ReportTable(string name)
		{
			Name = name;
		}

		public string Name { get; set; }
		public ReportFieldCollection Fields { get; } = new ReportFieldCollection();
	}

	public class ReportField
	{
		public ReportField()
		{
		}

		public ReportField(string name)
		{
			Name = name;
		}

		public string Name { get; set; }
	}

	public class ReportParameter
	{
		public ReportParameter()
		{
		}

		public ReportParameter(string name)
		{
			Name = name;
		}

		public string Name { get; set; }
		public object DefaultValue { get; set; }
	}

	public class ReportTableCollection : List<ReportTable>
	{
		public ReportTable this[string name]
		{
			get { return Find(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase)); }
		}
	}

	public class ReportFieldCollection : List<ReportField>
	{
		public ReportField this[string name]
		{
			get { return Find(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase)); }
		}
	}

	public class ReportParameterCollection : List<ReportParameter>
	{
		public ReportParameter this[string name]
		{
			get { return Find(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)); }
		}
	}
}
