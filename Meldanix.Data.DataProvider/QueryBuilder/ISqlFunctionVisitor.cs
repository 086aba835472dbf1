namespace Meldanix.Data.DataProvider.QueryBuilder {
	using Meldanix.Data.Query.Functions;
    /// <summary>
    /// Interface for SQL Function visitors
    /// </summary>
    public interface ISqlFunctionVisitor {
        /// <summary>
        /// Visits the specified SQL Function
        /// </summary>
        void Visit(CountFunction function);
        /// <summary>
        /// Visits the specified SQL Function
        /// </summary>
        void Visit(MinFunction function);
        /// <summary>
        /// Visits the specified SQL Function
        /// </summary>
        void Visit(MaxFunction function);
        /// <summary>
        /// Visits the specified SQL Function
        /// </summary>
        void Visit(SumFunction function);
    } // end interface
}
