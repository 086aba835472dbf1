namespace Meldanix.Core.Data
{
	/// <summary>
	/// Factory for creating IGatewayDataAccess objects which allow accessing the database related to Gateway.
	/// </summary>
	internal class GatewayDataAccessFactory: IGatewayDataAccessFactory
	{
		/// <summary>
		/// Create a IGatewayDataAccess object using given datasource name.
		/// </summary>        
		/// <param name="dataSourceName">Datasource name to create the object from</param>
		/// <returns>New IGatewayDataAccess object</returns>
		public IGatewayDataAccess Create(string dataSourceName)
		{
			// Each call returns a new gateway data access object for the given data source.
			return new GatewayDataAccess(dataSourceName);
		}
	}
}
