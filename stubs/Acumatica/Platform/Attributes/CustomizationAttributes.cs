// Stand-in for Acumatica: attributes of CacheAttached handlers that change a field's attributes (merge, customize, remove).
using System;

namespace PX.Data
{
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
	public class PXMergeAttributesAttribute : Attribute
	{
		public MergeMethod Method { get; set; } = MergeMethod.Replace;
	}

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
