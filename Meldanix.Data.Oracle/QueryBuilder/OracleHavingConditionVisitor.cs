/*
 * Renders one HAVING comparison into a shared query builder as the column text, an operator, then
 * a bind parameter. Each Visit first asks the parameter adapter for the data type and length that
 * suit the condition's column. It then lets the having column visitor write the column, which is a
 * SQL function, before appending the operator and the parameter. The Value variants bind
 * condition.Value, while the others add a parameter whose value is null.
 * OracleHavingItemVisitor.Create hands the same builder to the function visitor, so the column and
 * operator text end up in one query in call order.
 */
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.Oracle.QueryBuilder
{
	/// <summary>
	/// A visitor that visits <see cref="IHavingCondition"/> objects.
	/// Aggregates strings for any number of structures to a query. 
	/// </summary>
	internal class OracleHavingConditionVisitor : IHavingConditionVisitor
	{
		/// <summary>
		/// Receives the operator text and the parameters; when built by
		/// OracleHavingItemVisitor.Create, the function visitor writes into this same instance.
		/// </summary>
		private readonly QueryNodeBuilder _queryNodeBuilder;
		/// <summary>
		/// Writes the compared column by passing each SQL function on to the function visitor.
		/// </summary>
		private readonly OracleHavingColumnVisitor _oracleHavingColumnVisitor;
		/// <summary>
		/// Derives the parameter's data type and length from the column, so the parameter is typed
		/// from the column and not from the value.
		/// </summary>
		private readonly OracleParameterVisitorAdapter _parameterVisitorAdapter;

		/// <summary>
		/// Creates a new instance of the <see cref="OracleHavingConditionVisitor"/> class.
		/// </summary>
		/// <param name="queryNodeBuilder">
		/// A <see cref="QueryNodeBuilder"/> that the query is aggregated to.
		/// </param>
		/// <param name="oracleHavingColumnVisitor">
		/// An <see cref="OracleHavingColumnVisitor"/> to visit <see cref="IHavingColumn"/>s.
		/// </param>
		/// <param name="parameterVisitorAdapter">
		/// An <see cref="OracleParameterVisitorAdapter"/> to visit database parameters with.
		/// </param>
		internal OracleHavingConditionVisitor(QueryNodeBuilder queryNodeBuilder,
			OracleHavingColumnVisitor oracleHavingColumnVisitor,
			OracleParameterVisitorAdapter parameterVisitorAdapter)
		{
			_queryNodeBuilder = queryNodeBuilder;
			_oracleHavingColumnVisitor = oracleHavingColumnVisitor;
			_parameterVisitorAdapter = parameterVisitorAdapter;
		}

		/// <inheritdoc />
		public void Visit(HavingColumnEqualsValueCondition condition)
		{
			// The parameter description is taken before any text is written, and only its DataType
			// and Length are used below.
			var parameter = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);

			// The column must be appended before the operator so the comparison reads column
			// first; swapping these calls would put the operator ahead of the function text.
			condition.Column.Accept(_oracleHavingColumnVisitor);
			_queryNodeBuilder.Append(" = ")
					.AddParameter(parameter.DataType, parameter.Length, condition.Value);
		}

		/// <inheritdoc />
		public void Visit(HavingColumnEqualsCondition condition)
		{
			// This condition carries no value of its own, so the parameter gets null and only its
			// type and length come from the column.
			var parameter = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);

			condition.Column.Accept(_oracleHavingColumnVisitor);
			_queryNodeBuilder.Append(" = ")
					.AddParameter(parameter.DataType, parameter.Length, null);
		}

		/// <inheritdoc />
		public void Visit(HavingColumnNotEqualsValueCondition condition)
		{
			var parameter = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);

			condition.Column.Accept(_oracleHavingColumnVisitor);
			_queryNodeBuilder.Append(" <> ")
					.AddParameter(parameter.DataType, parameter.Length, condition.Value);
		}

		/// <inheritdoc />
		public void Visit(HavingColumnNotEqualsCondition condition)
		{
			var parameter = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);

			condition.Column.Accept(_oracleHavingColumnVisitor);
			_queryNodeBuilder.Append(" <> ")
					.AddParameter(parameter.DataType, parameter.Length, null);
		}

		/// <inheritdoc />
		public void Visit(HavingColumnGreaterThanValueCondition condition)
		{
			// For example, a condition on a function with the value 10 writes the function text,
			// then " > ", then a parameter holding 10 with the column's data type and length.
			var parameter = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);

			condition.Column.Accept(_oracleHavingColumnVisitor);
			_queryNodeBuilder.Append(" > ")
					.AddParameter(parameter.DataType, parameter.Length, condition.Value);
		}

		/// <inheritdoc />
		public void Visit(HavingColumnGreaterThanCondition condition)
		{
			var parameter = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);

			condition.Column.Accept(_oracleHavingColumnVisitor);
			_queryNodeBuilder.Append(" > ")
					.AddParameter(parameter.DataType, parameter.Length, null);
		}

		/// <inheritdoc />
		public void Visit(HavingColumnGreaterThanEqualsValueCondition condition)
		{
			var parameter = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);

			condition.Column.Accept(_oracleHavingColumnVisitor);
			_queryNodeBuilder.Append(" >= ")
					.AddParameter(parameter.DataType, parameter.Length, condition.Value);
		}

		/// <inheritdoc />
		public void Visit(HavingColumnGreaterThanEqualsCondition condition)
		{
			var parameter = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);

			condition.Column.Accept(_oracleHavingColumnVisitor);
			_queryNodeBuilder.Append(" >= ")
					.AddParameter(parameter.DataType, parameter.Length, null);
		}

		/// <inheritdoc />
		public void Visit(HavingColumnLessThanCondition condition)
		{
			var parameter = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);

			condition.Column.Accept(_oracleHavingColumnVisitor);
			_queryNodeBuilder.Append(" < ")
					.AddParameter(parameter.DataType, parameter.Length, null);
		}

		/// <inheritdoc />
		public void Visit(HavingColumnLessThanValueCondition condition)
		{
			var parameter = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);

			condition.Column.Accept(_oracleHavingColumnVisitor);
			_queryNodeBuilder.Append(" < ")
					.AddParameter(parameter.DataType, parameter.Length, condition.Value);
		}

		/// <inheritdoc />
		public void Visit(HavingColumnLessThanEqualsValueCondition condition)
		{
			var parameter = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);

			condition.Column.Accept(_oracleHavingColumnVisitor);
			_queryNodeBuilder.Append(" <= ")
					.AddParameter(parameter.DataType, parameter.Length, condition.Value);
		}

		/// <inheritdoc />
		public void Visit(HavingColumnLessThanEqualsCondition condition)
		{
			// Every operator is appended with a space on each side, which keeps it apart from the
			// function text written just before it.
			var parameter = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);

			condition.Column.Accept(_oracleHavingColumnVisitor);
			_queryNodeBuilder.Append(" <= ")
					.AddParameter(parameter.DataType, parameter.Length, null);
		}
	}
}
