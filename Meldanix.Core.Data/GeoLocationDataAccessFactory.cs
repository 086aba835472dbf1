namespace Meldanix.Core.Data
{
	/// <summary>
	/// Factory for creating IGeoLocationDataAccess objects which allow accessing the database related to GeoLocationTypes
	/// </summary>
	internal class GeoLocationDataAccessFactory : IGeoLocationDataAccessFactory
	{
		/// <summary>
		/// Create a IGeoLocationDataAccess object using given Session
		/// </summary>        
		/// <param name="session">Session to create the object from</param>
		/// <returns>New IGeoLocationDataAccess object</returns>
		public IGeoLocationDataAccess Create(Session session)
		{
			// Each call returns a new geolocation data access object tied to the given session.
			return new GeoLocationDataAccess(session);
		}

		/// <summary>
		/// Create a IGeoLocationDataAccess object using given datasource name.
		/// </summary>        
		/// <param name="dataSourceName">Datasource name to create the object from</param>
		/// <returns>New IGeoLocationDataAccess object</returns>
		public IGeoLocationDataAccess Create(string dataSourceName)
		{
			// This overload builds the object from a data source name only, without a session.
			return new GeoLocationDataAccess(dataSourceName);
		}
	}
}
