/*
 * Bundles the services that data objects need behind one object. Six dependencies come straight
 * from the constructor, and the rest are pulled from the service provider on first use through
 * Lazy wrappers. Callers read everything through properties, so a service that is never asked for
 * is never resolved. A missing registration surfaces as an exception from GetRequiredService on
 * first property access rather than at construction. The two GetLoggingHelper overloads pass
 * straight through to the legacy work view.
 */
using System;
using System.Threading;
using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Core.Data;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Solutions;
using Meldanix.Unity.Logging;
using Microsoft.Extensions.DependencyInjection;
using Meldanix.Providers;

namespace Meldanix.WorkView.Core.Facades
{
	internal class DataObjectHelper : IDataObjectHelperPrivate, IDataObjectHelper
	{
		#region Private Members
		private readonly IServiceAccess _serviceAccess;

		private readonly ICoreProviderAccess _coreProviderAccess;
		private readonly IProviderAccess _providerAccess;
		private readonly ILegacyCoreAccess _legacyCoreAccess;
		private readonly ILegacyWorkView _legacyWorkView;
		#region Lazy properties
		/// <summary>
		/// Each Lazy here uses PublicationOnly: if several threads read a property at once, each
		/// may call GetRequiredService, but only the first result is stored and returned to all of
		/// them. An exception is not cached, so the next access tries again.
		/// </summary>
		private readonly Lazy<IMacroStringManagerFactory> _macroStringManagerFactory;
		private readonly Lazy<ISecurityAttributeResolverFactory> _securityAttributeResolverFactory;
		private readonly Lazy<IHelperObjectFactory> _helperObjectFactory;
		private readonly Lazy<IComponentFactory> _componentFactory;
		private readonly Lazy<IWorkflowProviderAccess> _workflowProviderAccess;
		private readonly Lazy<IWorkflowUtilityFactory> _workflowUtilityFactory;
		private readonly ILocalizedConfigItemProvider _localizedConfigItemProvider;
		private readonly Lazy<IWorkViewUtility> _workViewUtility;
		private readonly Lazy<IWorkViewContext> _workViewContext;
		#endregion
		#endregion

		#region Constructor
		/// <summary>
		/// Every one of the seven parameters goes through Guard.VerifyArgumentNotNull before any
		/// field is set. The Lazy factories capture serviceProvider itself, so it has to stay
		/// usable for as long as any lazy property may still be read for the first time.
		/// </summary>
		public DataObjectHelper(ILegacyCoreAccess legacyCoreAccess, IServiceProvider serviceProvider, IProviderAccess providerAccess,
			ICoreProviderAccess coreProviderAccess, IServiceAccess serviceAccess, ILocalizedConfigItemProvider localizedConfigItemProvider, ILegacyWorkView legacyWorkView)
		{
			Guard.VerifyArgumentNotNull(serviceProvider, nameof(serviceProvider));
			Guard.VerifyArgumentNotNull(coreProviderAccess, nameof(coreProviderAccess));
			Guard.VerifyArgumentNotNull(providerAccess, nameof(providerAccess));
			Guard.VerifyArgumentNotNull(legacyCoreAccess, nameof(legacyCoreAccess));
			Guard.VerifyArgumentNotNull(serviceAccess, nameof(serviceAccess));
			Guard.VerifyArgumentNotNull(legacyWorkView, nameof(legacyWorkView));
			Guard.VerifyArgumentNotNull(localizedConfigItemProvider, nameof(localizedConfigItemProvider));

			this._serviceAccess = serviceAccess;
			this._providerAccess = providerAccess;
			this._legacyCoreAccess = legacyCoreAccess;
			// Only the factory delegates are built here; no service is resolved during
			// construction, so constructing the helper does not construct any of these services.
			_macroStringManagerFactory = new Lazy<IMacroStringManagerFactory>(
				() => serviceProvider.GetRequiredService<IMacroStringManagerFactory>(),
				LazyThreadSafetyMode.PublicationOnly);
			_securityAttributeResolverFactory = new Lazy<ISecurityAttributeResolverFactory>(
				() => serviceProvider.GetRequiredService<ISecurityAttributeResolverFactory>(),
				LazyThreadSafetyMode.PublicationOnly);
			_helperObjectFactory = new Lazy<IHelperObjectFactory>(
				() => serviceProvider.GetRequiredService<IHelperObjectFactory>(),
				LazyThreadSafetyMode.PublicationOnly);
			_componentFactory = new Lazy<IComponentFactory>(
				() => serviceProvider.GetRequiredService<IComponentFactory>(),
				LazyThreadSafetyMode.PublicationOnly);
			_legacyWorkView = legacyWorkView;
			_coreProviderAccess = coreProviderAccess;
			this._localizedConfigItemProvider = localizedConfigItemProvider;
			this._workViewUtility = new Lazy<IWorkViewUtility>(
				() => serviceProvider.GetRequiredService<IWorkViewUtility>(),
				LazyThreadSafetyMode.PublicationOnly);
			this._workViewContext = new Lazy<IWorkViewContext>(
				() => serviceProvider.GetRequiredService<IWorkViewContext>(),
				LazyThreadSafetyMode.PublicationOnly);
			this._workflowProviderAccess = new Lazy<IWorkflowProviderAccess>(
				() => serviceProvider.GetRequiredService<IWorkflowProviderAccess>(),
				LazyThreadSafetyMode.PublicationOnly);
			this._workflowUtilityFactory = new Lazy<IWorkflowUtilityFactory>(
				() => serviceProvider.GetRequiredService<IWorkflowUtilityFactory>(),
				LazyThreadSafetyMode.PublicationOnly);
			this._keyGenerator = new Lazy<IKeyGenerator>(
				() => serviceProvider.GetRequiredService<IKeyGenerator>(),
				LazyThreadSafetyMode.PublicationOnly);
			this._serviceAccessPrivate = new Lazy<IServiceAccessPrivate>(
				() => serviceProvider.GetRequiredService<IServiceAccessPrivate>(),
				LazyThreadSafetyMode.PublicationOnly);
			this._transientResolverFactory = new Lazy<ITransientResolverFactory>(
				() => serviceProvider.GetRequiredService<ITransientResolverFactory>(),
				LazyThreadSafetyMode.PublicationOnly);
		}
		#endregion

		#region IDataObjectHelper Members

		/// <summary>
		/// Directly injected dependencies are returned as stored, while the lazy ones resolve on
		/// first read, so the first access to such a property may throw if its service is not
		/// registered.
		/// </summary>
		public ILocalizedConfigItemProvider LocalizedConfigItemProvider => this._localizedConfigItemProvider;

		public ICoreProviderAccess CoreProviderAccess => _coreProviderAccess;

		public IProviderAccess ProviderAccess => _providerAccess;

		public IMacroStringManagerFactory MacroStringManagerFactory => _macroStringManagerFactory.Value;

		public ISecurityAttributeResolverFactory SecurityAttributeResolverFactory => _securityAttributeResolverFactory.Value;

		public IHelperObjectFactory HelperObjectFactory => _helperObjectFactory.Value;

		public ILegacyWorkView LegacyWorkView => _legacyWorkView;
		
		public IServiceAccess ServiceAccess => _serviceAccess;
		
		public IComponentFactory ComponentFactory => _componentFactory.Value;
		
		public IWorkflowProviderAccess WorkflowProviderAccess => _workflowProviderAccess.Value;
		
		/// <summary>
		/// Only the factory is cached; its WorkflowUtility property is read again on every access,
		/// so the caller gets whatever that property returns at that moment.
		/// </summary>
		public IWorkflowUtility WorkflowUtility => _workflowUtilityFactory.Value.WorkflowUtility;
		
		public IWorkViewUtility WorkViewUtility => _workViewUtility.Value;
		
		public IWorkViewContext WorkViewContext => _workViewContext.Value;

		/// <summary>
		/// These lazy fields are declared next to their properties but are still assigned in the
		/// constructor, the only place a readonly field can be set.
		/// </summary>
		private readonly Lazy<IKeyGenerator> _keyGenerator;
		public IKeyGenerator KeyGenerator => _keyGenerator.Value;
		
		private readonly Lazy<IServiceAccessPrivate> _serviceAccessPrivate;
		public IServiceAccessPrivate ServiceAccessPrivate => _serviceAccessPrivate.Value;
		
		private readonly Lazy<ITransientResolverFactory> _transientResolverFactory;
		public ITransientResolverFactory TransientResolverFactory => _transientResolverFactory.Value;

		/// <summary>
		/// Both overloads hand the call to the legacy work view unchanged: this one identifies the
		/// target by session, the other by data source name, and loggingType is passed through as
		/// given.
		/// </summary>
		public ISessionDiagnosticsHelper GetLoggingHelper(ISession session, SessionLoggingType loggingType)
		{
			return _legacyWorkView.GetSessionDiagnosticsHelper(session, loggingType);
		}

		public ISessionDiagnosticsHelper GetLoggingHelper(string dataSourceName, SessionLoggingType loggingType)
		{
			return _legacyWorkView.GetSessionDiagnosticsHelper(dataSourceName, loggingType);
		}
		#endregion
	}
}
