// Stand-in for Acumatica: attributes of CacheAttached handlers that change a field's attributes (merge, customize, remove).
using System;

namespace PX.Data
{
	/// <summary>How the attributes on a CacheAttached handler combine with the field's attributes (default: replace them).</summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
	public class PXMergeAttributesAttribute : Attribute
	{
		public MergeMethod Method { get; set; } = MergeMethod.Replace;
	}

	/// <summary>Sets a property of the field's attribute of the given type.</summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = true)]
	public class PXCustomizeBaseAttributeAttribute : Attribute
	{
		protected Type _AttributeType;
		protected string _PropertyName;
		protected object _Value;

		public PXCustomizeBaseAttributeAttribute(Type attributeType, string propertyName, object value)
		{
			_AttributeType = attributeType;
			_PropertyName = propertyName;
			_Value = value;
		}

		public Type AttributeType
		{
			get { return _AttributeType; }
		}

		public string PropertyName
		{
			get { return _PropertyName; }
		}

		public object Value
		{
			get { return _Value; }
		}
	}

	/// <summary>Removes the field's attributes of the given type (and of its subclasses).</summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = true)]
	public class PXRemoveBaseAttributeAttribute : Attribute
	{
		protected Type _AttributeType;

		public PXRemoveBaseAttributeAttribute(Type attributeType)
		{
			_AttributeType = attributeType;
		}

		public Type AttributeType
		{
			get { return _AttributeType; }
		}
	}
}
