// Stand-in for Acumatica: PXEventSubscriberAttribute (base of the field attributes) and PXAggregateAttribute.
using System;
using System.Collections.Generic;

namespace PX.Data
{
	public abstract class PXEventSubscriberAttribute : Attribute
	{
		protected string _FieldName;
		protected int _FieldOrdinal = -1;
		protected Type _BqlTable;
		public string FieldName
		{
			get { return _FieldName; }
			set { _FieldName = value; }
		}

		public int FieldOrdinal
		{
			get { return _FieldOrdinal; }
			set { _FieldOrdinal = value; }
		}

		public Type BqlTable
		{
			get { return _BqlTable; }
			set { _BqlTable = value; }
		}

		public virtual void CacheAttached(PXCache sender)
		{
		}

		public virtual PXEventSubscriberAttribute Clone(PXAttributeLevel attributeLevel)
		{
			return (PXEventSubscriberAttribute)MemberwiseClone();
		}
	}

	public class PXAggregateAttribute : PXEventSubscriberAttribute
	{
		protected List<PXEventSubscriberAttribute> _Attributes = new List<PXEventSubscriberAttribute>();

		public List<PXEventSubscriberAttribute> GetAggregatedAttributes()
		{
			return _Attributes;
		}

		public override void CacheAttached(PXCache sender)
		{
			base.CacheAttached(sender);
			foreach (PXEventSubscriberAttribute attribute in _Attributes)
			{
				attribute.FieldName = FieldName;
				attribute.FieldOrdinal = FieldOrdinal;
				attribute.BqlTable = BqlTable;
				attribute.CacheAttached(sender);
			}
		}

		public override PXEventSubscriberAttribute Clone(PXAttributeLevel attributeLevel)
		{
			PXAggregateAttribute copy = (PXAggregateAttribute)base.Clone(attributeLevel);
			copy._Attributes = new List<PXEventSubscriberAttribute>();
			foreach (PXEventSubscriberAttribute attribute in _Attributes)
			{
				copy._Attributes.Add(attribute.Clone(attributeLevel));
			}
			return copy;
		}
	}
}
