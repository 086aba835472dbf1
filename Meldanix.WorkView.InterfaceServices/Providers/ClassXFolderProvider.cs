/*
 * Serves class-to-folder links from the per-data-source cache, either the full list or only the
 * entries for one class. ClearCache removes the single cache entry keyed by the
 * ICoreObjectList<IClassXFolder> type name.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.WorkView.InterfaceServices.Interfaces;

namespace Meldanix.WorkView.InterfaceServices.Providers
{
    internal class ClassXFolderProvider : ProviderBase, IClassXFolderProvider
    {
        public ClassXFolderProvider(
            IDataSourceCacheProviderPrivate dataSourceCacheProvider)
            : base(dataSourceCacheProvider)
        {
        }

        public ICoreObjectList<IClassXFolder> GetClassXFolders(string dataSourceName)
        {
            return GetDataSourceCache(dataSourceName).GetClassXFolders();
        }

        public ICoreObjectList<IClassXFolder> GetClassXFolders(string dataSourceName, long classId)
        {
            // Filters the whole cached list in memory and wraps the matches in a new list, so a
            // class with no folders yields an empty list rather than null.
            return new CoreObjectList<IClassXFolder>(GetClassXFolders(dataSourceName).Where(o => o.ClassID == classId));
        }

        protected override IEnumerable<string> CacheKeysToClear()
        {
            yield return DataSourceCollectionCacheKey<IClassXFolder>();
        }
    }
}
