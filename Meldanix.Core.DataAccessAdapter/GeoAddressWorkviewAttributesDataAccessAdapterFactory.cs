/*
 * Builds GIS workview attribute adapters from a session, either with a context created for the
 * session's data source name or with one the caller supplies.
 */
using Meldanix.Core.GIS.Data;

namespace Meldanix.Core.DataAccessAdapter
{
    public class GeoAddressWorkviewAttributesDataAccessAdapterFactory : IGeoAddressWorkviewAttributesDataAccessFactory
    {
        /// <summary>
        /// Method Create
        /// </summary>
        public IGeoAddressWorkviewAttributesDataAccess Create(Session session)
        {
            // The default context uses the same data source name the adapter takes from this
            // session.
            return Create(session, Core.Infrastructure.GeoAddressWorkviewAttributesContext.Create(session.DataSourceName));
        }

        /// <summary>
        /// Method Create
        /// </summary>
        public IGeoAddressWorkviewAttributesDataAccess Create(Session session, Core.Infrastructure.IGeoAddressWorkviewAttributesContext context)
        {
            return new GeoAddressWorkviewAttributesDataAccessAdapter(session, context);
        }

    }


}
