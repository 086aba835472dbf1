using Meldanix.Providers;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView
{
    /// <summary>
    /// Service locator passed to data objects so they can reach providers, factories and utilities
    /// without building them. Every member is read-only, so the helper decides which implementation
    /// a caller receives.
    /// </summary>
    public interface IDataObjectHelper
    {
        #region Public Properties
        /// <summary>
        /// Accessor for the ILocalizedConfigItemProvider implementation.
        /// </summary>
        ILocalizedConfigItemProvider LocalizedConfigItemProvider { get; }

        /// <summary>
        /// Provides access to core implementations of Core Providers.
        /// </summary>
        ICoreProviderAccess CoreProviderAccess { get; }

        /// <summary>
        /// Provides access to extensions of Core Providers.
        /// </summary>
        IProviderAccess ProviderAccess { get; }

        /// <summary>
        /// Provides access to several key object service implementations.
        /// </summary>
        IServiceAccess ServiceAccess { get; }

        /// <summary>
        /// Builds out the necessary IMacroStringManager implementation.
        /// </summary>
        IMacroStringManagerFactory MacroStringManagerFactory { get; }

        /// <summary>
        /// A factory for creating runtime instances of ISecurityAttributeResolver.
        /// </summary>
        ISecurityAttributeResolverFactory SecurityAttributeResolverFactory { get; }

        /// <summary>
        /// A helper object factory that provides instance type variants.
        /// </summary>
        IHelperObjectFactory HelperObjectFactory { get; }

        /// <summary>
        /// Provides a concrete implementation of ITransientResolverFactory.
        /// </summary>
        ITransientResolverFactory TransientResolverFactory { get; }

        /// <summary>
        /// Provides a concrete implementation of ILegacyWorkView.
        /// </summary>
        ILegacyWorkView LegacyWorkView { get; }
        #endregion // Public Properties

        #region Public Methods
        /// <summary>
        /// Use this method to create an ISessionDiagnosticsManager for a specific logging type for logging actions to document the Session's actions.
        /// </summary>
        /// <param name="session">The session associated with the logging helper.</param>
        /// <param name="loggingType">The intended logging type of the logging helper.</param>
        /// <returns>An ISessionDiagnosticsHelper instance.</returns>
        ISessionDiagnosticsHelper GetLoggingHelper(ISession session, SessionLoggingType loggingType);

        /// <summary>
        /// Use this method to create an ISessionDiagnosticsManager for a specific logging type and data source for logging actions to document the Session's actions.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source connection associated with the logging helper.</param>
        /// <param name="loggingType">The intended logging type of the logging helper.</param>
        /// <returns>An ISessionDiagnosticsHelper instance.</returns>
        ISessionDiagnosticsHelper GetLoggingHelper(string dataSourceName, SessionLoggingType loggingType);

        /// <summary>
        /// Provides the services of the IComponentFactory interface.
        /// </summary>
        /// <remarks>
        /// Only called by Core WorkView components.
        /// </remarks>
        IComponentFactory ComponentFactory { get; }

        /// <summary>
        /// Provides access to IWorkflowProviderAccess.
        /// </summary>
        IWorkflowProviderAccess WorkflowProviderAccess { get; }

        /// <summary>
        /// A factory for creating runtime instances of IWorkflowUtility.
        /// </summary>
        IWorkflowUtility WorkflowUtility { get; }

        /// <summary>
        /// A factory for creating runtime instances of IWorkViewUtility.
        /// </summary>
        IWorkViewUtility WorkViewUtility { get; }
        /// <summary>
        /// A factory for creating runtime instances of IWorkViewContext.
        /// </summary>
        IWorkViewContext WorkViewContext { get; }
        /// <summary>
        /// A factory for creating instances of IKeyGenerator.
        /// </summary>
        IKeyGenerator KeyGenerator { get; }
        #endregion // Public Methods
    }
}
