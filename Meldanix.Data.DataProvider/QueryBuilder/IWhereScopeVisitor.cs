namespace Meldanix.Data.DataProvider.QueryBuilder {
    /// <summary>
    /// Represents a visitor for scopes in where clause. Implementers must match
    /// Equals and GetHashCode (overriding those implemented by WhereScopeItem.
    /// </summary>
    public interface IWhereScopeVisitor {
        /// <summary>
        /// Visit a WhereBeginScope
        /// </summary>
        void Visit(BeginScope beginScope);

        /// <summary>
        /// Visit a WhereEndScope
        /// </summary>
        void Visit(EndScope endScope);
    } // end interface: IWhereScopeVisitor
}
