namespace Meldanix.Data.DataProvider.QueryBuilder {
	/// <summary>
	/// Where connector visitor
	/// </summary>
	public interface IWhereConnectorVisitor {
		/// <summary>
		/// Visit an And Connector
		/// </summary>
		void Visit( AndConnector andConnector );
		/// <summary>
		/// Visit an Or Connector
		/// </summary>
		void Visit( OrConnector orConnector );
	} // end interface
}
