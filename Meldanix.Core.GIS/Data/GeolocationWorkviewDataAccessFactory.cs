/*
 * Factory that builds a new GeolocationWorkviewDataAccess on each call, bound either to a named
 * data source or to a session's data source.
 */
namespace Meldanix.Core.GIS.Data
{
    internal class GeolocationWorkviewDataAccessFactory : IGeolocationWorkviewDataAccessFactory
    {
        public GeolocationWorkviewDataAccessFactory()
        {
        }

        public IGeolocationWorkviewDataAccess Create(string dataSourceName)
        {
            return new GeolocationWorkviewDataAccess(dataSourceName);
        }

        public IGeolocationWorkviewDataAccess Create(Session session)
        {
            return new GeolocationWorkviewDataAccess(session);
        }
    }
}
