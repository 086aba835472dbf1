namespace Meldanix.WorkView.Core.DataAccess
{
  /// <summary>
  /// Provides generic database access
  /// </summary>
  internal class GenericDataAccess : DataAccessBase
  {
    #region Methods
		
		/// <summary>
    /// Gets the database properties.
    /// </summary>
    /// <returns>The database properties.</returns>
    public Meldanix.Data.Database.DatabaseProperties GetDatabaseProperties(string dataSourceName)
		{
			// Properties come from a shared cache keyed by data source name, not from a new query
			// on each call.
			return Meldanix.Data.Database.DatabasePropertiesCache.GetDatabaseProperties(dataSourceName);
		}
    
    #endregion
  }
}
