namespace Meldanix.Data.DataProvider.QueryBuilder {
    using Meldanix.Data.Query.Functions;

    /// <summary>
    /// Interface for having column visitors
    /// </summary>
    public interface IHavingColumnVisitor {

        /// <summary>
        /// Only SQL functions can appear in a having column, not plain database columns.
        /// </summary>
        void Visit(ISqlFunction function);

    } // end interface
}
