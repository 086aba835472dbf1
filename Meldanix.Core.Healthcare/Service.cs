#region Using Directives

using Meldanix.Core.Healthcare.Data;
using Meldanix.Data.Legacy;
using FenteLor;

#endregion Using Directives

namespace Meldanix.Core.Healthcare
{
    /// <summary>
    /// A hospital service, for example, Emergency Room.
    /// </summary>
    public class Service : CoreDataObjectContainerDataSourceBased<medservice>, IDataIndexedById
    {
        #region Properties (3) 

        /// <summary>
        /// Returns the description of the hospital service.
        /// </summary>
        public string Description
        {
            get
            {
                return dataObject.medservicedesc;
            }
        }

        /// <summary>
        /// Returns the HL7 code of the hospital service.
        /// </summary>
        public string HL7Code
        {
            get
            {
                return dataObject.medservicecodehl7;
            }
        }

        /// <summary>
        /// Returns the ID of the hospital service.
        /// </summary>
        public long ID
        {
            get
            {
                return dataObject.medservicenum;
            }
        }

        #endregion Properties 

        #region Methods (2) 

        // Public Methods (2) 

        public static Service GetService(string dataSourceName, long serviceID)
        {
            // Looks up the service in the list cached for the data source.
            Service service = GetServices(dataSourceName).Find(serviceID);

            // Only a positive ID leads to a reload. A zero or negative ID is taken as no service
            // and returns null without touching the cache.
            if (service == null && serviceID > 0)
            {
                // This service wasn't found, but we have a service num.  The user may have started their session before
                // this service was added.  Flush the service cache, and try again.
                DataSource.GetCache(dataSourceName).RemoveItem(CacheKey.HealthcareServices, true);
                // This second lookup rebuilds the list from the database. If the service is still
                // missing, null is returned.
                service = GetServices(dataSourceName).Find(serviceID);
            }

            return service;
        }

        public static ServiceList GetServices(string datasource)
        {
            // The list is loaded once per data source and kept under ServiceListCacheKey until
            // that key is removed.
            return CoreUtility.GetDatasourceCollection<ServiceList>(datasource, (dsn) =>
            {
                ServiceDataAccess dataAccess = new ServiceDataAccess(dsn);
                return dataAccess.GetServices();
            }, CacheKey.HealthcareServices);
        }

        #endregion Methods 
    } // END CLASS DEFINITION Service
}
