// Stand-in for Acumatica: the marker interfaces of BQL (fields, operands, conditions, joins, sorts, commands, data types).
using System;

namespace PX.Data
{
	/// <summary>Any BQL element.</summary>
	public interface IBqlCreator
	{
	}

	/// <summary>A value inside a BQL statement: a field, a constant, a parameter.</summary>
	public interface IBqlOperand : IBqlCreator
	{
	}

	/// <summary>A field of a DAC, declared as a nested abstract class of the DAC.</summary>
	public interface IBqlField : IBqlOperand
	{
	}

	/// <summary>A parameter of a statement: Required, Optional, P.As...</summary>
	public interface IBqlParameter : IBqlOperand
	{
	}

	/// <summary>The comparison part of a classic condition: Equal, Greater, IsNull, In ...</summary>
	public interface IBqlComparison : IBqlCreator
	{
	}

	/// <summary>A condition (Where, Where2, a fluent condition).</summary>
	public interface IBqlWhere : IBqlCreator
	{
	}

	/// <summary>A condition that stands alone (a fluent condition, Match, a bracketed Where).</summary>
	public interface IBqlUnary : IBqlWhere
	{
	}

	/// <summary>The continuation of a classic condition: And, Or, And2, Or2.</summary>
	public interface IBqlBinary : IBqlCreator
	{
	}

	/// <summary>A join clause.</summary>
	public interface IBqlJoin : IBqlCreator
	{
	}

	/// <summary>The condition of a join.</summary>
	public interface IBqlOn : IBqlCreator
	{
	}

	/// <summary>An ORDER BY clause.</summary>
	public interface IBqlOrderBy : IBqlCreator
	{
	}

	/// <summary>A column of an ORDER BY clause: Asc or Desc.</summary>
	public interface IBqlSortColumn : IBqlCreator
	{
	}

	/// <summary>An aggregate clause.</summary>
	public interface IBqlAggregate : IBqlCreator
	{
	}

	/// <summary>An aggregate function: GroupBy, Sum, Max, Min, Count.</summary>
	public interface IBqlFunction : IBqlCreator
	{
	}

	/// <summary>A select statement.</summary>
	public interface IBqlSelect : IBqlCreator
	{
	}

	/// <summary>A search statement: a select that returns one field.</summary>
	public interface IBqlSearch : IBqlSelect
	{
	}

	/// <summary>A constant of BQL.</summary>
	public interface IConstant
	{
		object Value { get; }
	}

	/// <summary>A typed constant of BQL.</summary>
	public interface IConstant<out T> : IConstant
	{
		new T Value { get; }
	}
}

namespace PX.Data.BQL
{
	/// <summary>The data type of a BQL operand.</summary>
	public interface IBqlDataType
	{
	}

	public interface IBqlString : IBqlDataType
	{
	}

	public interface IBqlInt : IBqlDataType
	{
	}

	public interface IBqlShort : IBqlDataType
	{
	}

	public interface IBqlLong : IBqlDataType
	{
	}

	public interface IBqlByte : IBqlDataType
	{
	}

	public interface IBqlDecimal : IBqlDataType
	{
	}

	public interface IBqlDouble : IBqlDataType
	{
	}

	public interface IBqlFloat : IBqlDataType
	{
	}

	public interface IBqlBool : IBqlDataType
	{
	}

	public interface IBqlDateTime : IBqlDataType
	{
	}

	public interface IBqlGuid : IBqlDataType
	{
	}

	public interface IBqlByteArray : IBqlDataType
	{
	}
}
