using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Oracle.Utils;
using Meldanix.Data.Query.Expressions;
using System;

namespace Meldanix.Data.Oracle.QueryBuilder
{
	/// <summary>
	/// A visitor that visits <see cref="ICaseExpression"/>s
	/// and passes an aggregated query through the <see cref="QueryNodeBuilder"/>
	/// to create a case query string.
	/// </summary>
	internal class OracleExpressionVisitor : ISqlExpressionVisitor
	{
		private readonly QueryNodeBuilder _builder;
		private readonly OracleCaseColumnVisitor _columnVisitor;
		private readonly OracleCaseExpressionVisitor _caseExpressionVisitor;

		/// <summary>
		/// Creates a new instance of the <see cref="OracleExpressionVisitor"/> class.
		/// </summary>
		/// <param name="queryNodeBuilder">
		/// The <see cref="QueryNodeBuilder"/> to aggregate the case query string
		/// with.
		/// </param>
		/// <param name="dataTypeConverter">
		/// A <see cref="DataTypeConverter"/> used in visiting literal columns
		/// to convert datatypes.
		/// </param>
		internal static OracleExpressionVisitor Create(QueryNodeBuilder queryNodeBuilder,
      DataTypeConverter dataTypeConverter)
		{
			// All visitors share the same builder, so each one appends to a single query text in
			// the order they are called.
			var parameterVisitor = new OracleParameterVisitorAdapter(dataTypeConverter);
			var databaseColumnVisitor
				= new OracleConditionDatabaseColumnVisitor(queryNodeBuilder);
			var literalColumnVisitor
				= new OracleLiteralColumnVisitor(dataTypeConverter, queryNodeBuilder);
			// The case column visitor is shared by this visitor and by the case expression
			// visitor, so database and literal columns render the same way in both places.
			var caseColumnVisitor = new OracleCaseColumnVisitor(databaseColumnVisitor,
	      literalColumnVisitor);
			var caseColumnParameterVisitor = new OracleCaseColumnParameterVisitor(parameterVisitor,
				literalColumnVisitor, queryNodeBuilder);
			var caseExpressionVisitor
				= new OracleCaseExpressionVisitor(queryNodeBuilder, caseColumnVisitor,
					caseColumnParameterVisitor);

			var visitor = new OracleExpressionVisitor(queryNodeBuilder, caseColumnVisitor,
	      caseExpressionVisitor);

			return visitor;
		}

		/// <summary>
		/// Creates a new instance of the <see cref="OracleExpressionVisitor"/> class.
		/// </summary>
		/// <param name="builder">
		/// The <see cref="QueryNodeBuilder"/> to aggregate the case query string
		/// with.
		/// </param>
		/// <param name="caseColumnVisitor">
		/// An <see cref="OracleCaseColumnVisitor"/> to visit
		/// <see cref="ICaseColumn"/>s.
		/// </param>
		/// <param name="caseExpressionVisitor">
		/// An <see cref="OracleCaseExpressionVisitor"/> to visit
		/// <see cref="ICaseExpression"/>s.
		/// </param>
		internal OracleExpressionVisitor(QueryNodeBuilder builder,
									      OracleCaseColumnVisitor caseColumnVisitor,
										  OracleCaseExpressionVisitor caseExpressionVisitor)
		{
			_builder = builder;
			_columnVisitor = caseColumnVisitor;
			_caseExpressionVisitor = caseExpressionVisitor;
		}

		/// <inheritdoc />
		public void Visit(SimpleCaseStatement simpleCaseStatement)
		{
			// The CASE keyword and the driving column are written before any WHEN, so the order of
			// these appends is the order of the SQL text.
			_builder.Append("CASE ");

			simpleCaseStatement.DrivingColumn.Accept(_columnVisitor);

			// Each pair becomes " WHEN x THEN y"; with no pairs only "CASE col" is written.
			foreach(SimpleCaseExpression simpleCaseExpression in simpleCaseStatement.CaseExpressions)
			{
				_builder.Append(" WHEN ");
				simpleCaseExpression.When.Accept(_columnVisitor);
				_builder.Append(" THEN ");
				simpleCaseExpression.Then.Accept(_columnVisitor);
			}

			if(simpleCaseStatement.ElseColumn != null)
			{
				_builder.Append(" ELSE ");
				simpleCaseStatement.ElseColumn.Accept(_columnVisitor);
			}

			// The trailing space separates END from the quoted alias that always follows.
			_builder.Append(" END ");

			// Quoting preserves case exactly, so the name is upper-cased to match how Oracle
			// stores unquoted identifiers; for example a name "total" is written as "TOTAL".
			if(string.IsNullOrEmpty(simpleCaseStatement.Alias))
			{
				_builder.Append("\"" + simpleCaseStatement.Name.ToUpperInvariant() + "\"");
			}
			else
			{
				// If the alias is lower case then Oracle will auto quote the alias and make it case sensitive
				// so we need to make sure the alias is always uppercase.
				_builder.Append("\"" + simpleCaseStatement.Alias.ToUpperInvariant() + "\"");
			}
		}

		/// <inheritdoc />
		public void Visit(SearchedCaseStatement searchedCaseStatement)
		{
			// No trailing space here because every WHEN branch below starts with one.
			_builder.Append("CASE");

			foreach(SearchedCaseExpression searchedCaseExp in searchedCaseStatement.CaseExpressions)
			{
				_builder.Append(" WHEN ");
				// The WHEN part is a condition, so it goes to the case expression visitor rather
				// than the column visitor used for the driving column and results.
				searchedCaseExp.WhenExpression.Accept(_caseExpressionVisitor);

				_builder.Append(" THEN ");
				searchedCaseExp.Then.Accept(_columnVisitor);
			}

			if(searchedCaseStatement.ElseColumn != null)
			{
				_builder.Append(" ELSE ");
				searchedCaseStatement.ElseColumn.Accept(_columnVisitor);
			}

			_builder.Append(" END ");

			if(string.IsNullOrEmpty(searchedCaseStatement.Alias))
			{
				_builder.Append("\"" + searchedCaseStatement.Name.ToUpperInvariant() + "\"");
			}
			else
			{
				// If the alias is lower case then Oracle will auto quote the alias and make it case sensitive
				// so we need to make sure the alias is always uppercase.
				_builder.Append("\"" + searchedCaseStatement.Alias.ToUpperInvariant() + "\"");
			}
		}
	}
}
