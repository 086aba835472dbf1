namespace Meldanix.Data.DataProvider.QueryBuilder {
	/// <summary>
	/// An expression can be projected like a column.
	/// </summary>
	public interface ISqlExpression : IProjectedColumn {
		/// <summary>
		/// Accepts a expression visitor to implement the visitor design pattern
		/// </summary>
		/// <param name="sqlExpressionVisitor">Expression visitor to accept</param>
		void Accept(ISqlExpressionVisitor sqlExpressionVisitor);
	}
}
