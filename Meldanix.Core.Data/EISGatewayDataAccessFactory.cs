using Meldanix.Data.Legacy;

namespace Meldanix.Core.Data
{
	/// <summary>
	/// Default factory used when nothing has been registered in EISGatewayDataAccessRegistry.
	/// </summary>
	internal class EISGatewayDataAccessFactory : IEISGatewayDataAccessFactory
	{
		/// <summary>
		/// Creates an instance of <see cref="IEISGatewayDataAccess"/> with the interface used to interact with the EIS gateway.
		/// </summary>
		/// <param name="datasourceName"> The data source name used to create a DatabaseSettings instance. </param>
		/// <returns> Returns the created instance. </returns>
		public IEISGatewayDataAccess Create( string datasourceName )
		{
			// Each call builds a new data access object for the named data source.
			return new EISGatewayDataAccess( datasourceName );
		}
	}
}
