/*
 * Returns the admit types for a named data source by handing CoreUtility.GetDatasourceCollection a
 * loader lambda and the HealthcareAdmitTypes cache key.
 */
using Meldanix.Core.Healthcare.Data;

namespace Meldanix.Core.Healthcare.Services
{
    public class AdmitTypeService : IAdmitTypeService
    {
        public AdmitTypeList GetAdmitTypes(string datasource)
        {
            // Loaded once per data source and kept under AdmitTypeListCacheKey.
            return CoreUtility.GetDatasourceCollection<AdmitTypeList>(datasource, (dsn) =>
            {
                // The loader queries through AdmitTypeDataAccess with its own dsn argument.
                return new AdmitTypeDataAccess(dsn).GetAdmitTypes();
            }, CacheKey.HealthcareAdmitTypes);
        }
    }
}
