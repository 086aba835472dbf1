/*
 * Gives WorkView code a single object through which to reach its domain services, each resolved
 * from the dependency injection container on first use and then cached. Each service sits in a
 * Lazy whose factory calls GetRequiredService, so the constructor resolves nothing. A service
 * missing from the container shows up only when its property is first read, and it does so as an
 * exception from GetRequiredService. Once a property has returned a value, this instance keeps
 * returning that same object for as long as it lives, whatever lifetime the registration has.
 */
using System;
using System.Threading;
using Microsoft.Extensions.DependencyInjection;
using Meldanix.WorkView.Core.FilterQuery;
using Meldanix.WorkView.Core.Services;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Core.Facades
{
    internal class ServiceAccess : IServiceAccessPrivate
    {
        /// <summary>
        /// The container every lazy factory below resolves from; it is captured at construction and
        /// read only when a service is first requested.
        /// </summary>
        private readonly IServiceProvider _serviceProvider;

        /// <summary>
        /// One Lazy per exposed service, each set in the constructor and read only through its
        /// matching property. PublicationOnly lets several threads run a factory at once; the first
        /// result to finish is stored and the rest are dropped. A factory that throws leaves
        /// nothing cached, so the next read tries the resolve again.
        /// </summary>
        private readonly Lazy<IAggregateToGenericDataObjectAdapter> _aggregateToGenericDataObjectAdapter;
        private readonly Lazy<IAttributeEncryptionService> _attributeEncryptionService;
        private readonly Lazy<IAttributeService> _attributeService;
        private readonly Lazy<IComponentServicePrivate> _componentServicePrivate;
        private readonly Lazy<ICompositeKeyService> _compositeKeyService;
        private readonly Lazy<IDataSetValueService> _dataSetValueService;
        private readonly Lazy<IExternalDataManagerService> _externalDataManagerService;
        private readonly Lazy<IFilterQueryService> _filterQueryService;
        private readonly Lazy<IFilterService> _filterService;
        private readonly Lazy<IInstitutionService> _institutionService;
        private readonly Lazy<IItemListEntryService> _itemListEntryService;
        private readonly Lazy<INotificationService> _notificationService;
        private readonly Lazy<IObjectDocumentService> _objectDocumentService;
        private readonly Lazy<IObjectService> _objectService;
        private readonly Lazy<IResourceService> _resourceService;
        private readonly Lazy<ISequenceService> _sequenceService;
        private readonly Lazy<ISessionStateService> _sessionStateService;
        private readonly Lazy<IUnityScriptService> _unityScriptService;
        private readonly Lazy<IUserSecurityService> _userSecurityService;
        private readonly Lazy<IViewDataService> _viewDataService;

        /// <summary>
        /// Only wires up the factories; no service is created here, so building this object stays
        /// cheap even when most of the services are never used.
        /// </summary>
        public ServiceAccess(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;

            // Each factory is a closure over this instance's _serviceProvider rather than the
            // parameter, so every resolve goes through the same provider the object was built
            // with.
            _aggregateToGenericDataObjectAdapter =
                new Lazy<IAggregateToGenericDataObjectAdapter>(() => _serviceProvider.GetRequiredService<IAggregateToGenericDataObjectAdapter>(), LazyThreadSafetyMode.PublicationOnly);
            _attributeEncryptionService =
                new Lazy<IAttributeEncryptionService>(() => _serviceProvider.GetRequiredService<IAttributeEncryptionService>(), LazyThreadSafetyMode.PublicationOnly);
            _attributeService =
                new Lazy<IAttributeService>(() => _serviceProvider.GetRequiredService<IAttributeService>(), LazyThreadSafetyMode.PublicationOnly);
            _componentServicePrivate =
                new Lazy<IComponentServicePrivate>(() => _serviceProvider.GetRequiredService<IComponentServicePrivate>(), LazyThreadSafetyMode.PublicationOnly);
            _compositeKeyService =
                new Lazy<ICompositeKeyService>(() => _serviceProvider.GetRequiredService<ICompositeKeyService>(), LazyThreadSafetyMode.PublicationOnly);
            _dataSetValueService =
                new Lazy<IDataSetValueService>(() => _serviceProvider.GetRequiredService<IDataSetValueService>(), LazyThreadSafetyMode.PublicationOnly);
            _externalDataManagerService =
                new Lazy<IExternalDataManagerService>(() => _serviceProvider.GetRequiredService<IExternalDataManagerService>(), LazyThreadSafetyMode.PublicationOnly);
            _externalDataManagerService =
                new Lazy<IExternalDataManagerService>(() => _serviceProvider.GetRequiredService<IExternalDataManagerService>(), LazyThreadSafetyMode.PublicationOnly);
            _filterQueryService =
                new Lazy<IFilterQueryService>(() => _serviceProvider.GetRequiredService<IFilterQueryService>(), LazyThreadSafetyMode.PublicationOnly);
            _filterService =
                new Lazy<IFilterService>(() => _serviceProvider.GetRequiredService<IFilterService>(), LazyThreadSafetyMode.PublicationOnly);
            _institutionService =
                new Lazy<IInstitutionService>(() => _serviceProvider.GetRequiredService<IInstitutionService>(), LazyThreadSafetyMode.PublicationOnly);
            _itemListEntryService =
                new Lazy<IItemListEntryService>(() => _serviceProvider.GetRequiredService<IItemListEntryService>(), LazyThreadSafetyMode.PublicationOnly);
            _notificationService =
                new Lazy<INotificationService>(() => _serviceProvider.GetRequiredService<INotificationService>(), LazyThreadSafetyMode.PublicationOnly);
            _objectDocumentService =
                new Lazy<IObjectDocumentService>(() => _serviceProvider.GetRequiredService<IObjectDocumentService>(), LazyThreadSafetyMode.PublicationOnly);
            _objectService =
                new Lazy<IObjectService>(() => _serviceProvider.GetRequiredService<IObjectService>(), LazyThreadSafetyMode.PublicationOnly);
            _resourceService =
                new Lazy<IResourceService>(() => _serviceProvider.GetRequiredService<IResourceService>(), LazyThreadSafetyMode.PublicationOnly);
            _sequenceService =
                new Lazy<ISequenceService>(() => _serviceProvider.GetRequiredService<ISequenceService>(), LazyThreadSafetyMode.PublicationOnly);
            _sessionStateService =
                new Lazy<ISessionStateService>(() => _serviceProvider.GetRequiredService<ISessionStateService>(), LazyThreadSafetyMode.PublicationOnly);
            _unityScriptService =
                new Lazy<IUnityScriptService>(() => _serviceProvider.GetRequiredService<IUnityScriptService>(), LazyThreadSafetyMode.PublicationOnly);
            _userSecurityService =
                new Lazy<IUserSecurityService>(() => _serviceProvider.GetRequiredService<IUserSecurityService>(), LazyThreadSafetyMode.PublicationOnly);
            _viewDataService =
                new Lazy<IViewDataService>(() => _serviceProvider.GetRequiredService<IViewDataService>(), LazyThreadSafetyMode.PublicationOnly);
        }

        /// <summary>
        /// Each property forces its Lazy. For example, if two threads read FilterService for the
        /// first time together, both may call GetRequiredService, but both receive the one instance
        /// that was stored first.
        /// </summary>
        public IAggregateToGenericDataObjectAdapter AggregateToGenericDataObjectAdapter => _aggregateToGenericDataObjectAdapter.Value;
        public IAttributeEncryptionService AttributeEncryptionService => _attributeEncryptionService.Value;
        public IAttributeService AttributeService => _attributeService.Value;
        public IComponentServicePrivate ComponentServicePrivate => _componentServicePrivate.Value;
        public ICompositeKeyService CompositeKeyService => _compositeKeyService.Value;
        public IDataSetValueService DataSetValueService => _dataSetValueService.Value;
        public IExternalDataManagerService ExternalDataManagerService => _externalDataManagerService.Value;
        public IFilterQueryService FilterQueryService => _filterQueryService.Value;
        public IFilterService FilterService => _filterService.Value;
        public IInstitutionService InstitutionService => _institutionService.Value;
        public IItemListEntryService ItemListEntryService => _itemListEntryService.Value;
        public INotificationService NotificationService => _notificationService.Value;
        public IObjectDocumentService ObjectDocumentService => _objectDocumentService.Value;
        public IObjectService ObjectService => _objectService.Value;
        public IResourceService ResourceService => _resourceService.Value;
        public ISequenceService SequenceService => _sequenceService.Value;
        public ISessionStateService SessionStateService => _sessionStateService.Value;
        public IUnityScriptService UnityScriptService => _unityScriptService.Value;
        public IUserSecurityService UserSecurityService => _userSecurityService.Value;
        public IViewDataService ViewDataService => _viewDataService.Value;
    }
}
