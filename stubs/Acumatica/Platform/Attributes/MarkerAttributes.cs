// Stand-in for Acumatica: attributes that only mark DACs, views, actions and members (PXCacheName, PXHidden, PXButton, PXOverride, InjectDependency ...).
using System;

namespace PX.Data
{
	/// <summary>The user-friendly name of a DAC.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class PXCacheNameAttribute : Attribute
	{
		protected string _Name;

		public PXCacheNameAttribute(string name)
		{
			_Name = name;
		}

		public string Name
		{
			get { return _Name; }
		}

		public virtual string GetName()
		{
			return _Name;
		}
	}

	/// <summary>Hides a DAC, view or field from the UI and the API.</summary>
	public class PXHiddenAttribute : Attribute
	{
	}

	/// <summary>A DAC that has no database table (on a DAC or on a view whose rows are virtual).</summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Property)]
	public class PXVirtualDACAttribute : Attribute
	{
	}

	/// <summary>A cache or graph extension the platform does not create by itself.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class PXNonInstantiatedExtensionAttribute : Attribute
	{
	}

	/// <summary>The graph (screen) that edits rows of the DAC.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class PXPrimaryGraphAttribute : Attribute
	{
		protected Type _Graph;

		public PXPrimaryGraphAttribute(Type type)
		{
			_Graph = type;
		}

		public Type Graph
		{
			get { return _Graph; }
		}
	}

	/// <summary>Marks a field as describing the row.</summary>
	public class PXFieldDescriptionAttribute : Attribute
	{
	}

	/// <summary>Excludes a view from the copy and paste of a document.</summary>
	public class PXCopyPasteHiddenViewAttribute : Attribute
	{
	}

	/// <summary>Makes the view check its Current row.</summary>
	public class PXCheckCurrentAttribute : Attribute
	{
	}

	/// <summary>Lets the user filter a view's grid, optionally on the given DACs' fields.</summary>
	public class PXFilterableAttribute : Attribute
	{
		protected Type[] _Tables;

		public PXFilterableAttribute(params Type[] tables)
		{
			_Tables = tables ?? new Type[0];
		}

		public Type[] Tables
		{
			get { return _Tables; }
		}
	}

	/// <summary>Lets the user import rows into a view from a file; primaryTable is the screen's primary DAC.</summary>
	public class PXImportAttribute : Attribute
	{
		protected Type _PrimaryTable;

		public PXImportAttribute(Type primaryTable)
		{
			_PrimaryTable = primaryTable;
		}

		public Type PrimaryTable
		{
			get { return _PrimaryTable; }
		}
	}

	/// <summary>The button of an action: image, tooltip and special kind.</summary>
	public class PXButtonAttribute : PXEventSubscriberAttribute
	{
		public string ImageKey { get; set; }

		public string Tooltip { get; set; }

		public PXSpecialButtonType SpecialType { get; set; }
	}

	/// <summary>A graph extension method that overrides the base graph's method of the same name and signature.</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class PXOverrideAttribute : Attribute
	{
	}

	/// <summary>A property the host fills from the dependency container when it creates the graph or extension.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class InjectDependencyAttribute : Attribute
	{
	}
}
