/*
 * Routes temporary cache calls through instance methods bound to one session: adding a file passes
 * the whole session, while the on-disk check passes only its data source name. Both methods are
 * virtual, so a subclass can stand in.
 */
using System.IO;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class TemporaryCacheWrapper
    {
        private Session _session;

        public TemporaryCacheWrapper(Session session)
        {
            _session = session;
        }

        public virtual TemporaryCacheItem AddFileToCache(Stream file, string originalName, long tempCacheID, TemporaryCacheFlags overrideFlags = TemporaryCacheFlags.None)
        {
            return TemporaryCache.AddFileToCache(_session, file, originalName, tempCacheID, TemporaryCacheFlags.None);
        }

        public virtual bool IsFileInCacheOnDisk(long tempCacheItemId)
        {
            return TemporaryCache.IsFileInCacheOnDisk(_session.DataSourceName, tempCacheItemId);
        }
    }
}
