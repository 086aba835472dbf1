namespace Meldanix.Data.DataProvider.QueryBuilder {
	/// <summary>
	/// Interface for join column visitors
	/// </summary>
	public interface IJoinColumnVisitor {
        /// <summary>
        /// A join column is either a SQL expression or a database column; implementers must handle
        /// both.
        /// </summary>
        void Visit(IJoinSqlExpression expression);
        void Visit(IDatabaseColumn column);
	} // end interface
}
