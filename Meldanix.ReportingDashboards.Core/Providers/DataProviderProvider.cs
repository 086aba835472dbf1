/*
 * Builds data provider objects from stored rptdataprovider records, with and without a
 * session-based access check. Every single-item lookup goes through CreateDataProvider, which
 * turns a missing record into null. FromID and GetAllDataProvidersWithDefaultPermission hand the
 * session and the product access service to the data access, whereas FromIDInsecure and
 * GetAllDataProviders pass only the data source name.
 */
using System.Collections.Generic;
using Meldanix.Common;
using FenteLor;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Providers;
using Meldanix.ReportingDashboards.Services;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.ReportingDashboards.Core.Providers
{
    public class DataProviderProvider : IDataProviderProvider
    {
        private readonly IDataProviderDataAccess _dataAccess;
        private readonly IProductAccessService _productAccessService;

        public DataProviderProvider(
            IDataProviderDataAccess dataAccess, 
            IProductAccessService productAccessService)
        {
            Guard.VerifyArgumentNotNull(dataAccess, "dataAccess");
            Guard.VerifyArgumentNotNull(productAccessService, "productAccessService");

            _dataAccess = dataAccess;
            _productAccessService = productAccessService;
        }

        /// <summary>
        /// Null in gives null out, so callers of both FromID methods get null for a missing
        /// provider rather than an exception.
        /// </summary>
        public IDataProvider CreateDataProvider(string dataSourceName, rptdataprovider data)
        {
            if (data != null)
            {
                return new DataProvider(dataSourceName, data);
            }
            return null;
        }

        public IDataProvider FromIDInsecure(string dataSourceName, long id)
        {
            var data = _dataAccess.GetDataProviderByID(dataSourceName, id);
            return CreateDataProvider(dataSourceName, data);
        }

        /// <summary>
        /// The privilege decision is left to the data access call, which is given the product
        /// access service; this method only wraps whatever record comes back.
        /// </summary>
        public IDataProvider FromID(Meldanix.ISession session, long id)
        {
            rptdataprovider data = _dataAccess.GetDataProviderByID(session, _productAccessService, id);
            return CreateDataProvider(session.DataSourceName, data);
        }

        public IEnumerable<IDataProvider> GetAllDataProviders(Meldanix.ISession session)
        {
            return _dataAccess.GetAllDataProviders(session.DataSourceName);
        }

        public IEnumerable<IDataProvider> GetAllDataProvidersWithDefaultPermission(Meldanix.ISession session)
        {
            return _dataAccess.GetAllDataProvidersWithDefaultPermission(session, _productAccessService);
        }
    }
}
