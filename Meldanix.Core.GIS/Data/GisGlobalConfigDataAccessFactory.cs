/*
 * Default factory that creates a GisGlobalConfigDataAccess bound either to a session or to a data
 * source name, whichever the caller passes.
 */
namespace Meldanix.Core.GIS.Data
{
    /// <summary>
    /// The default factory class for the GisGlobalConfigDataAccess.
    /// </summary>
    internal class GisGlobalConfigDataAccessFactory : IGisGlobalConfigDataAccessFactory
    {

        public IGisGlobalConfigDataAccess Create(Session session)
        {
            return new GisGlobalConfigDataAccess(session);
        }

        public IGisGlobalConfigDataAccess Create(string dataSourceName)
        {
            return new GisGlobalConfigDataAccess(dataSourceName);
        }
    }
}
