/*
 * Default factory that builds a WOPIDataAccess for the named data source.
 */
namespace Meldanix.Core.Data
{
    internal class WOPIDataAccessFactory : IWOPIDataAccessFactory
    {
        public IWOPIDataAccess Create(string dataSource)
        {
            return new WOPIDataAccess(dataSource);
        }
    }
}
