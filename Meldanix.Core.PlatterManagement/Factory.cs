/*
 * Creates the session-bound platter-management services. Each call builds a new object and caches
 * nothing. The retrieval, archival, commit, delete, promote, FileNet and third-party ECM getters
 * return the Core adapters, which convert Core types before forwarding. The temp-cache and
 * temporary-file-cache getters return the production factory's objects directly, without an
 * adapter.
 */
using Meldanix.PlatterManagement;
using Meldanix.PlatterManagement.Core;
using Meldanix.Core.PlatterManagement.Dependencies;

namespace Meldanix.Core.PlatterManagement
{
    public static class Factory
    {
        public static IPlatterManagement PlatterManagement(Session session)
        {
            return new PlatterManagementImpl(session);
        }

        public static IRetrieval GetRetrieval(Session session)
        {
            return new CoreRetrieval(session);
        }

        public static IArchival GetArchival(Session session)
        {
            return new CoreArchival(session);
        }

        public static ICommit GetCommit(Session session)
        {
            return new CoreCommit(session);
        }

        public static IDelete GetDelete(Session session)
        {
            return new CoreDelete(session);
        }

        public static IPromote GetPromote(Session session)
        {
            return new CorePromote(session);
        }

        public static IFileNet GetFileNet(Session session)
        {
            return new CoreFileNet(session);
        }

        public static IThirdPartyEcm GetThirdPartyEcm(Session session)
        {
            return new CoreThirdPartyEcm(session);
        }

        public static ITempCache GetTempCache(Session session)
        {
            // Returned directly: callers get the implementation's own object, and a new
            // DependencyFactory and production factory are made on every call.
            return Production.GetFactory(new DependencyFactory(session)).GetTempCache();
        }

        public static FileUtilities GetFileUtilities(Session session)
        {
            // A concrete class rather than an interface, so callers depend on FileUtilities
            // itself.
            return new FileUtilities(session);
        }

        public static ITemporaryFileCache GetTemporaryFileCache(Session session)
        {
            return Production.GetFactory(new DependencyFactory(session)).GetTemporaryFileCache();
        }
    }
}
