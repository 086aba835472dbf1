using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.Oracle.QueryBuilder
{
	/// <summary>
	/// A visitor that visits <see cref="ILiteralColumn{T}"/> objects
	/// and aggregates a SQL literal value to a query through a <see cref="QueryNodeBuilder"/>.
	/// </summary>
	internal class OracleLiteralColumnVisitor
	{
		private readonly DataTypeConverter _dataTypeConverter;
		private readonly QueryNodeBuilder _builder;

		/// <summary>
		/// Creates a new instance of the <see cref="OracleLiteralColumnVisitor"/> class.
		/// </summary>
		/// <param name="dataTypeConverter">
		/// A <see cref="DataTypeConverter"/> to look up DataTypes.
		/// </param>
		/// <param name="builder">
		/// A <see cref="QueryNodeBuilder"/> to aggregate the literal value to.
		/// </param>
		internal OracleLiteralColumnVisitor(DataTypeConverter dataTypeConverter, QueryNodeBuilder builder)
		{
			_dataTypeConverter = dataTypeConverter;
			_builder = builder;
		}

		/// <inheritdoc />
		public void Visit<T>(LiteralColumn<T> column)
		{
			VisitLiteral(column.DataType, column.Value);
		}

		internal void VisitLiteral(DataType dbType, object value)
		{
			// A known type is bound at once; an unknown type is handed to the builder with the
			// converter so the parameter can be typed later.
			if(dbType != DataType.Unknown)
			{
				var dataType = _dataTypeConverter.Convert(dbType);
				long length = 0;

				// Only character types carry a length, taken from the value's text; for example
				// "abc" gives 3. Other types pass 0, and a null value here throws.
				if (dataType == OracleDataType.Char
					|| dataType == OracleDataType.NChar
					|| dataType == OracleDataType.Varchar2
					|| dataType == OracleDataType.NVarchar2)
				{
					length = value.ToString().Length;
				}

				_builder.AddParameter(dataType, length, value);
			}
			else
			{
				_builder.AddDelayedParameter(_dataTypeConverter);
			}
		}
	}
}
