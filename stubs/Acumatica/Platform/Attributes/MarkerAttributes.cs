// Stand-in for Acumatica: attributes that only mark DACs, views, actions and members (PXCacheName, PXHidden, PXButton, PXOverride, InjectDependency ...).
using System;

namespace PX.Data
{
	[AttributeUsage(AttributeTargets.Class)]
	public class PXCacheNameAttribute : Attribute
	{
		public PXCacheNameAttribute(string name)
		{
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
		public PXPrimaryGraphAttribute(Type type)
		{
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
		public PXFilterableAttribute(params Type[] tables)
		{
		}
	}

	public class PXImportAttribute : Attribute
	{
		public PXImportAttribute(Type primaryTable)
		{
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
