using Meldanix.Core.Healthcare.Data;

namespace Meldanix.Core.Healthcare.Services
{
	/// <summary>
	/// Service for validation of Hospital Unit
	/// </summary>
	public class UnitService : IUnitService
	{
		/// <summary>
		/// Gets a list of available Hospital Units.
		/// </summary>
		/// <param name="dataSourceName">Name of the data source</param>
		/// <returns>The available Hospital Units</returns>
		public UnitList GetUnits(string dataSourceName)
		{
			// Loaded once per data source and kept under UnitListCacheKey.
			return CoreUtility.GetDatasourceCollection<UnitList>(dataSourceName,(dsn) =>
			{
				return new UnitDataAccess(dsn).GetUnits();
			},CacheKey.HealthcareUnits);
		}
	}
}
