/*
 * Wraps an IRetrieval in a new DiskgroupDataProvider, either one given directly or one obtained
 * from Factory for a session.
 */
using Meldanix.Core.Implementation;
using Meldanix.Core.PlatterManagement;

namespace Meldanix.Core
{
    public static class DiskgroupDataProviderFactory
    {
        public static IDiskgroupDataProvider Create(Session session)
        {
            return new DiskgroupDataProvider(Factory.GetRetrieval(session));
        }

        public static IDiskgroupDataProvider Create(IRetrieval retrieval)
        {
            return new DiskgroupDataProvider(retrieval);
        }
    }
}
