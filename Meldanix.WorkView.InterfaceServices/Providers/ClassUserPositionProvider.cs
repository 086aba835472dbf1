/*
 * Returns the calling user's position for one class. It passes the session's data source name and
 * user ID, plus the class ID, straight to the injected data-access object. It caches nothing
 * itself.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.WorkView.InterfaceServices.Interfaces;

namespace Meldanix.WorkView.InterfaceServices.Providers
{
    internal class ClassUserPositionProvider : ProviderBase, IClassUserPositionProvider
    {
        private readonly IClassUserPositionDataAccess _classUserPositionDataAccess;

        public ClassUserPositionProvider(
            IDataSourceCacheProviderPrivate dataSourceCacheProvider,
            IClassUserPositionDataAccess classUserPositionDataAccess)
            : base(dataSourceCacheProvider)
        {
            _classUserPositionDataAccess = classUserPositionDataAccess;
        }

        protected override IEnumerable<string> CacheKeysToClear()
        {
            // No keys are yielded, so ProviderBase.ClearCache finds nothing to remove for this
            // provider.
            return Enumerable.Empty<string>();
        }

        public IClassUserPosition FromClassID(ISession session, long classID)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            // A class ID of zero passes this check; only negative IDs are rejected.
            Guard.VerifyArgumentGreaterThanEqualZero(classID, "classID");

            return _classUserPositionDataAccess.GetFromClassID(session.DataSourceName, session.UserID, classID);
        }
    }
}
