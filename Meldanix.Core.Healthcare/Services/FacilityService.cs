/*
 * Returns the facility list for a named data source by passing CoreUtility.GetDatasourceCollection
 * a loader lambda and the HealthcareFacilities cache key.
 */
using Meldanix.Core.Healthcare.Data;

namespace Meldanix.Core.Healthcare.Services
{
    public class FacilityService : IFacilityService
    {
        public FacilityList GetFacilities(string dataSourceName)
        {
            // The loader queries with its own dsn argument, not the outer dataSourceName.
            return CoreUtility.GetDatasourceCollection<FacilityList>(dataSourceName, (dsn) =>
            {
                // Loaded once per data source and kept under FacilityListCacheKey.
                return new FacilityDataAccess(dsn).GetFacilities();
            }, CacheKey.HealthcareFacilities);
        }
    }
}
