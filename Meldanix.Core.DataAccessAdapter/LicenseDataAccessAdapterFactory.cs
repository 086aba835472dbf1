/*
 * Creates license data access adapters either from a Session or from a data source name. The
 * session overloads read only the session's DataSourceName to build a LicenseContext. The name
 * overloads build a LicenseContext and also pass new UserCache, ProductInformationMapWrapper,
 * DataSourceCache and QueryMeterWrapper instances on each call.
 */
using Meldanix.Core;
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
    public class LicenseDataAccessAdapterFactory : ILicenseDataAccessFactory

    {
        public ILicenseDataAccess Create(Session session)
        {
            return Create(session, LicenseContext.Create(session.DataSourceName));
        }
        public ILicenseDataAccess Create(Session session, ILicenseContext context)
        {
            return new LicenseDataAccessAdapter(session, context);
        }
        public ILicenseDataAccess Create(string dataSourceName)
        {
            return Create(dataSourceName, LicenseContext.Create(dataSourceName), new UserCache(), 
                new ProductInformationMapWrapper(), new DataSourceCache(), new QueryMeterWrapper());
        }
        /// <summary>
        /// Taking these helpers as parameters lets a caller supply its own instances instead of
        /// fresh ones.
        /// </summary>
        public ILicenseDataAccess Create(string dataSourceName, ILicenseContext context, UserCache userCache, ProductInformationMapWrapper productInformationMapWrapper, DataSourceCache dataSourceCache, QueryMeterWrapper queryMeterWrapper) 
        {
            return new LicenseDataAccessAdapter(dataSourceName, context, userCache, productInformationMapWrapper, dataSourceCache, queryMeterWrapper);
        }
    }
}
