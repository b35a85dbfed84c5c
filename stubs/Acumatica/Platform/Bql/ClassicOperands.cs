// Stand-in for Acumatica: classic BQL operands (Required, Optional, Current, constants) and the formula operands Default and Selector.
using System;

namespace PX.Data
{
	/// <summary>Base of the statement parameters: each takes the value passed at its position.</summary>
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

		/// <summary>The value when the caller passed no parameter at this position.</summary>
		internal abstract object Missing(BqlContext context);
	}

	/// <summary>A parameter that must be passed; null when it is not.</summary>
	public sealed class Required<TField> : BqlParameterBase
	{
		internal override Type ParameterField { get { return typeof(TField); } }

		internal override object Missing(BqlContext context)
		{
			return null;
		}
	}

	/// <summary>A parameter; when it is not passed, the field's value in the current row (or its default).</summary>
	public sealed class Optional<TField> : BqlParameterBase
	{
		internal override Type ParameterField { get { return typeof(TField); } }

		internal override object Missing(BqlContext context)
		{
			return context.GetCurrentValue(typeof(TField), true);
		}
	}

	/// <summary>A parameter; when it is not passed, the field's value in the current row (null without one).</summary>
	public sealed class Optional2<TField> : BqlParameterBase
	{
		internal override Type ParameterField { get { return typeof(TField); } }

		internal override object Missing(BqlContext context)
		{
			return context.GetCurrentValue(typeof(TField), false);
		}
	}

	/// <summary>The field's value in its cache's current row; its default value when there is no current row.</summary>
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

	/// <summary>The field's value in its cache's current row; null when there is no current row.</summary>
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

	/// <summary>A classic constant: <c>class x : Constant&lt;string&gt; { public x() : base("X") { } }</c>.</summary>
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

	/// <summary>The boolean constant true.</summary>
	public sealed class True : BQL.BqlBool.Constant<True>
	{
		public True() : base(true)
		{
		}
	}

	/// <summary>The boolean constant false.</summary>
	public sealed class False : BQL.BqlBool.Constant<False>
	{
		public False() : base(false)
		{
		}
	}

	/// <summary>The integer constant 0.</summary>
	public sealed class Zero : BQL.BqlInt.Constant<Zero>
	{
		public Zero() : base(0)
		{
		}
	}

	/// <summary>Formula operand of PXFormula: the field is defaulted again when the given fields change.</summary>
	public sealed class Default<TField> : IBqlOperand
	{
	}

	/// <summary>Formula operand of PXFormula: the foreign field of the row the key field's selector points to.</summary>
	public sealed class Selector<TKeyField, TForeignField> : IBqlOperand
	{
	}
}
