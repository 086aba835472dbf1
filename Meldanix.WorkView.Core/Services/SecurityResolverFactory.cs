/*
 * Holds six injected services, checks them for null once at construction, and passes the same
 * instances into every SecurityResolver it creates, so resolvers built for different data sources
 * share those services and differ only in data source name and security context.
 */
using Meldanix.Common;
using FenteLor;
using Meldanix.WorkView.CoreAbstractions;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Services;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.Services
{
    /// <summary>
    /// Builds security resolvers that share one set of injected services; each call returns a new
    /// resolver.
    /// </summary>
    internal class SecurityResolverFactory : ISecurityResolverFactory
    {
        /// <summary>
        /// These are readonly and set once in the constructor, so every resolver built by this
        /// factory receives these exact instances.
        /// </summary>
        private readonly IDataObjectHelper _dataObjectHelper;
        private readonly IUserSecurityService _userSecurityService;
        private readonly Meldanix.WorkView.Solutions.IComponentManager _componentManager;
        private readonly ILegacyWorkView _legacyWorkView;
        private readonly IPrivateDataSourceCacheProvider _dataSourceCacheProvider;
        private readonly IProviderAccessPrivate _providerAccessPrivate;

        public SecurityResolverFactory(
            IDataObjectHelper dataObjectHelper,
            IUserSecurityService userSecurityService,
            Meldanix.WorkView.Solutions.IComponentManager componentManager,
            IPrivateDataSourceCacheProvider dataSourceCacheProvider,
            IProviderAccessPrivate providerAccessPrivate,
            ILegacyWorkView legacyWorkView)
        {
            // All six dependencies are checked here, so a resolver is never built with a null
            // service.
            Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));
            Guard.VerifyArgumentNotNull(userSecurityService, nameof(userSecurityService));
            Guard.VerifyArgumentNotNull(componentManager, nameof(componentManager));
            // legacyWorkView is checked before dataSourceCacheProvider and providerAccessPrivate,
            // so when several arguments are null the exception names the first in this order.
            Guard.VerifyArgumentNotNull(legacyWorkView, nameof(legacyWorkView));
            Guard.VerifyArgumentNotNull(dataSourceCacheProvider, nameof(dataSourceCacheProvider));
            Guard.VerifyArgumentNotNull(providerAccessPrivate, nameof(providerAccessPrivate));

            // Fields are assigned only after every check has passed.
            _userSecurityService = userSecurityService;
            _dataObjectHelper = dataObjectHelper;
            _componentManager = componentManager;
            _legacyWorkView = legacyWorkView;
            _dataSourceCacheProvider = dataSourceCacheProvider;
            _providerAccessPrivate = providerAccessPrivate;
        }

        /// <summary>
        /// Unless the caller says otherwise, the resolver uses the solution security context.
        /// </summary>
        public ISecurityResolver CreateSecurityResolver(string dataSourceName, SecurityContext securityContext = SecurityContext.Normal)
        {
            // dataSourceName is passed through without any check, so a null or empty name reaches
            // the resolver as given, and omitting securityContext passes SecurityContext.Normal;
            // the services follow in the same order as the constructor parameters.
            return new SecurityResolver(
                dataSourceName,
                securityContext,
                _dataObjectHelper,
                _userSecurityService,
                _componentManager,
                _dataSourceCacheProvider,
                _providerAccessPrivate,
                _legacyWorkView);
        }
    }
}
