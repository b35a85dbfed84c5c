// Stand-in for Acumatica: the marker interfaces of BQL (fields, operands, conditions, joins, sorts, commands, data types).
using System;

namespace PX.Data
{
	public interface IBqlCreator
	{
	}

	public interface IBqlOperand : IBqlCreator
	{
	}

	public interface IBqlField : IBqlOperand
	{
	}

	public interface IBqlParameter : IBqlOperand
	{
	}

	public interface IBqlComparison : IBqlCreator
	{
	}

	public interface IBqlWhere : IBqlCreator
	{
	}

	public interface IBqlUnary : IBqlWhere
	{
	}

	public interface IBqlBinary : IBqlCreator
	{
	}

	public interface IBqlJoin : IBqlCreator
	{
	}

	public interface IBqlOn : IBqlCreator
	{
	}

	public interface IBqlOrderBy : IBqlCreator
	{
	}

	public interface IBqlSortColumn : IBqlCreator
	{
	}

	public interface IBqlAggregate : IBqlCreator
	{
	}

	public interface IBqlFunction : IBqlCreator
	{
	}

	public interface IBqlSelect : IBqlCreator
	{
	}

	public interface IBqlSearch : IBqlSelect
	{
	}

	public interface IConstant
	{
		object Value { get; }
	}

	public interface IConstant<out T> : IConstant
	{
		new T Value { get; }
	}
}

namespace PX.Data.BQL
{
	public interface IBqlDataType
	{
	}

	public interface IBqlString : IBqlDataType
	{
	}

	public interface IBqlInt : IBqlDataType
	{
	}

	public interface IBqlDecimal : IBqlDataType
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
