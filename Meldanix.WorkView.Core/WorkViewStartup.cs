/*
 * Registers WorkView's facades, data-access classes, services and providers with the Microsoft
 * dependency injection container, and sets up the WorkViewOptions pipeline. Both public overloads
 * end in the second one, which checks the collection, adds the options infrastructure and a
 * default options configurer, and then registers the implementations. Nearly all of them are
 * singletons added through TryAdd, so a service type the host has already registered keeps the
 * host's implementation. Some public interfaces are forwarded by factory lambdas to a private
 * interface so that both resolve to one shared object. An options delegate from the caller is
 * registered last, which makes it run after the defaults.
 */
using System;

using Meldanix.Common;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.Core.Data;
using Meldanix.WorkView.Core.Services;
using Meldanix.WorkView.Core.Facades;
using Meldanix.WorkView.Core.Solutions;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Core.Doctor.DataObjectUpdater;
using Meldanix.WorkView.XmlDataMapping;
using Meldanix.WorkView.Core.Workflow;
using Meldanix.WorkView.Core.DataAccess;
using Meldanix.WorkView.Data.Solutions;
using Meldanix.WorkView.Solutions;
using Meldanix.WorkView.Core.Doctor.ViewUpdater;
using Meldanix.WorkView.Core.Doctor;
using Meldanix.WorkView.Core.FilterQuery;
using Meldanix.WorkView.Core.Providers;
using Meldanix.WorkView.Core.UniversalDocument;
using Meldanix.WorkView.Core.ReportProcessor;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Core.Query;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Providers;

using Meldanix.WorkView.Core.Options;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Options;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Defines extension methods for configuring service registration of all WorkView services
    /// </summary>
    public static class WorkViewStartup
    {
        /// <summary>
        /// Configures the specified service collection to launch the WorkView services
        /// </summary>
        /// <param name="coll">The service collection to automatically register WorkView services on</param>
        /// <returns>The update service collection</returns>
        /// <exception cref="ArgumentNullException"><paramref name="coll"/> is <see langword="null"/></exception>
        public static IServiceCollection AddWorkViewServices(this IServiceCollection coll)
        {
            // The null check runs here, before delegating, so a null collection is reported under
            // this overload's own parameter name and not under the name used by the other
            // overload.
            Guard.VerifyArgumentNotNull(coll, nameof(coll));
            // Passing null as the delegate makes the other overload skip its Configure call.
            // WorkViewOptions then receives only what ConfigureDefaultWorkViewOptions and any
            // configurers the host registered itself apply to it.
            return coll.AddWorkViewServices(null);
        }

        /// <summary>
        /// Configures the specified service collection to launch the WorkView services
        /// </summary>
        /// <param name="servicesCollection">The service collection to automatically register WorkView services on</param>
        /// <returns>The update service collection</returns>
        /// <exception cref="ArgumentNullException"><paramref name="servicesCollection"/> is <see langword="null"/></exception>
        public static IServiceCollection AddWorkViewServices(this IServiceCollection servicesCollection, Action<WorkViewOptions> fnConfigureOptions)
        {
            // The check comes before any registration, so a rejected call leaves nothing
            // half-registered.
            Guard.VerifyArgumentNotNull(servicesCollection, nameof(servicesCollection));

            //Registers the IOptions service so you can inject IOptions on options classes either created by this extension
            //  or your own options classes. Best Practice
            servicesCollection.AddOptions();
            // TryAddSingleton adds this default configurer only if no
            // IConfigureOptions<WorkViewOptions> is registered yet. If a host calls
            // services.Configure<WorkViewOptions> before calling this method, that registration
            // already exists and the default configurer is never added. Configurers registered
            // after this line, including the one at the end of this method, run after it and can
            // overwrite the default values.
            servicesCollection.TryAddSingleton<IConfigureOptions<WorkViewOptions>, ConfigureDefaultWorkViewOptions>();


            // Every TryAddSingleton below follows the same rule: the first registration of a
            // service type wins. To replace an implementation, a host must register its own type
            // before calling AddWorkViewServices. Each singleton is created once per built service
            // provider and shared by every consumer and scope, so any state it keeps is shared as
            // well.
            servicesCollection.TryAddSingleton<ICoreProviderAccess, CoreProviderAccess>();
            servicesCollection.TryAddSingleton<IDataAccessFacade, DataAccessFacade>();
            // The factory asks the container for IDataObjectHelperPrivate, so IDataObjectHelper
            // and IDataObjectHelperPrivate resolve to the same DataObjectHelper object.
            // Registering DataObjectHelper directly under IDataObjectHelper would create a second,
            // independent instance. The lambda runs only at resolution time, which is why it can
            // appear before the registration on the next line.
            servicesCollection.TryAddSingleton<IDataObjectHelper>(prov => prov.GetRequiredService<IDataObjectHelperPrivate>());
            servicesCollection.TryAddSingleton<IDataObjectHelperPrivate, DataObjectHelper>();
            servicesCollection.TryAddSingleton<ILegacyCoreAccess, LegacyCoreAccess>();
            servicesCollection.TryAddSingleton<IObjectFacade, ObjectFacade>();
            // IProviderAccess and IProviderAccessPrivate resolve to one ProviderAccess instance
            // through the same forwarding pattern used for the data object helper.
            servicesCollection.TryAddSingleton<IProviderAccess>(prov => prov.GetRequiredService<IProviderAccessPrivate>());
            servicesCollection.TryAddSingleton<IProviderAccessPrivate, ProviderAccess>();
            // IServiceAccess is forwarded the same way, so both access interfaces return the
            // single ServiceAccess singleton.
            servicesCollection.TryAddSingleton<IServiceAccess>(prov => prov.GetRequiredService<IServiceAccessPrivate>());
            servicesCollection.TryAddSingleton<IServiceAccessPrivate, ServiceAccess>();
            servicesCollection.TryAddSingleton<IWorkflowProviderAccess, WorkflowProviderAccess>();
            servicesCollection.TryAddSingleton<IMetadataListDataAccess, MetadataListDataAccess>();
            servicesCollection.TryAddSingleton<IMobileAppDataAccess, MobileAppDataAccess>();
            servicesCollection.TryAddSingleton<IObjectDataAccess, ObjectDataAccess>();
            servicesCollection.TryAddSingleton<IMobileComponentDataAccess, MobileComponentDataAccess>();
            servicesCollection.TryAddSingleton<IOutlookDataAccess, OutlookDataAccess>();
            servicesCollection.TryAddSingleton<IQueryDataAccess, QueryDataAccess>();
            // ObjectQueryBuilder is registered as a singleton among the data-access types, so a
            // single builder instance serves every consumer.
            servicesCollection.TryAddSingleton<IObjectQueryBuilder, ObjectQueryBuilder>();
            servicesCollection.TryAddSingleton<ITransferDataAccess, TransferDataAccess>();
            servicesCollection.TryAddSingleton<IComponentScriptDataAccess, ComponentScriptDataAccess>();
            servicesCollection.TryAddSingleton<IComponentStyleDataAccess, ComponentStyleDataAccess>();
            servicesCollection.TryAddSingleton<ILegacyViewDataAccess, LegacyViewDataAccess>();
            servicesCollection.TryAddSingleton<ITableUpdaterDataAccess, TableUpdaterDataAccess>();
            // Workflow utility and work item creation go through these factories. Each factory is
            // itself a singleton, while the objects it produces are not managed by the container.
            servicesCollection.TryAddSingleton<IWorkflowUtilityFactory, WorkflowUtilityFactory>();
            servicesCollection.TryAddSingleton<IWorkViewWorkItemFactory, WorkViewWorkItemFactory>();

            // From here on, each data-access interface is mapped to its implementation by type.
            // When one class appears under several interfaces, the container keeps one singleton
            // per service type and not one per class. For example, resolving IDataSetDataAccess
            // and IDataSetValueDataAccess yields two separate DataSetDataAccess objects.
            servicesCollection.TryAddSingleton<IAssociationMapDataAccess, AssociationMapDataAccess>();
            servicesCollection.TryAddSingleton<IAttributeDataAccess, AttributeDataAccess>();
            servicesCollection.TryAddSingleton<IAttributeMaskDataAccess, AttributeMaskDataAccess>();
            servicesCollection.TryAddSingleton<ICalendarViewDataAccess, CalendarViewDataAccess>();
            servicesCollection.TryAddSingleton<IClassDataAccess, ClassDataAccess>();
            servicesCollection.TryAddSingleton<IClassDocTypeDataAccess, ClassDocTypeDataAccess>();
            servicesCollection.TryAddSingleton<IClassTriggerBucketDataAccess, ClassTriggerBucketDataAccess>();
            servicesCollection.TryAddSingleton<IClassTriggerDataAccess, ClassTriggerDataAccess>();
            // Despite the unusual spacing before the parentheses, this is an ordinary generic
            // TryAddSingleton call mapping ICompositeKeyDataAccess to CompositeKeyDataAccess.
            servicesCollection.TryAddSingleton<ICompositeKeyDataAccess, CompositeKeyDataAccess > ();
            servicesCollection.TryAddSingleton<IConstraintDataAccess, ConstraintDataAccess>();
            servicesCollection.TryAddSingleton<IConstraintSetDataAccess, ConstraintSetDataAccess>();
            servicesCollection.TryAddSingleton<IDataSetDataAccess, DataSetDataAccess>();
            // DataSetDataAccess serves the data set value interface here, but as its own
            // singleton, separate from the one registered on the line above.
            servicesCollection.TryAddSingleton<IDataSetValueDataAccess, DataSetDataAccess>();
            servicesCollection.TryAddSingleton<IDescriptionDataAccess, DescriptionDataAccess>();
            servicesCollection.TryAddSingleton<IDocTypeAssociationDataAccess, DocTypeAssociationDataAccess>();
            servicesCollection.TryAddSingleton<IEncryptedAlphanumericDataAccess, EncryptedAlphanumericDataAccess>();
            // FilterDataAccess backs nine filter-related interfaces through the type registrations
            // from here to the filter view attribute line. Because each is a separate descriptor,
            // resolving all nine constructs up to nine FilterDataAccess instances, which do not
            // share instance state. Forwarding lambdas like the ones near the top would be needed
            // to make them share one object.
            servicesCollection.TryAddSingleton<IFilterBarDataAccess, FilterDataAccess>();
            servicesCollection.TryAddSingleton<IFilterBarItemDataAccess, FilterDataAccess>();
            servicesCollection.TryAddSingleton<IFilterBarItemUserSettingsDataAccess, FilterDataAccess>();
            servicesCollection.TryAddSingleton<IFilterBarSubFilterDataAccess, FilterDataAccess>();
            servicesCollection.TryAddSingleton<IFilterConstraintDataAccess, FilterDataAccess>();
            // Filter copying is the one filter interface in this block that uses its own class,
            // FilterCopyDataAccess, and not FilterDataAccess.
            servicesCollection.TryAddSingleton<IFilterCopyDataAccess, FilterCopyDataAccess>();
            servicesCollection.TryAddSingleton<IFilterDataAccess, FilterDataAccess>();
            servicesCollection.TryAddSingleton<IFilterEntryAttributeDataAccess, FilterDataAccess>();
            servicesCollection.TryAddSingleton<IFilterSortDataAccess, FilterDataAccess>();
            servicesCollection.TryAddSingleton<IFilterUserOverrideDataAccess, FilterDataAccess>();
            servicesCollection.TryAddSingleton<IFilterViewAttributeDataAccess, FilterDataAccess>();
            servicesCollection.TryAddSingleton<IFormatlessTextDataAccess, FormatlessTextDataAccess>();
            servicesCollection.TryAddSingleton<IFormattedTextDataAccess, FormattedTextDataAccess>();
            servicesCollection.TryAddSingleton<IHistMemoDataAccess, HistMemoDataAccess>();
            servicesCollection.TryAddSingleton<IItemListEntryDataAccess, ItemListEntryDataAccess>();
            servicesCollection.TryAddSingleton<ILobInfoDataAccess, LobInfoDataAccess>();
            servicesCollection.TryAddSingleton<IMemoDataAccess, MemoDataAccess>();
            servicesCollection.TryAddSingleton<IMobileAppPropDataAccess, MobileAppPropDataAccess>();
            servicesCollection.TryAddSingleton<IMobileComponentPropDataAccess, MobileComponentPropDataAccess>();
            servicesCollection.TryAddSingleton<IModuleAssociationDataAccess, ModuleAssociationDataAccess>();
            servicesCollection.TryAddSingleton<IObjectHistoryDataAccess, ObjectHistoryDataAccess>();
            servicesCollection.TryAddSingleton<IObjectSyncDataAccess, ObjectSyncDataAccess>();
            // PartialDataAccess is registered under both the partial attribute and the partial
            // data access interfaces, giving two independent singletons.
            servicesCollection.TryAddSingleton<IPartialAttributeDataAccess, PartialDataAccess>();
            servicesCollection.TryAddSingleton<IPartialDataAccess, PartialDataAccess>();
            servicesCollection.TryAddSingleton<IPurgeObjectDataAccess, PurgeObjectDataAccess>();
            servicesCollection.TryAddSingleton<IResourceDataAccess, ResourceDataAccess>();
            // SubFilterDataAccess likewise backs two interfaces, constraint and sub-filter, as two
            // separate singletons.
            servicesCollection.TryAddSingleton<ISubFilterConstraintDataAccess, SubFilterDataAccess>();
            servicesCollection.TryAddSingleton<ISubFilterDataAccess, SubFilterDataAccess>();
            servicesCollection.TryAddSingleton<ISystemPropertyDataAccess, SystemPropertyDataAccess>();
            servicesCollection.TryAddSingleton<ITextDataAccess, TextDataAccess>();
            servicesCollection.TryAddSingleton<IUnityScriptDataAccess, UnityScriptDataAccess>();
            servicesCollection.TryAddSingleton<IUserDefinedNotificationDataAccess, UserDefinedNotificationDataAccess>();
            servicesCollection.TryAddSingleton<IUserObjectDataAccess, UserObjectDataAccess>();
            // The V2 view item interface is served by ViewItemDataAccess, a class whose name
            // differs from the interface's prefix.
            servicesCollection.TryAddSingleton<IV2ViewItemDataAccess, ViewItemDataAccess>();
            servicesCollection.TryAddSingleton<IWorkflowUtilityDataAccess, WorkflowUtilityDataAccess>();
            servicesCollection.TryAddSingleton<IWsdlInfoDataAccess, WsdlInfoDataAccess>();
            servicesCollection.TryAddSingleton<IUserSettingsDataAccess, UserSettingsDataAccess>();
            servicesCollection.TryAddSingleton<IDBCommandDataAccess, DBCommandDataAccess>();
            servicesCollection.TryAddSingleton<IComponentDataAccess, ComponentDataAccess>();
            servicesCollection.TryAddSingleton<IViewUpdaterDataAccess, ViewUpdaterDataAccess>();
            servicesCollection.TryAddSingleton<IObjectDocumentDataAccess, ObjectDocumentDataAccess>();
            servicesCollection.TryAddSingleton<ISequenceDataAccess, SequenceDataAccess>();
            servicesCollection.TryAddSingleton<IObjectHeaderFooterDataAccess, ObjectHeaderFooterDataAccess>();
            servicesCollection.TryAddSingleton<IObjectHeaderFooterCellDataAccess, ObjectHeaderFooterCellDataAccess>();
            servicesCollection.TryAddSingleton<IMobileAppPageDataAccess, MobileAppPageDataAccess>();
            servicesCollection.TryAddSingleton<IMobileFabPropDataAccess, MobileFabPropDataAccess>();
            servicesCollection.TryAddSingleton<IMobileFabDataAccess, MobileFabDataAccess>();
            servicesCollection.TryAddSingleton<IOperationDataAccess, OperationDataAccess>();
            servicesCollection.TryAddSingleton<INotificationDataAccess, NotificationDataAccess>();
            servicesCollection.TryAddSingleton<IClientScriptDataAccess, ClientScriptDataAccess>();
            // Unlike the registrations around it, this uses AddSingleton, which always appends a
            // descriptor. If the host registered IObjectCacheService earlier, a plain resolution
            // now returns ObjectCacheService, because the last descriptor wins. A request for
            // IEnumerable<IObjectCacheService> returns both registrations.
            servicesCollection.AddSingleton<IObjectCacheService, ObjectCacheService>();
            
            // The adapter is registered with TryAdd like the data-access types, so a host
            // registration made earlier takes its place.
            servicesCollection.TryAddSingleton<IAggregateToGenericDataObjectAdapter, AggregateToGenericDataObjectAdapter>();
            
            
               
            // Service registrations start here. The Services qualifier on ApplicationService
            // selects the class in that child namespace of Meldanix.WorkView.Core.
            servicesCollection.TryAddSingleton<IApplicationServicePrivate, Services.ApplicationService>();
            servicesCollection.TryAddSingleton<IAttributeEncryptionService, AttributeEncryptionService>();
            servicesCollection.TryAddSingleton<IAttributeMappingResolverFactory, AttributeMappingResolverFactory>();
            servicesCollection.TryAddSingleton<IAttributeService, AttributeService>();
            // The calendar view interface is written with its full namespace,
            // Meldanix.Common.Core.WorkView.Models.FilterModels, and is resolved by that exact
            // type.
            servicesCollection.TryAddSingleton<Meldanix.Common.Core.WorkView.Models.FilterModels.ICalendarViewService, CalendarViewService>();
            servicesCollection.TryAddSingleton<IClassTriggerManagerFactory, ClassTriggerManagerFactory>();
            servicesCollection.TryAddSingleton<IComponentFactory, ComponentFactory>();
            servicesCollection.TryAddSingleton<IComponentManager, ComponentManager>();
            // IComponentService forwards to IComponentServicePrivate, so both names return the one
            // ComponentService singleton registered on the next line.
            servicesCollection.TryAddSingleton<IComponentService>(prov => prov.GetRequiredService<IComponentServicePrivate>());
            servicesCollection.TryAddSingleton<IComponentServicePrivate, ComponentService>();
            servicesCollection.TryAddSingleton<IDataSetValueService, DataSetValueService>();
            // Only the private description interface is registered for DescriptionService here; no
            // public counterpart is mapped to it in this method.
            servicesCollection.TryAddSingleton<IDescriptionServicePrivate, DescriptionService>();
            servicesCollection.TryAddSingleton<IDescriptionServicePrivate, DescriptionService>();
            servicesCollection.TryAddSingleton<IDisplayTemplateService, DisplayTemplateService>();
            servicesCollection.TryAddSingleton<IDoctorTestFactory, DoctorTestFactory>();
            servicesCollection.TryAddSingleton<IDTLoadClassDataSourceService, DTLoadClassDataSourceService>();
            servicesCollection.TryAddSingleton<IEquationManifestService, EquationManifestService>();
            servicesCollection.TryAddSingleton<IEquationProcessorFactory, EquationProcessorFactory>();
            servicesCollection.TryAddSingleton<IEventLogService, EventLogService>();
            servicesCollection.TryAddSingleton<IExternalDataManagerService, ExternalDataManagerService>();
            servicesCollection.TryAddSingleton<IFilterBarItemService, FilterBarItemService>();
            servicesCollection.TryAddSingleton<IFilterCopyService, FilterCopyService>();
            servicesCollection.TryAddSingleton<IFilterQueryService, FilterQueryService>();
            servicesCollection.TryAddSingleton<IFilterService, FilterService>();
            servicesCollection.TryAddSingleton<IFullTextFilterEntryAttributeService, FullTextFilterEntryAttributeService>();
            servicesCollection.TryAddSingleton<IHelperObjectFactory, HelperObjectFactory>();
            servicesCollection.TryAddSingleton<IInstitutionService, InstitutionService>();
            servicesCollection.TryAddSingleton<IItemListEntryService, ItemListEntryService>();
            servicesCollection.TryAddSingleton<IKeyGenerator, WVKeyGenerator>();
            // The license manager implementation is the nested type LicenseManager inside
            // WorkViewContext, registered as its own singleton, separate from the IWorkViewContext
            // registration further down.
            servicesCollection.TryAddSingleton<ILicenseManager, WorkViewContext.LicenseManager>();
            servicesCollection.TryAddSingleton<ILobDataManagerFactory, LobDataManagerFactory>();
            servicesCollection.TryAddSingleton<IMacroStringManagerFactory, MacroStringManagerFactory>();
            servicesCollection.TryAddSingleton<IMobileComponentService, MobileComponentService>();
            servicesCollection.TryAddSingleton<INotificationService, NotificationService>();
            servicesCollection.TryAddSingleton<IObjectDocumentService, ObjectDocumentService>();
            servicesCollection.TryAddSingleton<IObjectFactory, ObjectFactory>();
            servicesCollection.TryAddSingleton<IObjectHistoryService, ObjectHistoryService>();
            servicesCollection.TryAddSingleton<IObjectInstanceDataAccessFactory, ObjectDataAccessFactory>();
            // IObjectService forwards to IObjectServicePrivate, so public and private callers
            // share one ObjectService and whatever state it holds.
            servicesCollection.TryAddSingleton<IObjectService>(prov => prov.GetRequiredService<IObjectServicePrivate>());
            servicesCollection.TryAddSingleton<IObjectServicePrivate, ObjectService>();
            servicesCollection.TryAddSingleton<IObjectSyncService, ObjectSyncService>();
            servicesCollection.TryAddSingleton<IOutlookService, OutlookService>();
            servicesCollection.TryAddSingleton<IOutlookSynchronizationManagerFactory, OutlookSynchronizationManagerFactory>();
            // The Query qualifier picks QueryItemService from the Query child namespace for this
            // interface.
            servicesCollection.TryAddSingleton<IQueryItemService, Query.QueryItemService>();
            servicesCollection.TryAddSingleton<IReportManagerFactory, ReportManagerFactory>();
            servicesCollection.TryAddSingleton<IReportProcessorFactory, ReportProcessorFactory>();           
            servicesCollection.TryAddSingleton<IResourceService, ResourceService>();
            servicesCollection.TryAddSingleton<ISecurityAttributeResolverFactory, SecurityAttributeResolverFactory>();
            servicesCollection.TryAddSingleton<ISecurityResolverFactory, SecurityResolverFactory>();
            servicesCollection.TryAddSingleton<ISequenceService, SequenceService>();
            servicesCollection.TryAddSingleton<ISessionStateService, SessionStateService>();
            servicesCollection.TryAddSingleton<ISystemPropertyService, SystemPropertyService>();
            servicesCollection.TryAddSingleton<ITransientResolverFactory, TransientResolverFactory>();
            // The Services qualifier picks UnityScriptService from the Services child namespace.
            servicesCollection.TryAddSingleton<IUnityScriptService, Services.UnityScriptService>();
            servicesCollection.TryAddSingleton<IUserDefinedNotificationService, UserDefinedNotificationService>();
            servicesCollection.TryAddSingleton<IUserSecurityRepositoryFactory, UserSecurityRepositoryFactory>();
            servicesCollection.TryAddSingleton<IUserSecurityService, UserSecurityService>();
            // IV3ViewItemFactory is bound to the V3ViewItemFactory class in the
            // LegacyV2UIComponents.V3Adapters namespace under Solutions.
            servicesCollection.TryAddSingleton<IV3ViewItemFactory, Solutions.LegacyV2UIComponents.V3Adapters.V3ViewItemFactory>();
            servicesCollection.TryAddSingleton<IViewDataService, ViewDataService>();
            servicesCollection.TryAddSingleton<IWcfDataManagerFactory, WcfDataManagerFactory>();
            // WorkViewContext is a singleton, so every consumer in the provider shares one context
            // object.
            servicesCollection.TryAddSingleton<IWorkViewContext, WorkViewContext>();
            // The table factory comes from the Meldanix.Core.Workview namespace, which is named
            // here in full.
            servicesCollection.TryAddSingleton<IWorkViewTableFactory, Meldanix.Core.Workview.WorkViewTableFactory>();
            // This is the only transient registration in the method, so each resolution creates a
            // new TestRunner. A singleton that takes IWorkViewTestRunner in its constructor still
            // holds just the single runner it received when it was built.
            servicesCollection.TryAddTransient<IWorkViewTestRunner, Doctor.TestRunner>();
            servicesCollection.TryAddSingleton<IWorkViewUtility, WorkViewUtility>();
            servicesCollection.TryAddSingleton<IAuditHelper, WVAuditHelper>();
            servicesCollection.TryAddSingleton<IUserSettingsService, UserSettingsService>();
            
            //Providers
            servicesCollection.TryAddSingleton<IActionProvider, ActionProvider>();
            // Provider registrations follow, using the same first-registration-wins rule.
            // ActionProvider, registered just above this line under IActionProvider, is registered
            // again later under IScreenActionProvider as a separate singleton.
            servicesCollection.TryAddSingleton<IApplicationProvider, ApplicationProvider>();
            servicesCollection.TryAddSingleton<IAttributeKeyTypeMapProvider, AttributeKeyTypeMapProvider>();
            servicesCollection.TryAddSingleton<IAttributeKeyTypeProvider, AttributeKeyTypeProvider>();
            // AttributeMaskProvider is registered under both the mask definition and mask provider
            // interfaces, which gives two independent singletons.
            servicesCollection.TryAddSingleton<IAttributeMaskDefinitionProvider, AttributeMaskProvider>();
            servicesCollection.TryAddSingleton<IAttributeMaskProvider, AttributeMaskProvider>();
            servicesCollection.TryAddSingleton<IAttributeProvider, AttributeProvider>();
            servicesCollection.TryAddSingleton<ICalendarViewProvider, CalendarViewProvider>();
            servicesCollection.TryAddSingleton<IClassDocTypeProvider, ClassDocTypeProvider>();
            servicesCollection.TryAddSingleton<IClassProvider, ClassProvider>();
            servicesCollection.TryAddSingleton<IClassSecurityAttributeProvider, ClassSecurityAttributeProvider>();
            servicesCollection.TryAddSingleton<IClassTriggerBucketProvider, ClassTriggerBucketProvider>();
            servicesCollection.TryAddSingleton<IClassTriggerProvider, ClassTriggerProvider>();
            servicesCollection.TryAddSingleton<IClientScriptProvider, ClientScriptProvider>();
            servicesCollection.TryAddSingleton<IComponentScriptProvider, ComponentScriptProvider>();
            servicesCollection.TryAddSingleton<IComponentStyleProvider, ComponentStyleProvider>();
            // The composite key service sits among the provider registrations but follows the same
            // TryAddSingleton rule as every service above.
            servicesCollection.TryAddSingleton<ICompositeKeyService, CompositeKeyService>();
            servicesCollection.TryAddSingleton<IConstraintProvider, ConstraintProvider>();
            servicesCollection.TryAddSingleton<IConstraintSetProvider, ConstraintSetProvider>();
            servicesCollection.TryAddSingleton<IDataSetProvider, DataSetProvider>();
            servicesCollection.TryAddSingleton<IDataSetValueProvider, DataSetValueProvider>();
            // IDataSourceCacheProvider forwards to IPrivateDataSourceCacheProvider, whose
            // DataSourceCacheProvider registration appears further down. Because the lambda
            // resolves lazily, that order works, and both interfaces share one cache provider
            // instance.
            servicesCollection.TryAddSingleton<IDataSourceCacheProvider>(prov => prov.GetRequiredService<IPrivateDataSourceCacheProvider>());
            servicesCollection.TryAddSingleton<IDescriptionProvider, DescriptionProvider>();
            servicesCollection.TryAddSingleton<IDocFolderDocTypeProvider, DocFolderDocTypeProvider>();
            servicesCollection.TryAddSingleton<IDocFolderProvider, DocFolderProvider>();
            servicesCollection.TryAddSingleton<IDisplayObjPropsProvider, DisplayObjPropsProvider>();
            servicesCollection.TryAddSingleton<IDocTypeAssociationProvider, DocTypeAssociationProvider>();
            servicesCollection.TryAddSingleton<IDottedAddressProvider, DottedAddressProvider>();
            servicesCollection.TryAddSingleton<IEncryptedAlphanumericProvider, EncryptedAlphanumericProvider>();
            servicesCollection.TryAddSingleton<IEventLogProvider, EventLogProvider>();
            servicesCollection.TryAddSingleton<IFilterBarItemProvider, FilterBarItemProvider>();
            servicesCollection.TryAddSingleton<IFilterBarItemUserSettingsProvider, FilterBarItemUserSettingsProvider>();
            servicesCollection.TryAddSingleton<IFilterBarProvider, FilterBarProvider>();
            servicesCollection.TryAddSingleton<IFilterBarSubFilterProvider, FilterBarSubFilterProvider>();
            // FilterProvider backs six filter interfaces from here to the filter view attribute
            // line, each as its own singleton through separate descriptors.
            servicesCollection.TryAddSingleton<IFilterConstraintProvider, FilterProvider>();
            servicesCollection.TryAddSingleton<IFilterEntryAttributeProvider, FilterProvider>();
            servicesCollection.TryAddSingleton<IFilterProvider, FilterProvider>();
            servicesCollection.TryAddSingleton<IFilterSortProvider, FilterProvider>();
            servicesCollection.TryAddSingleton<IFilterUserOverrideModelProvider, FilterProvider>();
            servicesCollection.TryAddSingleton<IFilterViewAttributeProvider, FilterProvider>();
            servicesCollection.TryAddSingleton<IFormatlessTextProvider, FormatlessTextProvider>();
            servicesCollection.TryAddSingleton<IFormattedTextProvider, FormattedTextProvider>();
            servicesCollection.TryAddSingleton<IFullTextAttributeProvider, FullTextAttributeProvider>();
            servicesCollection.TryAddSingleton<IGlobalStyleProvider, GlobalStyleProvider>();
            servicesCollection.TryAddSingleton<IHistMemoProvider, HistMemoProvider>();
            servicesCollection.TryAddSingleton<ILobInfoProvider, LobInfoProvider>();
            servicesCollection.TryAddSingleton<IMemoProvider, MemoProvider>();
            servicesCollection.TryAddSingleton<IMobileAppPageProvider, MobileAppPageProvider>();
            servicesCollection.TryAddSingleton<IMobileAppPropProvider, MobileAppPropProvider>();
            servicesCollection.TryAddSingleton<IMobileAppProvider, MobileAppProvider>();
            servicesCollection.TryAddSingleton<IMobileComponentPropProvider, MobileComponentPropProvider>();
            servicesCollection.TryAddSingleton<IMobileComponentProvider, MobileComponentProvider>();
            servicesCollection.TryAddSingleton<IMobileFabPropProvider, MobileFabPropProvider>();
            servicesCollection.TryAddSingleton<IMobileFabProvider, MobileFabProvider>();
            servicesCollection.TryAddSingleton<IModuleAssociationProvider, ModuleAssociationProvider>();
            servicesCollection.TryAddSingleton<INotificationProvider, NotificationProvider>();
            servicesCollection.TryAddSingleton<IObjectDocumentProvider, ObjectDocumentProvider>();
            servicesCollection.TryAddSingleton<IObjectHeaderFooterCellProvider, ObjectHeaderFooterCellProvider>();
            servicesCollection.TryAddSingleton<IObjectHeaderFooterProvider, ObjectHeaderFooterProvider>();
            servicesCollection.TryAddSingleton<IObjectHistoryProvider, ObjectHistoryProvider>();
            servicesCollection.TryAddSingleton<IObjectProvider, ObjectProvider>();
            servicesCollection.TryAddSingleton<IObjectSyncProvider, ObjectSyncProvider>();
            servicesCollection.TryAddSingleton<IOperationProvider, OperationProvider>();
            servicesCollection.TryAddSingleton<IOutlookMetadataProvider, OutlookMetadataProvider>();
            // PartialProvider is registered under two interfaces, giving two separate singletons,
            // in the same way as PartialDataAccess earlier.
            servicesCollection.TryAddSingleton<IPartialAttributeProvider, PartialProvider>();
            servicesCollection.TryAddSingleton<IPartialProvider, PartialProvider>();
            // This registration supplies the object that IDataSourceCacheProvider resolves through
            // its forwarding lambda. Without it, resolving the public cache interface would throw
            // from GetRequiredService.
            servicesCollection.TryAddSingleton<IPrivateDataSourceCacheProvider, DataSourceCacheProvider>();
            servicesCollection.TryAddSingleton<IResourceProvider, ResourceProvider>();
            // This second type registration of ActionProvider creates a different instance from
            // the one behind IActionProvider.
            servicesCollection.TryAddSingleton<IScreenActionProvider, ActionProvider>();
            servicesCollection.TryAddSingleton<ISequenceProvider, SequenceProvider>();
            // SubFilterProvider backs the constraint and sub-filter provider interfaces as two
            // separate singletons.
            servicesCollection.TryAddSingleton<ISubFilterConstraintProvider, SubFilterProvider>();
            servicesCollection.TryAddSingleton<ISubFilterProvider, SubFilterProvider>();
            servicesCollection.TryAddSingleton<ISystemPropertyProvider, SystemPropertyProvider>();
            servicesCollection.TryAddSingleton<ITextProvider, TextProvider>();
            servicesCollection.TryAddSingleton<ITimerActionProvider, TimerActionProvider>();
            servicesCollection.TryAddSingleton<ITransferObjectProvider, TransferObjectProvider>();
            servicesCollection.TryAddSingleton<IUnityScriptProvider, UnityScriptProvider>();
            servicesCollection.TryAddSingleton<IUserDefinedNotificationProvider, UserDefinedNotificationProvider>();
            servicesCollection.TryAddSingleton<IUserSecurityAttributeProvider, UserSecurityAttributeProvider>();
            servicesCollection.TryAddSingleton<IUserSecurityRepositoryProvider, UserSecurityRepositoryProvider>();
            servicesCollection.TryAddSingleton<IV2StyleProvider, V2StyleProvider>();
            // The V2 filter action interface is served by V2FilterActionProvider, whose name drops
            // the ViewItem part of the interface name.
            servicesCollection.TryAddSingleton<IV2ViewItemFilterActionProvider, V2FilterActionProvider>();
            servicesCollection.TryAddSingleton<IV2ViewItemFilterColumnProvider, V2ViewItemFilterColumnProvider>();
            servicesCollection.TryAddSingleton<IV2ViewItemProvider, V2ViewItemProvider>();
            servicesCollection.TryAddSingleton<IViewDataProvider, ViewDataProvider>();
            servicesCollection.TryAddSingleton<IWsdlInfoProvider, WsdlInfoProvider>();
            servicesCollection.TryAddSingleton<IUserSettingsProvider, UserSettingsProvider>();
            // Universal document providers are created through this singleton factory and not
            // registered directly.
            servicesCollection.TryAddSingleton<IUniversalDocumentProviderFactory, UniversalDocumentProviderFactory>();
            
            // Configure is called only when a delegate was passed. Because it is registered after
            // the default configurer, the options factory runs it after the defaults when
            // IOptions<WorkViewOptions>.Value is first read. Values set by the defaults can
            // therefore be overwritten by the caller.
            if (fnConfigureOptions != null)
                servicesCollection.Configure(fnConfigureOptions);

            // The same collection is returned, so calls can be chained. Registrations only take
            // effect once the caller builds a service provider from this collection.
            return servicesCollection;

        } //AddWorkViewServices
    } //class WorkViewStartup
}
