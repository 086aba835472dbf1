/*
 * Builds each crypto adapter over a new DatabaseContext created from the given data source name on
 * every call.
 */
using Meldanix.Core.Data;
using Meldanix.Data;

namespace Meldanix.Core.DataAccessAdapter
{
    public class CryptoDataAccessAdapterFactory : ICryptoDataAccessFactory
    {
        public ICryptoDataAccess Create(string dataSourceName)
        {
            return new CryptoDataAccessAdapter(new DatabaseContext(dataSourceName));
        }
    }
}
