namespace Meldanix.Data.DataProvider.QueryBuilder {
	/// <summary>
	/// Interface for where column visitors
	/// </summary>
	public interface IWhereColumnVisitor {
        /// <summary>
        /// A where column is either a SQL expression or a database column.
        /// </summary>
        void Visit(IWhereSqlExpression expression);
        void Visit(IDatabaseColumn column);
	} // end interface
}
