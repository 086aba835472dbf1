using System.Collections.Immutable;
using System.Linq;
using Meldanix.Core.License;
using Meldanix.Data;
using Meldanix.Logging;
using Meldanix;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    /// <summary>
    /// Implementation of the <see cref="ISettingsCache"/>.
    /// </summary>
    public class SettingsCache : ISettingsCache
    {
        /// <summary>
        /// Gets the <see cref="SettingsCache"/> instance associated with the given datasource.
        /// </summary>
        /// <param name="dataSourceName">The datasource name or empty string.</param>
        public static SettingsCache GetInstance(string dataSourceName)
        {
            // One instance per data source, created by the loader on first use and returned from
            // the data source collection after that.
            return CoreUtility.GetDatasourceCollection(dataSourceName, _cacheLoader, CacheKey.ConversionFrameworkSettings);
        }

        ConversionServer ISettingsCache.ConversionServer => ConversionServer;

        internal ConversionServer ConversionServer { get; private set; }

        TPCFSettings ISettingsCache.Settings => Settings;

        internal TPCFSettings Settings { get; private set; }

        /// <summary>
        /// Every value is read once here; later changes to the database or licence are not seen by
        /// this instance.
        /// </summary>
        private SettingsCache(string dataSourceName)
        {
            _dataSourceName = dataSourceName;
            var da = new ConversionFrameworkDataAccess(new DatabaseContext(_dataSourceName));
            ConversionServer = da.GetConversionServer();
            // Missing settings become defaults, so Settings is never null.
            Settings = da.GetSettings() ?? new TPCFSettings();
            // An immutable set keeps lookups consistent when several threads share the cached
            // instance.
            _f3DGNums = da.GetDistinctF3DiskGroupNums().ToImmutableHashSet();
            _licensedForF3DiskGroups = LicenseManager.GetLicenseManager(_dataSourceName).IsProductLicensed(ProductType.ConversionFrameworkPlatterless);
        }

        /// <summary>
        /// Determines whether or not any page of a rendition is stored on an F3Disk group.
        /// </summary>
        /// <param name="dataSourceName">The datasource name or empty string.</param>
        /// <param name="rendition">the document rendition in question</param>
        public static bool IsAnyPageOnF3DiskGroup(string dataSourceName, Rendition rendition)
        {
            return GetInstance(dataSourceName).IsAnyPageOnF3DiskGroup(rendition);
        }

        /// <summary>
        /// Determines whether or not any page of a rendition is stored on an F3Disk group.
        /// </summary>
        /// <param name="rendition">the document rendition in question</param>
        /// <returns>True if any page of the rendition is stored on an F3 Disk group.</returns>
        public bool IsAnyPageOnF3DiskGroup(Rendition rendition)
        {
            // Short circuit if we're not licensed for F3 disk groups anyways.
            if (!_licensedForF3DiskGroups)
            {
                return false;
            }

            // Distinct stops one disk group shared by many pages from being checked again; the
            // loop ends at the first match.
            foreach (var dgnum in rendition.Pages.Select(pg => pg.DiskgroupID).Distinct())
            {
                if (IsF3DiskGroup(dgnum))
                {
                    return true;
                }
            }
            return false;
        }

        private bool IsF3DiskGroup(long dgNum)
        {
            return _f3DGNums.Contains(dgNum);
        }

        private readonly string _dataSourceName;

        private readonly ImmutableHashSet<long> _f3DGNums;

        private readonly bool _licensedForF3DiskGroups;

        private static DatasourceLoader<SettingsCache> _cacheLoader =
            new DatasourceLoader<SettingsCache>((dsn) => { return new SettingsCache(dsn); });
    }
}
