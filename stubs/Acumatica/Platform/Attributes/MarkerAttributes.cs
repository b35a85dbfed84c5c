// Stand-in for Acumatica: attributes that only mark DACs, views, actions and members (PXCacheName, PXHidden, PXButton, PXOverride, InjectDependency ...).
using System;

namespace PX.Data
{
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

	public class PXHiddenAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Property)]
	public class PXVirtualDACAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class PXNonInstantiatedExtensionAttribute : Attribute
	{
	}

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

	public class PXFieldDescriptionAttribute : Attribute
	{
	}

	public class PXCopyPasteHiddenViewAttribute : Attribute
	{
	}

	public class PXCheckCurrentAttribute : Attribute
	{
	}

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

	public class PXButtonAttribute : PXEventSubscriberAttribute
	{
		public string ImageKey { get; set; }

		public string Tooltip { get; set; }

		public PXSpecialButtonType SpecialType { get; set; }
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class PXOverrideAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class InjectDependencyAttribute : Attribute
	{
	}
}
