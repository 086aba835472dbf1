namespace Meldanix.Data.DataProvider.QueryBuilder {
	/// <summary>
	/// Represents a visitor for scopes in join clause. Implementers must match
	/// Equals and GetHashCode (overriding those implemented by JoinScopeItem.
	/// </summary>
	public interface IJoinItemScopeVisitor {
		/// <summary>
		/// Visit a JoinBeginScope
		/// </summary>
		void Visit( JoinBeginScope beginScope );

		/// <summary>
		/// Visit a JoinEndScope
		/// </summary>
		void Visit( JoinEndScope endScope );
	} // end interface: IJoinItemScopeVisitor
}
