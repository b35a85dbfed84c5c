// Stand-in for Acumatica: PXEventSubscriberAttribute (base of the field attributes) and PXAggregateAttribute.
using System;
using System.Collections.Generic;

namespace PX.Data
{
	/// <summary>
	/// Base of every field attribute. The cache gives each attribute its field (FieldName, FieldOrdinal, BqlTable), calls
	/// CacheAttached once per cache and raises to it the events of every IPX…Subscriber interface it implements.
	/// Per-cache and per-row copies are made with Clone.
	/// </summary>
	public abstract class PXEventSubscriberAttribute : Attribute
	{
		protected string _FieldName;
		protected int _FieldOrdinal = -1;
		protected Type _BqlTable;
		protected PXAttributeLevel _AttributeLevel = PXAttributeLevel.Type;

		/// <summary>Name of the DAC property the attribute is placed on.</summary>
		public string FieldName
		{
			get { return _FieldName; }
			set { _FieldName = value; }
		}

		/// <summary>Index of the field among the cache's fields.</summary>
		public int FieldOrdinal
		{
			get { return _FieldOrdinal; }
			set { _FieldOrdinal = value; }
		}

		/// <summary>The DAC (table) that declares the field.</summary>
		public Type BqlTable
		{
			get { return _BqlTable; }
			set { _BqlTable = value; }
		}

		public PXAttributeLevel AttributeLevel
		{
			get { return _AttributeLevel; }
		}

		/// <summary>Called once when the attribute is attached to a cache.</summary>
		public virtual void CacheAttached(PXCache sender)
		{
		}

		/// <summary>Copy of the attribute for a cache or for one row.</summary>
		public virtual PXEventSubscriberAttribute Clone(PXAttributeLevel attributeLevel)
		{
			PXEventSubscriberAttribute copy = (PXEventSubscriberAttribute)MemberwiseClone();
			copy._AttributeLevel = attributeLevel;
			return copy;
		}
	}

	/// <summary>An attribute made of other attributes; the cache attaches and raises events to each of them.</summary>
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
