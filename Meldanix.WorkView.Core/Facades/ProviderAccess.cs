/*
 * Gives callers one object through which they can reach every provider service, each resolved from
 * a single IServiceProvider. The constructor resolves nothing; it only wraps one
 * GetRequiredService call per provider in a Lazy. The first read of a provider property resolves
 * that provider, and every later read through the same instance returns that same object. A
 * provider that is not registered goes unnoticed until its property is first read. A read that
 * throws caches nothing, so the next read tries again.
 */
using System;
using System.Threading;
using Meldanix.Common;
using Meldanix.Providers;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Solutions;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.WorkView.Core.Facades
{
    /// <inheritdoc cref="IProviderAccessPrivate" />
    internal class ProviderAccess : IProviderAccessPrivate
    {
        /// <summary>
        /// Every factory lambda below captures this provider, so it must stay usable for as long as
        /// any property can still be read for the first time. If it is a scope that has since been
        /// disposed, the first read of a provider resolves against a disposed container and throws.
        /// Reads of providers that were already resolved keep returning their cached objects.
        /// </summary>
        private readonly IServiceProvider _serviceProvider;

        /// <summary>
        /// Each field in this block holds a lazy resolver rather than the provider itself. Until
        /// the matching property is read, the container has not been asked for that type and
        /// nothing has been constructed.
        /// </summary>
        private readonly Lazy<IActionProvider> _actionProvider;
        private readonly Lazy<IApplicationProvider> _applicationProvider;
        private readonly Lazy<IAttributeKeyTypeProvider> _attributeKeyTypeProvider;
        private readonly Lazy<IAttributeKeyTypeMapProvider> _attributeKeyTypeMapProvider;
        private readonly Lazy<IAttributeMaskDefinitionProvider> _attributeMaskDefinitionProvider;
        private readonly Lazy<IAttributeMaskProvider> _attributeMaskProvider;
        private readonly Lazy<IAttributeProvider> _attributeProvider;
        private readonly Lazy<IBusinessCalendarProvider> _businessCalendarProvider;
        /// <summary>
        /// The field name here does not follow the interface name. It holds an
        /// ICalendarViewProvider, and the CalendarProvider property exposes it, so keep that
        /// pairing when renaming or searching.
        /// </summary>
        private readonly Lazy<ICalendarViewProvider> _calendarProvider;
        private readonly Lazy<IClassProvider> _classProvider;
        private readonly Lazy<IClassDocTypeProvider> _classDocTypeProvider;
        private readonly Lazy<IClassSecurityAttributeProvider> _classSecurityAttributeProvider;
        /// <summary>
        /// These two fields start with an upper-case letter, unlike the rest. Their properties read
        /// them by exactly these names, so a rename must change both places.
        /// </summary>
        private readonly Lazy<IClassTriggerBucketProvider> _ClassTriggerBucketProvider;
        private readonly Lazy<IClassTriggerProvider> _ClassTriggerProvider;
        private readonly Lazy<IClientScriptProvider> _clientScriptProvider;
        private readonly Lazy<IConstraintProvider> _constraintProvider;
        private readonly Lazy<IConstraintSetProvider> _constraintSetProvider;
        private readonly Lazy<IDataSetProvider> _dataSetProvider;
        private readonly Lazy<IDataSetValueProvider> _dataSetValueProvider;
        private readonly Lazy<IDataSourceCacheProvider> _dataSourceCacheProvider;
        private readonly Lazy<IDescriptionProvider> _descriptionProvider;
        private readonly Lazy<IDocFolderProvider> _docFolderProvider;
        private readonly Lazy<IDocFolderDocTypeProvider> _docFolderDocTypeProvider;
        /// <summary>
        /// Holds the IDocTypeAssociationProvider that DocTypeAssociationProvider returns. Search
        /// for the field by this exact spelling.
        /// </summary>
        private readonly Lazy<IDocTypeAssociationProvider> _docTypeAssocaitionProvider;
        private readonly Lazy<IDottedAddressProvider> _dottedAddressProvider;
        private readonly Lazy<IEncryptedAlphanumericProvider> _encryptedAlphanumericProvider;
        private readonly Lazy<IEventLogProvider> _eventLogProvider;
        private readonly Lazy<IFilterProvider> _filterProvider;
        private readonly Lazy<IFilterBarProvider> _filterBarProvider;
        private readonly Lazy<IFilterBarItemProvider> _filterBarItemProvider;
        private readonly Lazy<IFilterBarItemUserSettingsProvider> _filterBarItemUserSettingsProvider;
        private readonly Lazy<IFilterBarSubFilterProvider> _filterBarSubFilterProvider;
        private readonly Lazy<IFilterConstraintProvider> _filterConstraintProvider;
        private readonly Lazy<IFilterEntryAttributeProvider> _filterEntryAttributeProvider;
        private readonly Lazy<IFilterSortProvider> _filterSortProvider;
        private readonly Lazy<IFilterViewAttributeProvider> _filterViewAttributeProvider;
        private readonly Lazy<IFormatlessTextProvider> _formatlessTextProvider;
        private readonly Lazy<IFormattedTextProvider> _formattedTextProvider;
        private readonly Lazy<IFullTextAttributeProvider> _fullTextAttributeProvider;
        private readonly Lazy<IHistMemoProvider> _histMemoProvider;
        private readonly Lazy<IMemoProvider> _memoProvider;
        private readonly Lazy<IMobileAppPageProvider> _mobileAppPageProvider;
        private readonly Lazy<IMobileAppProvider> _mobileAppProvider;
        private readonly Lazy<IMobileComponentPropProvider> _mobileComponentPropProvider;
        private readonly Lazy<IMobileComponentProvider> _mobileComponentProvider;
        private readonly Lazy<IModuleAssociationProvider> _moduleAssociationProvider;
        private readonly Lazy<INotificationProvider> _notificationProvider;
        /// <summary>
        /// The object, object-document and object-history resolvers are independent, so reading one
        /// property never resolves the others.
        /// </summary>
        private readonly Lazy<IObjectProvider> _objectProvider;
        private readonly Lazy<IObjectDocumentProvider> _objectDocumentProvider;
        private readonly Lazy<IObjectHistoryProvider> _objectHistoryProvider;
        private readonly Lazy<IOutlookMetadataProvider> _outlookMetadataProvider;
        private readonly Lazy<IPartialAttributeProvider> _partialAttributeProvider;
        private readonly Lazy<IPartialProvider> _partialProvider;
        private readonly Lazy<IResourceProvider> _resourceProvider;
        private readonly Lazy<ISequenceProvider> _sequenceProvider;
        private readonly Lazy<ISubFilterProvider> _subFilterProvider;
        private readonly Lazy<ISubFilterConstraintProvider> _subFilterConstraintProvider;
        private readonly Lazy<ISystemPropertyProvider> _systemPropertyProvider;
        private readonly Lazy<ITextProvider> _textProvider;
        private readonly Lazy<IUnityScriptProvider> _unityScriptProvider;
        private readonly Lazy<IUserDefinedNotificationProvider> _userDefinedNotificationProvider;
        private readonly Lazy<IUserSecurityAttributeProvider> _userSecurityAttributeProvider;
        private readonly Lazy<IUserSecurityRepositoryProvider> _userSecurityRepositoryProvider;
        /// <summary>
        /// For the three V2 resolvers, the field names, interface names and property names do not
        /// all line up. For example, _v2FilterColumnProvider holds an
        /// IV2ViewItemFilterColumnProvider that the V2FilterColumnProvider property exposes.
        /// </summary>
        private readonly Lazy<IV2StyleProvider> _v2StyleProvider;
        private readonly Lazy<IV2ViewItemFilterColumnProvider> _v2FilterColumnProvider;
        private readonly Lazy<IV2ViewItemProvider> _v2ViewItemProvider;
        /// <summary>
        /// To add a provider, add a field here, a matching Lazy in the constructor and a property
        /// below. If the constructor assignment is left out, the readonly field stays null, and the
        /// property throws NullReferenceException on every read instead of resolving anything.
        /// </summary>
        private readonly Lazy<IViewDataProvider> _viewDataProvider;

        /// <param name="serviceProvider">
        /// Service provider for the project.
        /// It is assumed this parameter will only ever receive the service provider provided in the activation scope.
        /// </param>
        public ProviderAccess(IServiceProvider serviceProvider)
        {
            // This check runs before anything is stored or any Lazy is built, so a null argument
            // fails here rather than later inside a factory on some first property read.
            Guard.VerifyArgumentNotNull(serviceProvider, nameof(serviceProvider));
            // The lambdas capture the instance through this field rather than through the
            // parameter. The field is readonly, so every factory resolves from the same container
            // set here.
            _serviceProvider = serviceProvider;

            // PublicationOnly lets threads that race on the first read each run the factory, and
            // only the first result is stored. For example, if two threads read ActionProvider at
            // once and the container returns a new object per call, both threads call
            // GetRequiredService and may produce A1 and A2. A1 is stored first, so both callers
            // receive A1, and A2 is dropped without being handed out.
            _actionProvider = new Lazy<IActionProvider>(
                () => _serviceProvider.GetRequiredService<IActionProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            // In PublicationOnly mode a factory that throws leaves the Lazy without a value. If
            // ApplicationProvider is unregistered when first read, that read throws
            // InvalidOperationException from GetRequiredService. The next read calls the container
            // again and may succeed if the registration now resolves.
            _applicationProvider = new Lazy<IApplicationProvider>(
                () => _serviceProvider.GetRequiredService<IApplicationProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            // The order of these assignments has no effect, because none of them resolves
            // anything. They are kept in alphabetical order by type name, and the key-type-map
            // resolver comes before the key-type resolver even though the fields are declared the
            // other way round.
            _attributeKeyTypeMapProvider = new Lazy<IAttributeKeyTypeMapProvider>(
                () => _serviceProvider.GetRequiredService<IAttributeKeyTypeMapProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _attributeKeyTypeProvider = new Lazy<IAttributeKeyTypeProvider>(
                () => _serviceProvider.GetRequiredService<IAttributeKeyTypeProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _attributeMaskDefinitionProvider = new Lazy<IAttributeMaskDefinitionProvider>(
                () => _serviceProvider.GetRequiredService<IAttributeMaskDefinitionProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _attributeMaskProvider = new Lazy<IAttributeMaskProvider>(
                () => _serviceProvider.GetRequiredService<IAttributeMaskProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            // GetRequiredService never returns null; it throws when the type cannot be resolved.
            // So once a property returns a value, that value is non-null for the life of this
            // instance.
            _attributeProvider = new Lazy<IAttributeProvider>(
                () => _serviceProvider.GetRequiredService<IAttributeProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _businessCalendarProvider = new Lazy<IBusinessCalendarProvider>(
                () => _serviceProvider.GetRequiredService<IBusinessCalendarProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            // The Lazy type is ICalendarViewProvider even though the field is named for calendars
            // in general. Lazy and GetRequiredService must name the same interface, or this will
            // not compile.
            _calendarProvider = new Lazy<ICalendarViewProvider>(
                () => _serviceProvider.GetRequiredService<ICalendarViewProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _classDocTypeProvider = new Lazy<IClassDocTypeProvider>(
                () => _serviceProvider.GetRequiredService<IClassDocTypeProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _classProvider = new Lazy<IClassProvider>(
                () => _serviceProvider.GetRequiredService<IClassProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _classSecurityAttributeProvider = new Lazy<IClassSecurityAttributeProvider>(
                () => _serviceProvider.GetRequiredService<IClassSecurityAttributeProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            // The trigger-bucket and trigger resolvers are created separately, so reading
            // ClassTriggerProvider does not resolve the bucket provider, or the other way round.
            _ClassTriggerBucketProvider = new Lazy<IClassTriggerBucketProvider>(
                () => _serviceProvider.GetRequiredService<IClassTriggerBucketProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _ClassTriggerProvider = new Lazy<IClassTriggerProvider>(
                () => _serviceProvider.GetRequiredService<IClassTriggerProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _clientScriptProvider = new Lazy<IClientScriptProvider>(
                () => _serviceProvider.GetRequiredService<IClientScriptProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _constraintProvider = new Lazy<IConstraintProvider>(
                () => _serviceProvider.GetRequiredService<IConstraintProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _constraintSetProvider = new Lazy<IConstraintSetProvider>(
                () => _serviceProvider.GetRequiredService<IConstraintSetProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _dataSetProvider = new Lazy<IDataSetProvider>(
                () => _serviceProvider.GetRequiredService<IDataSetProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _dataSetValueProvider = new Lazy<IDataSetValueProvider>(
                () => _serviceProvider.GetRequiredService<IDataSetValueProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            // The container's registered lifetime decides what is resolved here. Because the Lazy
            // keeps the first result, even a transient registration yields a single object for
            // each ProviderAccess instance.
            _dataSourceCacheProvider = new Lazy<IDataSourceCacheProvider>(
                () => _serviceProvider.GetRequiredService<IDataSourceCacheProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _descriptionProvider = new Lazy<IDescriptionProvider>(
                () => _serviceProvider.GetRequiredService<IDescriptionProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _docFolderDocTypeProvider = new Lazy<IDocFolderDocTypeProvider>(
                () => _serviceProvider.GetRequiredService<IDocFolderDocTypeProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _docFolderProvider = new Lazy<IDocFolderProvider>(
                () => _serviceProvider.GetRequiredService<IDocFolderProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            // This assignment targets the field as declared above, so the Lazy here and the
            // property below must use that same spelling.
            _docTypeAssocaitionProvider = new Lazy<IDocTypeAssociationProvider>(
                () => _serviceProvider.GetRequiredService<IDocTypeAssociationProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _dottedAddressProvider = new Lazy<IDottedAddressProvider>(
                () => _serviceProvider.GetRequiredService<IDottedAddressProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _encryptedAlphanumericProvider = new Lazy<IEncryptedAlphanumericProvider>(
                () => _serviceProvider.GetRequiredService<IEncryptedAlphanumericProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            // The facade itself keeps no lock around resolution. Any dependencies the event log
            // provider needs are resolved by the container inside this factory during the first
            // read, not during construction.
            _eventLogProvider = new Lazy<IEventLogProvider>(
                () => _serviceProvider.GetRequiredService<IEventLogProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _filterBarItemProvider = new Lazy<IFilterBarItemProvider>(
                () => _serviceProvider.GetRequiredService<IFilterBarItemProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _filterBarItemUserSettingsProvider = new Lazy<IFilterBarItemUserSettingsProvider>(
                () => _serviceProvider.GetRequiredService<IFilterBarItemUserSettingsProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _filterBarProvider = new Lazy<IFilterBarProvider>(
                () => _serviceProvider.GetRequiredService<IFilterBarProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _filterBarSubFilterProvider = new Lazy<IFilterBarSubFilterProvider>(
                () => _serviceProvider.GetRequiredService<IFilterBarSubFilterProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _filterConstraintProvider = new Lazy<IFilterConstraintProvider>(
                () => _serviceProvider.GetRequiredService<IFilterConstraintProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _filterEntryAttributeProvider = new Lazy<IFilterEntryAttributeProvider>(
                () => _serviceProvider.GetRequiredService<IFilterEntryAttributeProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            // The filter resolvers are each their own Lazy. A failure resolving one, such as a
            // missing registration, affects only reads of that property; the other filter
            // properties are untouched.
            _filterProvider = new Lazy<IFilterProvider>(
                () => _serviceProvider.GetRequiredService<IFilterProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _filterSortProvider = new Lazy<IFilterSortProvider>(
                () => _serviceProvider.GetRequiredService<IFilterSortProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _filterViewAttributeProvider = new Lazy<IFilterViewAttributeProvider>(
                () => _serviceProvider.GetRequiredService<IFilterViewAttributeProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _formatlessTextProvider = new Lazy<IFormatlessTextProvider>(
                () => _serviceProvider.GetRequiredService<IFormatlessTextProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _formattedTextProvider = new Lazy<IFormattedTextProvider>(
                () => _serviceProvider.GetRequiredService<IFormattedTextProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _fullTextAttributeProvider = new Lazy<IFullTextAttributeProvider>(
                () => _serviceProvider.GetRequiredService<IFullTextAttributeProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            // The HistMemo and Memo resolvers are separate entries, so each is resolved and cached
            // on its own first read.
            _histMemoProvider = new Lazy<IHistMemoProvider>(
                () => _serviceProvider.GetRequiredService<IHistMemoProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _memoProvider = new Lazy<IMemoProvider>(
                () => _serviceProvider.GetRequiredService<IMemoProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _mobileAppPageProvider = new Lazy<IMobileAppPageProvider>(
                () => _serviceProvider.GetRequiredService<IMobileAppPageProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _mobileAppProvider = new Lazy<IMobileAppProvider>(
                () => _serviceProvider.GetRequiredService<IMobileAppProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _mobileComponentPropProvider = new Lazy<IMobileComponentPropProvider>(
                () => _serviceProvider.GetRequiredService<IMobileComponentPropProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _mobileComponentProvider = new Lazy<IMobileComponentProvider>(
                () => _serviceProvider.GetRequiredService<IMobileComponentProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _moduleAssociationProvider = new Lazy<IModuleAssociationProvider>(
                () => _serviceProvider.GetRequiredService<IModuleAssociationProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _notificationProvider = new Lazy<INotificationProvider>(
                () => _serviceProvider.GetRequiredService<INotificationProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _objectDocumentProvider = new Lazy<IObjectDocumentProvider>(
                () => _serviceProvider.GetRequiredService<IObjectDocumentProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _objectHistoryProvider = new Lazy<IObjectHistoryProvider>(
                () => _serviceProvider.GetRequiredService<IObjectHistoryProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            // IObjectProvider is resolved only when ObjectProvider is read, even though the
            // document and history resolvers sit right before it in this list.
            _objectProvider = new Lazy<IObjectProvider>(
                () => _serviceProvider.GetRequiredService<IObjectProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _outlookMetadataProvider = new Lazy<IOutlookMetadataProvider>(
                () => _serviceProvider.GetRequiredService<IOutlookMetadataProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _partialAttributeProvider = new Lazy<IPartialAttributeProvider>(
                () => _serviceProvider.GetRequiredService<IPartialAttributeProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _partialProvider = new Lazy<IPartialProvider>(
                () => _serviceProvider.GetRequiredService<IPartialProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _resourceProvider = new Lazy<IResourceProvider>(
                () => _serviceProvider.GetRequiredService<IResourceProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _sequenceProvider = new Lazy<ISequenceProvider>(
                () => _serviceProvider.GetRequiredService<ISequenceProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            // The sub-filter constraint resolver comes before the sub-filter resolver here because
            // of the alphabetical order. Neither depends on the other at this level.
            _subFilterConstraintProvider = new Lazy<ISubFilterConstraintProvider>(
                () => _serviceProvider.GetRequiredService<ISubFilterConstraintProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _subFilterProvider = new Lazy<ISubFilterProvider>(
                () => _serviceProvider.GetRequiredService<ISubFilterProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _systemPropertyProvider = new Lazy<ISystemPropertyProvider>(
                () => _serviceProvider.GetRequiredService<ISystemPropertyProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _textProvider = new Lazy<ITextProvider>(
                () => _serviceProvider.GetRequiredService<ITextProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _unityScriptProvider = new Lazy<IUnityScriptProvider>(
                () => _serviceProvider.GetRequiredService<IUnityScriptProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _userDefinedNotificationProvider = new Lazy<IUserDefinedNotificationProvider>(
                () => _serviceProvider.GetRequiredService<IUserDefinedNotificationProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            // The user security resolvers follow the same pattern. A registration missing at this
            // point still lets construction succeed and shows up only on first read.
            _userSecurityAttributeProvider = new Lazy<IUserSecurityAttributeProvider>(
                () => _serviceProvider.GetRequiredService<IUserSecurityAttributeProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _userSecurityRepositoryProvider = new Lazy<IUserSecurityRepositoryProvider>(
                () => _serviceProvider.GetRequiredService<IUserSecurityRepositoryProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            // The last four assignments complete the set. After the constructor returns, every
            // Lazy field is non-null, and none of them has a value yet.
            _v2FilterColumnProvider = new Lazy<IV2ViewItemFilterColumnProvider>(
                () => _serviceProvider.GetRequiredService<IV2ViewItemFilterColumnProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _v2StyleProvider = new Lazy<IV2StyleProvider>(
                () => _serviceProvider.GetRequiredService<IV2StyleProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            _v2ViewItemProvider = new Lazy<IV2ViewItemProvider>(
                () => _serviceProvider.GetRequiredService<IV2ViewItemProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            // This is the last assignment. No Lazy.Value is touched anywhere in the constructor,
            // so building a ProviderAccess cannot fail for lack of a provider.
            _viewDataProvider = new Lazy<IViewDataProvider>(
                () => _serviceProvider.GetRequiredService<IViewDataProvider>(),
                LazyThreadSafetyMode.PublicationOnly);
        } //ctor

        /// <inheritdoc/>
        #region Providers

        public IActionProvider ActionProvider => _actionProvider.Value;

        /// <summary>
        /// Each property below forwards to Lazy.Value. The first read on any thread runs the
        /// factory, and later reads return the stored object without calling the container.
        /// </summary>
        public IApplicationProvider ApplicationProvider => _applicationProvider.Value;

        public IAttributeKeyTypeMapProvider AttributeKeyTypeMapProvider => _attributeKeyTypeMapProvider.Value;

        public IAttributeKeyTypeProvider AttributeKeyTypeProvider => _attributeKeyTypeProvider.Value;

        public IAttributeMaskDefinitionProvider AttributeMaskDefinitionProvider => _attributeMaskDefinitionProvider.Value;

        public IAttributeMaskProvider AttributeMaskProvider => _attributeMaskProvider.Value;

        public IAttributeProvider AttributeProvider => _attributeProvider.Value;

        public IBusinessCalendarProvider BusinessCalendarProvider => _businessCalendarProvider.Value;

        /// <summary>
        /// Returns the ICalendarViewProvider resolved through _calendarProvider.
        /// </summary>
        public ICalendarViewProvider CalendarProvider => _calendarProvider.Value;

        public IClassDocTypeProvider ClassDocTypeProvider => _classDocTypeProvider.Value;

        public IClassProvider ClassProvider => _classProvider.Value;

        public IClassSecurityAttributeProvider ClassSecurityAttributeProvider => _classSecurityAttributeProvider.Value;

        /// <summary>
        /// Reads the upper-case-named field. This property and the one after it must stay in step
        /// with those field names.
        /// </summary>
        public IClassTriggerBucketProvider ClassTriggerBucketProvider => _ClassTriggerBucketProvider.Value;

        public IClassTriggerProvider ClassTriggerProvider => _ClassTriggerProvider.Value;

        public IClientScriptProvider ClientScriptProvider => _clientScriptProvider.Value;

        public IConstraintProvider ConstraintProvider => _constraintProvider.Value;

        public IConstraintSetProvider ConstraintSetProvider => _constraintSetProvider.Value;

        public IDataSetProvider DataSetProvider => _dataSetProvider.Value;

        public IDataSetValueProvider DataSetValueProvider => _dataSetValueProvider.Value;

        /// <summary>
        /// As with the other properties, reading this one before the container can supply the type
        /// throws InvalidOperationException, and the failure is not remembered.
        /// </summary>
        public IDataSourceCacheProvider DataSourceCacheProvider => _dataSourceCacheProvider.Value;

        public IDescriptionProvider DescriptionProvider => _descriptionProvider.Value;

        public IDocFolderDocTypeProvider DocFolderDocTypeProvider => _docFolderDocTypeProvider.Value;

        public IDocFolderProvider DocFolderProvider => _docFolderProvider.Value;

        /// <summary>
        /// Forwards to _docTypeAssocaitionProvider as the field is spelled above.
        /// </summary>
        public IDocTypeAssociationProvider DocTypeAssociationProvider => _docTypeAssocaitionProvider.Value;

        public IDottedAddressProvider DottedAddressProvider => _dottedAddressProvider.Value;

        public IEncryptedAlphanumericProvider EncryptedAlphanumericProvider => _encryptedAlphanumericProvider.Value;

        public IEventLogProvider EventLogProvider => _eventLogProvider.Value;

        public IFilterBarItemProvider FilterBarItemProvider => _filterBarItemProvider.Value;

        public IFilterBarItemUserSettingsProvider FilterBarItemUserSettingsProvider => _filterBarItemUserSettingsProvider.Value;

        public IFilterBarProvider FilterBarProvider => _filterBarProvider.Value;

        public IFilterBarSubFilterProvider FilterBarSubFilterProvider => _filterBarSubFilterProvider.Value;

        public IFilterConstraintProvider FilterConstraintProvider => _filterConstraintProvider.Value;

        public IFilterEntryAttributeProvider FilterEntryAttributeProvider => _filterEntryAttributeProvider.Value;

        /// <summary>
        /// Reading FilterProvider does not resolve FilterBarProvider or any other filter-related
        /// provider; each property triggers only its own Lazy.
        /// </summary>
        public IFilterProvider FilterProvider => _filterProvider.Value;

        public IFilterSortProvider FilterSortProvider => _filterSortProvider.Value;

        public IFilterViewAttributeProvider FilterViewAttributeProvider => _filterViewAttributeProvider.Value;

        public IFormatlessTextProvider FormatlessTextProvider => _formatlessTextProvider.Value;

        public IFormattedTextProvider FormattedTextProvider => _formattedTextProvider.Value;

        public IFullTextAttributeProvider FullTextAttributeProvider => _fullTextAttributeProvider.Value;

        public IHistMemoProvider HistMemoProvider => _histMemoProvider.Value;

        public IMemoProvider MemoProvider => _memoProvider.Value;

        public IMobileAppPageProvider MobileAppPageProvider => _mobileAppPageProvider.Value;

        public IMobileAppProvider MobileAppProvider => _mobileAppProvider.Value;

        public IMobileComponentPropProvider MobileComponentPropProvider => _mobileComponentPropProvider.Value;

        public IMobileComponentProvider MobileComponentProvider => _mobileComponentProvider.Value;

        public IModuleAssociationProvider ModuleAssociationProvider => _moduleAssociationProvider.Value;

        /// <summary>
        /// While several threads race on the first read, the container may be asked more than once,
        /// but all callers receive the single published instance.
        /// </summary>
        public INotificationProvider NotificationProvider => _notificationProvider.Value;

        public IObjectDocumentProvider ObjectDocumentProvider => _objectDocumentProvider.Value;

        public IObjectHistoryProvider ObjectHistoryProvider => _objectHistoryProvider.Value;

        public IObjectProvider ObjectProvider => _objectProvider.Value;

        public IOutlookMetadataProvider OutlookMetadataProvider => _outlookMetadataProvider.Value;

        public IPartialAttributeProvider PartialAttributeProvider => _partialAttributeProvider.Value;

        public IPartialProvider PartialProvider => _partialProvider.Value;

        public IResourceProvider ResourceProvider => _resourceProvider.Value;

        /// <summary>
        /// Once resolved, a provider is cached for this ProviderAccess only. Another instance built
        /// over the same container resolves its own copy, unless the container itself returns a
        /// shared instance.
        /// </summary>
        public ISequenceProvider SequenceProvider => _sequenceProvider.Value;

        public ISubFilterConstraintProvider SubFilterConstraintProvider => _subFilterConstraintProvider.Value;

        public ISubFilterProvider SubFilterProvider => _subFilterProvider.Value;

        public ISystemPropertyProvider SystemPropertyProvider => _systemPropertyProvider.Value;

        public ITextProvider TextProvider => _textProvider.Value;

        public IUnityScriptProvider UnityScriptProvider => _unityScriptProvider.Value;

        public IUserDefinedNotificationProvider UserDefinedNotificationProvider => _userDefinedNotificationProvider.Value;

        public IUserSecurityAttributeProvider UserSecurityAttributeProvider => _userSecurityAttributeProvider.Value;

        public IUserSecurityRepositoryProvider UserSecurityRepositoryProvider => _userSecurityRepositoryProvider.Value;

        public IV2StyleProvider V2StyleProvider => _v2StyleProvider.Value;

        /// <summary>
        /// The property name drops "ViewItem", but it returns the IV2ViewItemFilterColumnProvider
        /// held in _v2FilterColumnProvider.
        /// </summary>
        public IV2ViewItemFilterColumnProvider V2FilterColumnProvider => _v2FilterColumnProvider.Value;

        public IV2ViewItemProvider V2ViewItemProvider => _v2ViewItemProvider.Value;

        /// <summary>
        /// This is the last property. Every Lazy built in the constructor has a property here, so
        /// no resolved provider is reachable except through this list.
        /// </summary>
        public IViewDataProvider ViewDataProvider => _viewDataProvider.Value;

        #endregion Providers
    }
}
