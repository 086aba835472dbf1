namespace Meldanix.Data.DataProvider.QueryBuilder {
    using Meldanix.Data.Query.Functions;
    /// <summary>
    /// Interface for column projection visitors
    /// </summary>
    public interface IProjectedColumnVisitor {
        /// <summary>
        /// Visits the specified database column
        /// </summary>
        void Visit(IDatabaseColumn databaseColumn);
        /// <summary>
        /// Visits the specified SQL Function
        /// </summary>
        void Visit(ISqlFunction function);
        /// <summary>
        /// Visits the specified SQL Expression
        /// </summary>
        void Visit(ISqlExpression expression);
    } // end interface
}
