namespace Meldanix.Data.DataProvider.QueryBuilder {
	using Query.Functions;
    /// <summary>
    /// Represents a SQL function
    /// Implementers must match Equals and GetHashCode.
    /// </summary>
    public interface ISqlFunction : IProjectedColumn, IHavingColumn {
        /// <summary>
        /// Accepts a SQL function visitor to implement the visitor design pattern
        /// </summary>
        /// <param name="sqlFunctionVisitor">SQL Function visitor to accept</param>
        void Accept(ISqlFunctionVisitor sqlFunctionVisitor);
    }
}
