/*
 * Gives callers one object from which each data-access service can be obtained, resolving each
 * service from the injected IServiceProvider only when its property is first read. The constructor
 * stores the provider and builds one Lazy per service, each with a factory that calls
 * GetRequiredService. Each property returns its Lazy's Value, so the first read of a property
 * triggers resolution and every later read on the same facade returns the cached instance. The
 * only shared state is the provider and these Lazy fields. No call order is required, because any
 * property may be read first and no entry's resolution depends on another entry.
 */
using System;
using System.Threading;
using Meldanix.Common;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Solutions;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.WorkView.Core.Facades
{
    /// <inheritdoc />
    internal class DataAccessFacade : IDataAccessFacade
    {
        /// <summary>
        /// Kept so the factories can resolve services at first access rather than at construction,
        /// and returned as is by the ServiceProvider property. Instances cached in the Lazy fields
        /// come from this provider, so if it is a scope that later gets disposed, the facade keeps
        /// handing out the same instances that scope created and may have disposed.
        /// </summary>
        private readonly IServiceProvider _serviceProvider;
        /// <summary>
        /// Each Lazy field pairs one data-access interface with a factory and, once read, holds the
        /// single instance this facade returns for it. The fields are readonly, so after
        /// publication the cached instance cannot be swapped. Getting a fresh instance means
        /// building a new facade.
        /// </summary>
        private readonly Lazy<IAssociationMapDataAccess> _associationMapDataAccess;
        private readonly Lazy<IAttributeDataAccess> _attributeDataAccess;
        private readonly Lazy<IAttributeMaskDataAccess> _attributeMaskDataAccess;
        /// <summary>
        /// Typed as ICalendarViewDataAccess and read by the CalendarDataAccess property, so field,
        /// property and interface names differ. Search by the interface name when tracing where
        /// this entry is resolved and exposed.
        /// </summary>
        private readonly Lazy<ICalendarViewDataAccess> _calendarDataAccess;
        private readonly Lazy<IClassDataAccess> _classDataAccess;
        private readonly Lazy<IClassDocTypeDataAccess> _classDocTypeDataAccess;
        private readonly Lazy<IClassTriggerBucketDataAccess> _classTriggerBucketDataAccess;
        private readonly Lazy<IClassTriggerDataAccess> _classTriggerDataAccess;
        private readonly Lazy<IClientScriptDataAccess> _clientScriptDataAccess;
        private readonly Lazy<IComponentDataAccess> _componentDataAccess;
        private readonly Lazy<IConstraintDataAccess> _constraintDataAccess;
        private readonly Lazy<IConstraintSetDataAccess> _constraintSetDataAccess;
        private readonly Lazy<IDataSetDataAccess> _dataSetDataAccess;
        private readonly Lazy<IDataSetValueDataAccess> _dataSetValueDataAccess;
        private readonly Lazy<IDescriptionDataAccess> _descriptionDataAccess;
        private readonly Lazy<IDocTypeAssociationDataAccess> _docTypeAssociationDataAccess;
        private readonly Lazy<IEncryptedAlphanumericDataAccess> _encryptedAlphanumericDataAccess;
        private readonly Lazy<IFilterBarDataAccess> _filterBarDataAccess;
        private readonly Lazy<IFilterBarItemDataAccess> _filterBarItemDataAccess;
        private readonly Lazy<IFilterBarItemUserSettingsDataAccess> _filterBarItemUserSettingsDataAccess;
        private readonly Lazy<IFilterBarSubFilterDataAccess> _filterBarSubFilterDataAccess;
        /// <summary>
        /// The filter entries are independent Lazy fields. Reading FilterDataAccess resolves only
        /// IFilterDataAccess and leaves, for example, the constraint, sort and sub-filter entries
        /// unresolved until their own properties are read.
        /// </summary>
        private readonly Lazy<IFilterConstraintDataAccess> _filterConstraintDataAccess;
        private readonly Lazy<IFilterDataAccess> _filterDataAccess;
        private readonly Lazy<IFilterEntryAttributeDataAccess> _filterEntryAttributeDataAccess;
        private readonly Lazy<IFilterSortDataAccess> _filterSortDataAccess;
        private readonly Lazy<IFilterUserOverrideDataAccess> _filterUserOverrideDataAccess;
        private readonly Lazy<IFilterViewAttributeDataAccess> _filterViewAttributeDataAccess;
        private readonly Lazy<IFormatlessTextDataAccess> _formatlessTextDataAccess;
        private readonly Lazy<IFormattedTextDataAccess> _formattedTextDataAccess;
        private readonly Lazy<IHistMemoDataAccess> _histMemoDataAccess;
        private readonly Lazy<IMemoDataAccess> _memoDataAccess;
        private readonly Lazy<IMetadataListDataAccess> _metadataListdataAccess;
        /// <summary>
        /// Field order, here and in the constructor, has no effect on behavior. Nothing is resolved
        /// while the constructor runs, so each entry resolves only when and if its property is
        /// read.
        /// </summary>
        private readonly Lazy<IDBCommandDataAccess> _dbCommandDataAccess;
        private readonly Lazy<IMobileAppDataAccess> _mobileAppDataAccess;
        private readonly Lazy<IMobileAppPageDataAccess> _mobileAppPageDataAccess;
        private readonly Lazy<IMobileAppPropDataAccess> _mobileAppPropDataAccess;
        private readonly Lazy<IMobileComponentDataAccess> _mobileComponentDataAccess;
        private readonly Lazy<IMobileComponentPropDataAccess> _mobileComponentPropDataAccess;
        private readonly Lazy<IModuleAssociationDataAccess> _moduleAssociationDataAccess;
        /// <summary>
        /// Like every field here, this one starts out holding only a factory. The service behind
        /// IObjectDataAccess is constructed on the first read of ObjectDataAccess, which is also
        /// where any resolution failure would surface.
        /// </summary>
        private readonly Lazy<IObjectDataAccess> _objectDataAccess;
        private readonly Lazy<IObjectDocumentDataAccess> _objectDocumentDataAccess;
        private readonly Lazy<IObjectHeaderFooterCellDataAccess> _objectHeaderFooterCellDataAccess;
        private readonly Lazy<IObjectHeaderFooterDataAccess> _objectHeaderFooterDataAccess;
        private readonly Lazy<IObjectSyncDataAccess> _objectSyncDataAccess;
        private readonly Lazy<IOutlookDataAccess> _outlookDataAccess;
        private readonly Lazy<IPartialAttributeDataAccess> _partialAttributeDataAccess;
        private readonly Lazy<IPartialDataAccess> _partialDataAccess;
        private readonly Lazy<IResourceDataAccess> _resourceDataAccess;
        private readonly Lazy<ISequenceDataAccess> _sequenceDataAccess;
        private readonly Lazy<ISubFilterConstraintDataAccess> _subFilterConstraintDataAccess;
        private readonly Lazy<ISubFilterDataAccess> _subFilterDataAccess;
        private readonly Lazy<ISystemPropertyDataAccess> _systemPropertyDataAccess;
        private readonly Lazy<ITextDataAccess> _textDataAccess;
        private readonly Lazy<IUnityScriptDataAccess> _unityScriptDataAccess;
        private readonly Lazy<IUserDefinedNotificationDataAccess> _userDefinedNotificationDataAccess;
        private readonly Lazy<IV2ViewItemDataAccess> _v2ViewItemDataAccess;
        private readonly Lazy<IWorkflowUtilityDataAccess> _workflowUtilityDataAccess;
        /// <summary>
        /// Each field needs both an initializer in the constructor and a property below. A readonly
        /// field left without its initializer stays null, and its property would throw
        /// NullReferenceException when it dereferences the field to read Value.
        /// </summary>
        private readonly Lazy<IWsdlInfoDataAccess> _wsdlInfoDataAccess;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataAccessFacade"/> class.
        /// </summary>
        /// <param name="serviceProvider">The service provider to use to get access layer instances.</param>
        public DataAccessFacade(IServiceProvider serviceProvider)
        {
            // Verified at construction because the factories below do not touch the provider until
            // their first property read. Without this check, a missing provider would go unnoticed
            // here and fail only later, at whichever property happened to be read first.
            Guard.VerifyArgumentNotNull(serviceProvider, nameof(serviceProvider));
            // Stored before the Lazy instances are built, although the order is not critical here.
            // Each factory reads the _serviceProvider field when it runs, not at this point, and
            // by then the constructor has finished.
            _serviceProvider = serviceProvider;

            // PublicationOnly lets several threads run the factory at once when they race on the
            // first read. If threads A and B both read AssociationMapDataAccess before it is
            // initialized, both call GetRequiredService. The first result to finish is stored,
            // both threads return that one instance, and the other result is dropped.
            _associationMapDataAccess = new Lazy<IAssociationMapDataAccess>(
                () => _serviceProvider.GetRequiredService<IAssociationMapDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            // GetRequiredService throws InvalidOperationException when no IAttributeDataAccess is
            // registered, so the property never returns null. Under PublicationOnly that exception
            // is not cached: the next read of AttributeDataAccess runs the factory again rather
            // than rethrowing a stored exception.
            _attributeDataAccess = new Lazy<IAttributeDataAccess>(
                () => _serviceProvider.GetRequiredService<IAttributeDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            // Whatever lifetime the service is registered with, the facade returns one instance
            // per facade after the first read. A transient registration yields a new object only
            // on the first successful resolution, and later reads reuse the cached one.
            _attributeMaskDataAccess = new Lazy<IAttributeMaskDataAccess>(
                () => _serviceProvider.GetRequiredService<IAttributeMaskDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            // An exception thrown by the ICalendarViewDataAccess implementation's own constructor
            // also propagates out of the property read. Like a missing registration, it is not
            // remembered, so every failing read retries the resolution.
            _calendarDataAccess = new Lazy<ICalendarViewDataAccess>(
                () => _serviceProvider.GetRequiredService<ICalendarViewDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            // Building the facade only allocates a Lazy and a delegate per entry. No data-access
            // implementation is created here, so services that are never read cost nothing and
            // their dependencies are never built.
            _classDataAccess = new Lazy<IClassDataAccess>(
                () => _serviceProvider.GetRequiredService<IClassDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _classDocTypeDataAccess = new Lazy<IClassDocTypeDataAccess>(
                () => _serviceProvider.GetRequiredService<IClassDocTypeDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _classTriggerBucketDataAccess = new Lazy<IClassTriggerBucketDataAccess>(
                () => _serviceProvider.GetRequiredService<IClassTriggerBucketDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            // When threads race on a transient registration, Lazy does not dispose the dropped
            // instance. If that instance is disposable, only the provider that created it, which
            // tracks disposable transients, disposes it, and only when that provider is itself
            // disposed.
            _classTriggerDataAccess = new Lazy<IClassTriggerDataAccess>(
                () => _serviceProvider.GetRequiredService<IClassTriggerDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _clientScriptDataAccess = new Lazy<IClientScriptDataAccess>(
                () => _serviceProvider.GetRequiredService<IClientScriptDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            // Each lambda captures this facade and reads _serviceProvider at call time, not a copy
            // of the constructor parameter. The provider therefore stays reachable for as long as
            // the facade does.
            _componentDataAccess = new Lazy<IComponentDataAccess>(
                () => _serviceProvider.GetRequiredService<IComponentDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _constraintDataAccess = new Lazy<IConstraintDataAccess>(
                () => _serviceProvider.GetRequiredService<IConstraintDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _constraintSetDataAccess = new Lazy<IConstraintSetDataAccess>(
                () => _serviceProvider.GetRequiredService<IConstraintSetDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            // After a successful first read, the Lazy returns the stored value directly. Later
            // reads of DataSetDataAccess no longer call into the provider at all.
            _dataSetDataAccess = new Lazy<IDataSetDataAccess>(
                () => _serviceProvider.GetRequiredService<IDataSetDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _dataSetValueDataAccess = new Lazy<IDataSetValueDataAccess>(
                () => _serviceProvider.GetRequiredService<IDataSetValueDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _descriptionDataAccess = new Lazy<IDescriptionDataAccess>(
                () => _serviceProvider.GetRequiredService<IDescriptionDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _docTypeAssociationDataAccess = new Lazy<IDocTypeAssociationDataAccess>(
                () => _serviceProvider.GetRequiredService<IDocTypeAssociationDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            // Resolution uses only the provider passed to this constructor. A registration for
            // IEncryptedAlphanumericDataAccess must exist there, regardless of any other scope or
            // provider a caller may hold.
            _encryptedAlphanumericDataAccess = new Lazy<IEncryptedAlphanumericDataAccess>(
                () => _serviceProvider.GetRequiredService<IEncryptedAlphanumericDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _filterBarDataAccess = new Lazy<IFilterBarDataAccess>(
                () => _serviceProvider.GetRequiredService<IFilterBarDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _filterBarItemDataAccess = new Lazy<IFilterBarItemDataAccess>(
                () => _serviceProvider.GetRequiredService<IFilterBarItemDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            // Reading FilterBarItemUserSettingsDataAccess twice on one facade returns the same
            // reference both times. Two facades built over one provider each resolve their own
            // entry, and those are the same object only when the provider itself returns the same
            // instance for both requests, as with a singleton.
            _filterBarItemUserSettingsDataAccess = new Lazy<IFilterBarItemUserSettingsDataAccess>(
                () => _serviceProvider.GetRequiredService<IFilterBarItemUserSettingsDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _filterBarSubFilterDataAccess = new Lazy<IFilterBarSubFilterDataAccess>(
                () => _serviceProvider.GetRequiredService<IFilterBarSubFilterDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _filterConstraintDataAccess = new Lazy<IFilterConstraintDataAccess>(
                () => _serviceProvider.GetRequiredService<IFilterConstraintDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            // With 58 entries, a caller that reads only FilterDataAccess and FilterSortDataAccess
            // causes exactly 2 resolutions. The other 56 factories never run.
            _filterDataAccess = new Lazy<IFilterDataAccess>(
                () => _serviceProvider.GetRequiredService<IFilterDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _filterEntryAttributeDataAccess = new Lazy<IFilterEntryAttributeDataAccess>(
                () => _serviceProvider.GetRequiredService<IFilterEntryAttributeDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _filterSortDataAccess = new Lazy<IFilterSortDataAccess>(
                () => _serviceProvider.GetRequiredService<IFilterSortDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _filterUserOverrideDataAccess = new Lazy<IFilterUserOverrideDataAccess>(
                () => _serviceProvider.GetRequiredService<IFilterUserOverrideDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _filterViewAttributeDataAccess = new Lazy<IFilterViewAttributeDataAccess>(
                () => _serviceProvider.GetRequiredService<IFilterViewAttributeDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _formatlessTextDataAccess = new Lazy<IFormatlessTextDataAccess>(
                () => _serviceProvider.GetRequiredService<IFormatlessTextDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _formattedTextDataAccess = new Lazy<IFormattedTextDataAccess>(
                () => _serviceProvider.GetRequiredService<IFormattedTextDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _histMemoDataAccess = new Lazy<IHistMemoDataAccess>(
                () => _serviceProvider.GetRequiredService<IHistMemoDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _memoDataAccess = new Lazy<IMemoDataAccess>(
                () => _serviceProvider.GetRequiredService<IMemoDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _metadataListdataAccess = new Lazy<IMetadataListDataAccess>(
                () => _serviceProvider.GetRequiredService<IMetadataListDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _dbCommandDataAccess = new Lazy<IDBCommandDataAccess>(
                () => _serviceProvider.GetRequiredService<IDBCommandDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _mobileAppDataAccess = new Lazy<IMobileAppDataAccess>(
                () => _serviceProvider.GetRequiredService<IMobileAppDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _mobileAppPageDataAccess = new Lazy<IMobileAppPageDataAccess>(
                () => _serviceProvider.GetRequiredService<IMobileAppPageDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _mobileAppPropDataAccess = new Lazy<IMobileAppPropDataAccess>(
                () => _serviceProvider.GetRequiredService<IMobileAppPropDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _mobileComponentDataAccess = new Lazy<IMobileComponentDataAccess>(
                () => _serviceProvider.GetRequiredService<IMobileComponentDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _mobileComponentPropDataAccess = new Lazy<IMobileComponentPropDataAccess>(
                () => _serviceProvider.GetRequiredService<IMobileComponentPropDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _moduleAssociationDataAccess = new Lazy<IModuleAssociationDataAccess>(
                () => _serviceProvider.GetRequiredService<IModuleAssociationDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            // Entries do not feed each other inside the facade. If the IObjectDataAccess
            // implementation needs another service, the provider supplies it while building that
            // implementation, not through this facade's Lazy fields.
            _objectDataAccess = new Lazy<IObjectDataAccess>(
                () => _serviceProvider.GetRequiredService<IObjectDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _objectDocumentDataAccess = new Lazy<IObjectDocumentDataAccess>(
                () => _serviceProvider.GetRequiredService<IObjectDocumentDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _objectHeaderFooterCellDataAccess = new Lazy<IObjectHeaderFooterCellDataAccess>(
                () => _serviceProvider.GetRequiredService<IObjectHeaderFooterCellDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _objectHeaderFooterDataAccess = new Lazy<IObjectHeaderFooterDataAccess>(
                () => _serviceProvider.GetRequiredService<IObjectHeaderFooterDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _objectSyncDataAccess = new Lazy<IObjectSyncDataAccess>(
                () => _serviceProvider.GetRequiredService<IObjectSyncDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            // A failure to resolve IOutlookDataAccess affects only the OutlookDataAccess property.
            // Every other entry keeps working, because each factory runs and fails on its own.
            _outlookDataAccess = new Lazy<IOutlookDataAccess>(
                () => _serviceProvider.GetRequiredService<IOutlookDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _partialAttributeDataAccess = new Lazy<IPartialAttributeDataAccess>(
                () => _serviceProvider.GetRequiredService<IPartialAttributeDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _partialDataAccess = new Lazy<IPartialDataAccess>(
                () => _serviceProvider.GetRequiredService<IPartialDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _resourceDataAccess = new Lazy<IResourceDataAccess>(
                () => _serviceProvider.GetRequiredService<IResourceDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _sequenceDataAccess = new Lazy<ISequenceDataAccess>(
                () => _serviceProvider.GetRequiredService<ISequenceDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _subFilterConstraintDataAccess = new Lazy<ISubFilterConstraintDataAccess>(
                () => _serviceProvider.GetRequiredService<ISubFilterConstraintDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _subFilterDataAccess = new Lazy<ISubFilterDataAccess>(
                () => _serviceProvider.GetRequiredService<ISubFilterDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            // A new entry follows the same pattern as this one: a readonly Lazy field, an
            // initializer here naming the interface in both the Lazy type and GetRequiredService,
            // and a property returning Value. A mismatch between the field's Lazy type and the one
            // constructed here fails to compile rather than at run time.
            _systemPropertyDataAccess = new Lazy<ISystemPropertyDataAccess>(
                () => _serviceProvider.GetRequiredService<ISystemPropertyDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _textDataAccess = new Lazy<ITextDataAccess>(
                () => _serviceProvider.GetRequiredService<ITextDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _unityScriptDataAccess = new Lazy<IUnityScriptDataAccess>(
                () => _serviceProvider.GetRequiredService<IUnityScriptDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            // Every caller sees one published instance, but PublicationOnly does not stop the
            // factory from running more than once. An implementation whose constructor has side
            // effects may therefore see them repeated when threads race on the first read.
            _userDefinedNotificationDataAccess = new Lazy<IUserDefinedNotificationDataAccess>(
                () => _serviceProvider.GetRequiredService<IUserDefinedNotificationDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _v2ViewItemDataAccess = new Lazy<IV2ViewItemDataAccess>(
                () => _serviceProvider.GetRequiredService<IV2ViewItemDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            _workflowUtilityDataAccess = new Lazy<IWorkflowUtilityDataAccess>(
                () => _serviceProvider.GetRequiredService<IWorkflowUtilityDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
            // This is the last of the 58 initializers. The constructor then returns with every
            // field holding an unresolved Lazy, and the entries are reached only through the
            // ServiceProvider property and the per-service properties that read Value.
            _wsdlInfoDataAccess = new Lazy<IWsdlInfoDataAccess>(
                () => _serviceProvider.GetRequiredService<IWsdlInfoDataAccess>(),
                LazyThreadSafetyMode.PublicationOnly);
        }

        /// <inheritdoc />
        public IServiceProvider ServiceProvider => _serviceProvider;

        /// <inheritdoc />
        public IAssociationMapDataAccess AssociationMapDataAccess => _associationMapDataAccess.Value;

        /// <inheritdoc />
        public IAttributeDataAccess AttributeDataAccess => _attributeDataAccess.Value;

        /// <inheritdoc />
        public IAttributeMaskDataAccess AttributeMaskDataAccess => _attributeMaskDataAccess.Value;

        /// <inheritdoc />
        public ICalendarViewDataAccess CalendarDataAccess => _calendarDataAccess.Value;

        /// <inheritdoc />
        public IClassDataAccess ClassDataAccess => _classDataAccess.Value;

        /// <inheritdoc />
        public IClassDocTypeDataAccess ClassDocTypeDataAccess => _classDocTypeDataAccess.Value;

        /// <inheritdoc />
        public IClassTriggerBucketDataAccess ClassTriggerBucketDataAccess => _classTriggerBucketDataAccess.Value;

        /// <inheritdoc />
        public IClassTriggerDataAccess ClassTriggerDataAccess => _classTriggerDataAccess.Value;

        /// <inheritdoc />
        public IClientScriptDataAccess ClientScriptDataAccess => _clientScriptDataAccess.Value;

        /// <inheritdoc />
        public IComponentDataAccess ComponentDataAccess => _componentDataAccess.Value;

        /// <inheritdoc />
        public IConstraintDataAccess ConstraintDataAccess => _constraintDataAccess.Value;

        /// <inheritdoc />
        public IConstraintSetDataAccess ConstraintSetDataAccess => _constraintSetDataAccess.Value;

        /// <inheritdoc />
        public IDataSetDataAccess DataSetDataAccess => _dataSetDataAccess.Value;

        /// <inheritdoc />
        public IDataSetValueDataAccess DataSetValueDataAccess => _dataSetValueDataAccess.Value;

        /// <inheritdoc />
        public IDescriptionDataAccess DescriptionDataAccess => _descriptionDataAccess.Value;

        /// <inheritdoc />
        public IDocTypeAssociationDataAccess DocTypeAssociationDataAccess => _docTypeAssociationDataAccess.Value;

        /// <inheritdoc />
        public IEncryptedAlphanumericDataAccess EncryptedAlphanumericDataAccess => _encryptedAlphanumericDataAccess.Value;

        /// <inheritdoc />
        public IFilterBarDataAccess FilterBarDataAccess => _filterBarDataAccess.Value;

        /// <inheritdoc />
        public IFilterBarItemDataAccess FilterBarItemDataAccess => _filterBarItemDataAccess.Value;

        /// <inheritdoc />
        public IFilterBarItemUserSettingsDataAccess FilterBarItemUserSettingsDataAccess => _filterBarItemUserSettingsDataAccess.Value;

        /// <inheritdoc />
        public IFilterBarSubFilterDataAccess FilterBarSubFilterDataAccess => _filterBarSubFilterDataAccess.Value;

        /// <inheritdoc />
        public IFilterConstraintDataAccess FilterConstraintDataAccess => _filterConstraintDataAccess.Value;

        /// <inheritdoc />
        public IFilterDataAccess FilterDataAccess => _filterDataAccess.Value;

        /// <inheritdoc />
        public IFilterEntryAttributeDataAccess FilterEntryAttributeDataAccess => _filterEntryAttributeDataAccess.Value;

        /// <inheritdoc />
        public IFilterSortDataAccess FilterSortDataAccess => _filterSortDataAccess.Value;

        /// <inheritdoc />
        public IFilterUserOverrideDataAccess FilterUserOverrideDataAccess => _filterUserOverrideDataAccess.Value;

        /// <inheritdoc />
        public IFilterViewAttributeDataAccess FilterViewAttributeDataAccess => _filterViewAttributeDataAccess.Value;

        /// <inheritdoc />
        public IFormatlessTextDataAccess FormatlessTextDataAccess => _formatlessTextDataAccess.Value;

        /// <inheritdoc />
        public IFormattedTextDataAccess FormattedTextDataAccess => _formattedTextDataAccess.Value;

        /// <inheritdoc />
        public IHistMemoDataAccess HistMemoDataAccess => _histMemoDataAccess.Value;

        /// <inheritdoc />
        public IMemoDataAccess MemoDataAccess => _memoDataAccess.Value;

        /// <inheritdoc />
        public IMetadataListDataAccess MetadataListDataAccess => _metadataListdataAccess.Value;

        /// <inheritdoc />
        public IDBCommandDataAccess DBCommandDataAccess => _dbCommandDataAccess.Value;

        /// <inheritdoc />
        public IMobileAppDataAccess MobileAppDataAccess => _mobileAppDataAccess.Value;

        /// <inheritdoc />
        public IMobileAppPageDataAccess MobileAppPageDataAccess => _mobileAppPageDataAccess.Value;

        /// <inheritdoc />
        public IMobileAppPropDataAccess MobileAppPropDataAccess => _mobileAppPropDataAccess.Value;

        /// <inheritdoc />
        public IMobileComponentDataAccess MobileComponentDataAccess => _mobileComponentDataAccess.Value;

        /// <inheritdoc />
        public IMobileComponentPropDataAccess MobileComponentPropDataAccess => _mobileComponentPropDataAccess.Value;

        /// <inheritdoc />
        public IModuleAssociationDataAccess ModuleAssociationDataAccess => _moduleAssociationDataAccess.Value;

        /// <inheritdoc />
        public IObjectDataAccess ObjectDataAccess => _objectDataAccess.Value;

        /// <inheritdoc />
        public IObjectDocumentDataAccess ObjectDocumentDataAccess => _objectDocumentDataAccess.Value;

        /// <inheritdoc />
        public IObjectHeaderFooterCellDataAccess ObjectHeaderFooterCellDataAccess => _objectHeaderFooterCellDataAccess.Value;

        /// <inheritdoc />
        public IObjectHeaderFooterDataAccess ObjectHeaderFooterDataAccess => _objectHeaderFooterDataAccess.Value;

        /// <inheritdoc />
        public IObjectSyncDataAccess ObjectSyncDataAccess => _objectSyncDataAccess.Value;

        /// <inheritdoc />
        public IOutlookDataAccess OutlookDataAccess => _outlookDataAccess.Value;

        /// <inheritdoc />
        public IPartialAttributeDataAccess PartialAttributeDataAccess => _partialAttributeDataAccess.Value;

        /// <inheritdoc />
        public IPartialDataAccess PartialDataAccess => _partialDataAccess.Value;

        /// <inheritdoc />
        public IResourceDataAccess ResourceDataAccess => _resourceDataAccess.Value;

        /// <inheritdoc />
        public ISequenceDataAccess SequenceDataAccess => _sequenceDataAccess.Value;

        /// <inheritdoc />
        public ISubFilterConstraintDataAccess SubFilterConstraintDataAccess => _subFilterConstraintDataAccess.Value;

        /// <inheritdoc />
        public ISubFilterDataAccess SubFilterDataAccess => _subFilterDataAccess.Value;

        /// <inheritdoc />
        public ISystemPropertyDataAccess SystemPropertyDataAccess => _systemPropertyDataAccess.Value;

        /// <inheritdoc />
        public ITextDataAccess TextDataAccess => _textDataAccess.Value;

        /// <inheritdoc />
        public IUnityScriptDataAccess UnityScriptDataAccess => _unityScriptDataAccess.Value;

        /// <inheritdoc />
        public IUserDefinedNotificationDataAccess UserDefinedNotificationDataAccess => _userDefinedNotificationDataAccess.Value;

        /// <inheritdoc />
        public IV2ViewItemDataAccess V2ViewItemDataAccess => _v2ViewItemDataAccess.Value;

        /// <inheritdoc />
        public IWorkflowUtilityDataAccess WorkflowUtilityDataAccess => _workflowUtilityDataAccess.Value;

        /// <inheritdoc />
        public IWsdlInfoDataAccess WsdlInfoDataAccess => _wsdlInfoDataAccess.Value;
    }
}
