/*
 * Returns the window, life-cycle and queue title lists of a named data source. Each request is
 * validated and passed to the injected data-source cache. The provider keeps no state besides that
 * cache reference, and each list returned is whatever the cache gives back for the name.
 */
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Providers
{
    [DependencyInjected(global::Microsoft.Extensions.DependencyInjection.ServiceLifetime.Singleton, typeof(IWindowTitleProvider))]
    internal class WindowTitleProvider : IWindowTitleProvider
    {
        /// <summary>
        /// Set once in the constructor and shared by all calls, since the provider is registered as
        /// a singleton.
        /// </summary>
        private readonly IDataSourceCache _dataSourceCache;

        // --------------------------------------------------------------------

        public WindowTitleProvider(IDataSourceCache dataSourceCache)
        {
            Guard.VerifyArgumentNotNull(dataSourceCache, nameof(dataSourceCache));

            _dataSourceCache = dataSourceCache;
        }

        // --------------------------------------------------------------------

        public ICoreObjectList<IWindowTitle> GetWindowTitles(string dataSourceName)
        {
            // A null, empty or whitespace name fails here, before the cache is asked; the two
            // methods below apply the same check.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            return _dataSourceCache.GetWindowTitles(dataSourceName);
        }

        // --------------------------------------------------------------------

        public ICoreObjectList<ILifeCycleXTitle> GetLifeCycleTitles(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            return _dataSourceCache.GetLifeCycleTitles(dataSourceName);
        }

        // --------------------------------------------------------------------

        public ICoreObjectList<IQueueXTitle> GetQueueTitles(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            return _dataSourceCache.GetQueueTitles(dataSourceName);
        }
    }	// end of class WindowTitleProvider
} // end of namespace Meldanix.Workflow.Core.Providers
