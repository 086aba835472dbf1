namespace Meldanix.Data.DataProvider.QueryBuilder {
	/// <summary>
	/// Having connector visitor
	/// </summary>
	public interface IHavingConnectorVisitor {
		/// <summary>
		/// Visit an And Connector
		/// </summary>
		void Visit( HavingAndConnector andConnector );

		/// <summary>
		/// Visit an Or Connector
		/// </summary>
		void Visit( HavingOrConnector orConnector );
	} // end interface
}
