// Stand-in for Acumatica: classic BQL operands (Required, Optional, Current, constants) and the formula operands Default and Selector.
using System;

namespace PX.Data
{
	public abstract class BqlParameterBase : IBqlParameter, IBqlParameterNode
	{
		private int _index;

		int IBqlParameterNode.Index
		{
			get { return _index; }
			set { _index = value; }
		}

		Type IBqlParameterNode.Field
		{
			get { return ParameterField; }
		}

		internal abstract Type ParameterField { get; }

		void IBqlNode.Build(BqlBuilder builder)
		{
		}

		object IBqlValueNode.GetValue(BqlContext context)
		{
			object value;
			if (context.TryGetParameter(_index, out value))
				return value;
			return Missing(context);
		}

		internal abstract object Missing(BqlContext context);
	}

	public sealed class Required<TField> : BqlParameterBase
	{
		internal override Type ParameterField { get { return typeof(TField); } }

		internal override object Missing(BqlContext context)
		{
			return null;
		}
	}

	public sealed class Optional<TField> : BqlParameterBase
	{
		internal override Type ParameterField { get { return typeof(TField); } }

		internal override object Missing(BqlContext context)
		{
			return context.GetCurrentValue(typeof(TField), true);
		}
	}

	public sealed class Current<TField> : IBqlOperand, IBqlValueNode
	{
		void IBqlNode.Build(BqlBuilder builder)
		{
		}

		object IBqlValueNode.GetValue(BqlContext context)
		{
			return context.GetCurrentValue(typeof(TField), true);
		}
	}

	public sealed class Current2<TField> : IBqlOperand, IBqlValueNode
	{
		void IBqlNode.Build(BqlBuilder builder)
		{
		}

		object IBqlValueNode.GetValue(BqlContext context)
		{
			return context.GetCurrentValue(typeof(TField), false);
		}
	}

	public abstract class Constant<TValue> : IBqlOperand, IConstant<TValue>, IBqlValueNode
	{
		protected Constant(TValue value)
		{
			Value = value;
		}

		public TValue Value { get; }

		object IConstant.Value
		{
			get { return Value; }
		}

		void IBqlNode.Build(BqlBuilder builder)
		{
		}

		object IBqlValueNode.GetValue(BqlContext context)
		{
			return Value;
		}
	}

	public sealed class True : BQL.BqlBool.Constant<True>
	{
		public True() : base(true)
		{
		}
	}

	public sealed class False : BQL.BqlBool.Constant<False>
	{
		public False() : base(false)
		{
		}
	}

	public sealed class Zero : BQL.BqlInt.Constant<Zero>
	{
		public Zero() : base(0)
		{
		}
	}

	public sealed class Default<TField> : IBqlOperand
	{
	}

	public sealed class Selector<TKeyField, TForeignField> : IBqlOperand
	{
	}
}
