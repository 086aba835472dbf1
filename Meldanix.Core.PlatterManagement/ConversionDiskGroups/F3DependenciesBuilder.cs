/*
 * Builds the dependency object for one session and conversion context. GetProductionDependencies
 * supplies two new, empty cache objects, while the protected constructor and settable cache
 * properties let a derived builder provide or swap caches. Build reads the properties when it
 * runs, so any replacement must happen before that call.
 */
using Meldanix.PlatterManagement.F3;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    /// <summary>
    /// The non-static properties are separated out so they can be tested.
    /// </summary>
#pragma warning disable S101
    internal class F3DependenciesBuilder
#pragma warning restore S101
    {
        private readonly Session _session;
        private readonly IF3Context _conversionContext;

        protected F3DependenciesBuilder(Session session, IF3Context conversionContext, F3PerDataSourceDependencyCache perDataSourceDependencyCache, F3DependencyCache dependencyCache)
        {
            _session = session;
            _conversionContext = conversionContext;
            PerDataSourceDependencyCache = perDataSourceDependencyCache;
            DependencyCache = dependencyCache;
        }

        /// <summary>
        /// Each call returns a new dependency object holding whatever caches the properties hold at
        /// that moment.
        /// </summary>
        public IF3Dependencies Build()
        {
            return new F3Dependencies(
                _session, _conversionContext, PerDataSourceDependencyCache, DependencyCache
            );
        }

        protected F3PerDataSourceDependencyCache PerDataSourceDependencyCache { get; set; }

        protected F3DependencyCache DependencyCache { get; set; }

        public static IF3Dependencies GetProductionDependencies(Session session, IF3Context conversionContext)
        {
            var perDataSourceDependencyCache = new F3PerDataSourceDependencyCache();
            var dependencyCache = new F3DependencyCache();

            // Every call creates its own cache objects, so two results from this method never
            // share them.
            return new F3DependenciesBuilder(session, conversionContext, perDataSourceDependencyCache, dependencyCache).Build();
        }
    }
}
