/*
 * Turns doctor test kinds into runnable test objects, building each from dependencies injected
 * once in the constructor. Kinds that update data objects go through GetTableUpdateTests: each
 * requested kind becomes an IDataObjectUpdate, grouped by data object type, and the whole map is
 * wrapped in a single TableUpdater for one data source. Every other kind goes through
 * GetStandardTestForType, which builds one test bound to the given session, and GetViewUpdaterTest
 * builds the view updater. Each call constructs new objects; the factory keeps no state beyond its
 * read-only fields. A kind that the chosen method does not handle raises NotSupportedException.
 */
namespace Meldanix.WorkView.Core.Doctor
{
    #region Using Directives

    using Meldanix.Logging;
    using Meldanix.WorkView.Core.Doctor.DataObjectUpdater;
    using Meldanix.WorkView.Core.Doctor.DataObjectUpdater.Updates;
    using Meldanix.WorkView.Core.Doctor.Maintenance;
    using Meldanix.WorkView.Core.Doctor.ViewUpdater;
    using Meldanix.WorkView.Data;
    using Meldanix.WorkView.Providers;

    using System;
    using System.Linq;
    using System.Collections.Generic;

    using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
    using Meldanix.WorkView.Services;
    #endregion Using Directives


    /// <summary>
    /// A factory for generating WorkView doctor tests.
    /// </summary>
    internal class DoctorTestFactory : IDoctorTestFactory
    {
        /// <summary>
        /// Passed to every test this factory creates, so all of them share the same localization
        /// object.
        /// </summary>
        private readonly ICoreAbsStrings _strings;
        private readonly IDataAccessFacade _dataAccessFacade;
        private readonly IDataObjectHelper _dataObjectHelper;
        private readonly IDataSourceCacheProvider _dataSourceCacheProvider;
        private readonly IDescriptionServicePrivate _descriptionServicePrivate;
        private readonly IGlobalStyleProvider _globalStyleProvider;
        private readonly ILegacyWorkView _legacyWorkView;
        private readonly INotificationDataAccess _notificationDataAccess;
        private readonly ISecurityResolverFactory _securityResolverFactory;
        private readonly IServiceAccess _serviceAccess;
        private readonly ITableUpdaterDataAccess _tableUpdaterDataAccess;
        private readonly IUserSecurityRepositoryProvider _userSecurityRepositoryProvider;
        private readonly IViewUpdaterDataAccess _viewUpdaterDataAccess;
        private readonly IWorkViewTableFactory _tableFactory;
        private readonly IMetadataListDataAccess _metaDataAccess;


        /// <summary>
        /// Read from the data object helper on every access rather than held in a field, so tests
        /// get whatever provider access the helper exposes at build time.
        /// </summary>
        private IProviderAccess ProviderAccess
        {
            get
            {
                return _dataObjectHelper.ProviderAccess;
            }
        }

        /// <summary>
        /// Comes from the data object helper and is separate from the injected _serviceAccess
        /// field; GetStandardTestForType uses this property for AttributeService but the field for
        /// UserSecurityService.
        /// </summary>
        private IServiceAccess ServiceAccess
        {
            get
            {
                return _dataObjectHelper.ServiceAccess;
            }
        }

        private IHelperObjectFactory HelperObjectFactory
        {
            get
            {
                return _dataObjectHelper.HelperObjectFactory;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DoctorTestFactory"/> class.
        /// </summary>
        public DoctorTestFactory(
            ICoreAbsStrings strings,
            ITableUpdaterDataAccess tableUpdaterDataAccess,
            IDataObjectHelper dataObjectHelper,
            IDataAccessFacade dataAccessFacade,
            IServiceAccess serviceAccess,
            IUserSecurityRepositoryProvider userSecurityRepositoryProvider,
            ISecurityResolverFactory securityResolverFactory,
            IViewUpdaterDataAccess viewUpdaterDataAccess,
            IDataSourceCacheProvider dataSourceCacheProvider,
            IDescriptionServicePrivate descriptionServicePrivate,
            IGlobalStyleProvider globalStyleProvider,
            INotificationDataAccess notificationDataAccess,
            ILegacyWorkView legacyWorkView,
            IWorkViewTableFactory tableFactory,
            IMetadataListDataAccess metaDataAccess)
        {
            // Only stores the dependencies and does not check them for null, so a null argument
            // shows up only when a test that needs it is built or run.
            _securityResolverFactory = securityResolverFactory;
            _serviceAccess = serviceAccess;
            _legacyWorkView= legacyWorkView;
            _strings = strings;
            _tableUpdaterDataAccess = tableUpdaterDataAccess;
            _dataObjectHelper = dataObjectHelper;
            _dataAccessFacade = dataAccessFacade;
            _userSecurityRepositoryProvider = userSecurityRepositoryProvider;
            _viewUpdaterDataAccess = viewUpdaterDataAccess;
            _dataSourceCacheProvider = dataSourceCacheProvider;
            _descriptionServicePrivate = descriptionServicePrivate;
            _globalStyleProvider = globalStyleProvider;
            _notificationDataAccess = notificationDataAccess;
            _tableFactory = tableFactory;
            _metaDataAccess = metaDataAccess;
        }

        /// <inheritdoc />
        public IWorkViewDoctorTest GetTableUpdateTests(
            string dataSourceName,
            IReadOnlyDictionary<Type, List<WorkViewDoctorTests>> dataObjectType2UpdateTypes)
        {
            // For example, {TypeA: [RemoveOrphanedScripts,
            // RemoveUnnecessaryWhiteSpaceFromScripts]} becomes {TypeA:
            // [info(RemoveOrphanedScripts, ComponentScripts_RemoveOrphans),
            // info(RemoveUnnecessaryWhiteSpaceFromScripts, ComponentScripts_RemoveWhitespace)]}.
            Dictionary<Type, List<TableUpdater.UpdateActionInfo>> updateActions = DetermineTableUpdateActions(dataObjectType2UpdateTypes);
            // A TableUpdater is returned even when the input map is empty; the runner calls this
            // on every run, so an empty map must be acceptable to TableUpdater.
            return new TableUpdater(dataSourceName, updateActions, _strings, _tableUpdaterDataAccess);
        }

        /// <summary>
        /// Given the map from class to test kinds, create a mapping from class to classes
        /// of data object updates as well as the objects themselves.
        /// </summary>
        private Dictionary<Type, List<TableUpdater.UpdateActionInfo>> DetermineTableUpdateActions(IReadOnlyDictionary<Type,List<WorkViewDoctorTests>> dataObjectType2UpdateTypes)
        {
            // The keys are copied from the input dictionary, whose keys are already unique, so the
            // Add below cannot fail on a duplicate type.
            Dictionary<Type, List<TableUpdater.UpdateActionInfo>> dataObjectTable2Updaters = new Dictionary<Type, List<TableUpdater.UpdateActionInfo>>();
            foreach (KeyValuePair<Type, List<WorkViewDoctorTests>> kvp in dataObjectType2UpdateTypes)
            {
                Type dataObjectType = kvp.Key;
                List<WorkViewDoctorTests> dataObjectUpdateTests = kvp.Value;
                List<TableUpdater.UpdateActionInfo> objectUpdateActionInfos = new List<TableUpdater.UpdateActionInfo>();
                // The input list order is kept, and a kind listed twice produces two entries, each
                // with its own update instance.
                foreach (WorkViewDoctorTests updateOption in dataObjectUpdateTests)
                {
                    TableUpdater.UpdateActionInfo updateActionInfo = new TableUpdater.UpdateActionInfo()
                    {
                        Tests = updateOption,
                        UpdateAction = GetDataObjectUpdateTest(updateOption)
                    };
                    objectUpdateActionInfos.Add(updateActionInfo);
                }

                dataObjectTable2Updaters.Add(dataObjectType, objectUpdateActionInfos);
            }

            return dataObjectTable2Updaters;
        }

        /// <summary>
        /// Get the special data object update tests for a particular table.
        /// </summary>
        private IDataObjectUpdate GetDataObjectUpdateTest(WorkViewDoctorTests test)
        {
            // Only these three kinds map to updates, and each call creates a fresh instance.
            switch (test)
            {
                case WorkViewDoctorTests.RemoveOrphanedScripts:
                    return new ComponentScripts_RemoveOrphans(_strings);
                case WorkViewDoctorTests.RemoveUnnecessaryWhiteSpaceFromScripts:
                    return new ComponentScripts_RemoveWhitespace(_strings);
                case WorkViewDoctorTests.ComponentStyles_AddPXWhenNoUnits:
                    return new ComponentStyles_AddPXWhenNoUnitsUpdate(_strings);
                default:
                    // Reached when a kind that is not a data object update is routed here, which
                    // aborts building the whole TableUpdater.
                    throw new NotSupportedException(string.Format("Could not resolve data object update test for {0}.", test));
            }
        }

        /// <inheritdoc />
        public IWorkViewDoctorTest GetStandardTestForType(
            ISession session, WorkViewDoctorTests test)
        {
            // Each case passes the session first, so the returned test is tied to that session's
            // data source and must not be reused across sessions.
            switch (test)
            {
                case WorkViewDoctorTests.AttributesCheckForVestigialRelatedClassIDs:
                    return new AttributesCheckForVestigialRelatedClassIDs(
                        session, _strings,
                        ProviderAccess.AttributeProvider,
                        ServiceAccess.AttributeService);
                case WorkViewDoctorTests.ClassesCheckForMultipleUniqueAttribute:
                    return new ClassesCheckForMultipleUniqueAttribute(session, _strings,
                        ProviderAccess.ApplicationProvider,
                        ProviderAccess.AttributeProvider,
                        ProviderAccess.ClassProvider);
                case WorkViewDoctorTests.CheckForAttributesWithMismatchedDatasetValueDatasource:
                    return new FieldsCheckForMismatchedDatasetValueDatasource(session, _strings,
                        ProviderAccess.AttributeProvider,
                       _dataAccessFacade.ComponentDataAccess,
                       HelperObjectFactory);
                // Unlike the other cases, this test takes the user security service from the
                // injected _serviceAccess field and also receives the table updater data access
                // and the legacy WorkView object.
                case WorkViewDoctorTests.FixMissingDefaultScreenRightsForClass:
                    return new FixMissingDefaultScreenRightsForClass(
                        session, _strings, _tableUpdaterDataAccess, _userSecurityRepositoryProvider,
                        _dataAccessFacade.ComponentDataAccess,
                       _serviceAccess.UserSecurityService,
                        _legacyWorkView);
                case WorkViewDoctorTests.NotificationsMigrateToDatabase:
                    // Receives the whole data object helper instead of single providers taken from
                    // it.
                    return new NotificationsMigrateToDatabase(session, _dataObjectHelper, _notificationDataAccess, _strings, _legacyWorkView);
                case WorkViewDoctorTests.FixSetMultiplePropertyActionsWithSymbolicDataAddresses:
                    return new FixSetMultiplePropertyActionsWithSymbolicDataAddresses(session, _strings, ProviderAccess.DottedAddressProvider, ProviderAccess.ClassProvider);
                case WorkViewDoctorTests.FixExternalDbViews:
                    return new FixExternalDbViews(session, _strings, ProviderAccess.ClassProvider,  _tableFactory);
                case WorkViewDoctorTests.CheckPaddingInCompositeKey_Oracle:
                    return new CheckForPaddingInCompositeKey(session, _strings, _metaDataAccess);
                // Data object update kinds land here, as do any kinds not listed; the message
                // names IDataObjectUpdate and GetTableUpdateTests so the caller can route the kind
                // through the table path instead.
                default:
                    throw new NotSupportedException(
                        string.Format("Could not resolve test for {0}.  It may be an {1} test which must go through {2}",
                            test, nameof(IDataObjectUpdate), nameof(GetTableUpdateTests)));
            }
        }

        /// <inheritdoc />
        public IWorkViewDoctorTest GetViewUpdaterTest(ISession session)
        {
            // Needs the session for its DataSourceName, which selects the user security repository
            // when the updater is built, not when it runs.
            return new ViewUpdater.ViewUpdater(
                session,
                _strings,
                _dataObjectHelper.ProviderAccess.ResourceProvider,
                _serviceAccess.ResourceService,
                _userSecurityRepositoryProvider.GetUserSecurityRepository(session.DataSourceName),
                _dataAccessFacade.MetadataListDataAccess,
                _securityResolverFactory,
                _viewUpdaterDataAccess,
                _dataSourceCacheProvider,
                _dataObjectHelper,
                _dataAccessFacade,
                _descriptionServicePrivate,
                _globalStyleProvider);
        }
    }
}
