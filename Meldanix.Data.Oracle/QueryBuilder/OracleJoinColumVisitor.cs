using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.Oracle.QueryBuilder
{
	/// <summary>
	/// A visitor that visits <see cref="IJoinColumnVisitor"/> objects.
	/// </summary>
	internal class OracleJoinColumVisitor : IJoinColumnVisitor
	{
		/// <summary>
		/// Join expressions and plain database columns go to separate visitors, both of which write
		/// into the query text.
		/// </summary>
		private readonly OracleCondtionSqlExpressionVisitor _expressionVisitor;
		private readonly OracleConditionDatabaseColumnVisitor _databaseColumnVisitor;

		/// <summary>
		/// Creates a new instance of the <see cref="OracleJoinColumVisitor"/> class.
		/// </summary>
		/// <param name="expressionVisitor">
		/// An <see cref="OracleCondtionSqlExpressionVisitor"/> to visit <see cref="IJoinSqlExpression"/>s.
		/// </param>
		/// <param name="databaseColumnVisitor">
		/// An <see cref="OracleConditionDatabaseColumnVisitor"/> to visit
		/// <see cref="IDatabaseColumn"/>s.
		/// </param>
		public OracleJoinColumVisitor(OracleCondtionSqlExpressionVisitor expressionVisitor,
			OracleConditionDatabaseColumnVisitor databaseColumnVisitor)
		{
			_expressionVisitor = expressionVisitor;
			_databaseColumnVisitor = databaseColumnVisitor;
		}

		/// <inheritdoc />
		public void Visit(IJoinSqlExpression expression)
		{
			// The expression renders itself through the condition expression visitor.
			expression.Accept(_expressionVisitor);
		}

		/// <inheritdoc />
		public void Visit(IDatabaseColumn column)
		{
			// Plain columns reuse the condition column visitor, so they render the same way in
			// joins and conditions.
			column.Accept(_databaseColumnVisitor);
		}
	}
}
