/*
 * Declares the legacy data access surface for report and dashboard configuration on one data
 * source. It covers generic reads, counts, inserts, updates and deletes over data objects. It also
 * covers queries for audit and execution logs, items, categories, data providers, user access
 * rights and per-user dashboard layouts. Several generic operations come in two forms: one takes
 * the older WhereClause filters, and one with a _New suffix takes Where lists, modifier queries or
 * dynamic queries. IConfigDataAccessLegacyProvider hands out instances by session or by data
 * source name.
 */
namespace Meldanix.Core.ReportServices.Data
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Runtime.CompilerServices;

    using Meldanix.Common.Core.ReportServices.Enumerations;
    using Meldanix.Common.Core.ReportServices.Enumerations.Logging;
    using Meldanix.Core.ReportServices;
    using Meldanix.Core.ReportServices.Audit;
    using Meldanix.Core.ReportServices.Configuration;
    using Meldanix.Core.ReportServices.QueryEngines;
    using Meldanix.Data;
    using Meldanix.Data.Legacy;
    using Meldanix.Data.DynamicQuery;
    using Meldanix.ReportingDashboards.Shared.Enumerations;

    using QueryEngineIDList = Meldanix.Data.Legacy.DataObjectList<FenteLor.rptdataproviderxuser>;
    using DashboardQueryIDList = Meldanix.Data.Legacy.DataObjectList<FenteLor.rptdashboardxprovider>;
    using CustomColumnIDList = Meldanix.Data.Legacy.DataObjectList<FenteLor.rptdataproviderxcols>;
    using QueryEngineConfigIDList = Meldanix.Data.Legacy.DataObjectList<FenteLor.rptdataproviderprops>;
    using FenteLor;

    public interface IConfigDataAccessLegacy
    {
        Meldanix.ISession Session { get; }
        string DataSourceName { get; }

        /// <summary>
        /// Returns the filter conditions for an object type, each paired with a Connector.
        /// </summary>
        IEnumerable<Tuple<Meldanix.Data.DynamicQuery.Where, Connector>> GetWhereClauseForObjectType_New(long objectType);
        ExecuteCommandResult ExecuteCommands(CommandHandlerPackage package);

        /// <summary>
        /// Get all items of the given type, filtered by the WhereClause.
        /// </summary>
        TList GetAll<TList>()
          where TList : class, System.Collections.IEnumerable, IDataLoadable, new();
        /// <summary>
        /// This overload restricts the read with a legacy WhereClause, and the next one also
        /// applies an OrderClause.
        /// </summary>
        TList GetAll<TList>(WhereClause where)
          where TList : class, System.Collections.IEnumerable, IDataLoadable, new();
        TList GetAll<TList>(WhereClause where, OrderClause order)
          where TList : class, System.Collections.IEnumerable, IDataLoadable, new();
        /// <summary>
        /// The Where-list variants return data objects directly rather than filling a loadable list
        /// type.
        /// </summary>
        IEnumerable<TDataObject> GetAll_New<TDataObject>(IEnumerable<Where> whereList)
            where TDataObject : DataObject, new();
        IEnumerable<TDataObject> GetAll_New<TDataObject>()
            where TDataObject : DataObject, new();

        /// <summary>
        /// Get an item of the given type, filtered by the WhereClause.
        /// </summary>
        TObject Get<TObject>(WhereClause where)
          where TObject : class, IDataState, IDataLoadable, new();
        /// <summary>
        /// Here each condition carries its own Connector, while the next overload takes bare Where
        /// conditions.
        /// </summary>
        TDataObject Get_New<TDataObject>(IEnumerable<Tuple<Where, Connector>> whereList)
                   where TDataObject : DataObject, new();

        TDataObject Get_New<TDataObject>(IEnumerable<Where> whereList)
           where TDataObject : DataObject, new();

        /// <summary>
        /// Attempt to insert the data object.
        /// </summary>
        bool Insert<T>(T dataObject)
          where T : class, IDataState, IDataLoadable, new();

        /// <summary>
        /// columnsToSet names the columns for the update of rows matched by the clause; the result
        /// is a long.
        /// </summary>
        long Update<TObject>(TObject dataObject, WhereClause where, params string[] columnsToSet)
          where TObject : DataObject;
        long Update<T>(T dataObject)
          where T : class, IDataState, IDataLoadable, new();

        /// <summary>
        /// Runs a prepared modifier query with positional parameters instead of deriving the update
        /// from a data object.
        /// </summary>
        long Update_New(IModifierQuery update, params object[] parameters);

        /// <summary>
        /// InsertOrUpdate matches with a WhereClause, and its _New form uses a modifier query; both
        /// return a bool.
        /// </summary>
        bool InsertOrUpdate<TObject>(TObject dataObject, WhereClause where)
          where TObject : class, IDataState, IDataLoadable, new();

        bool InsertOrUpdate_New<TDataObject>(TDataObject dataObject, IModifierQuery update)
            where TDataObject : DataObject, new();

        /// <summary>
        /// Deletion works by data object, by WhereClause for a given type, or by a modifier query
        /// with parameters.
        /// </summary>
        bool Delete<T>(T dataObject)
          where T : class, IDataState, IDataLoadable, new();

        void Delete<TObject>(WhereClause where)
          where TObject : DataObject, new();

        void Delete_New(IModifierQuery delete, params object[] parameters);


        /// <summary>
        /// The audit reads for dashboards, reports and data providers accept null for either date
        /// bound; rptreportlog rows are the ones ReportLogAuditEntry.Log writes.
        /// </summary>
        IEnumerable<dashboardlog> GetAuditLogForDashboard(long dashboardID, DateTime? fromDate, DateTime? toDate);
        IEnumerable<rptreportlog> GetAuditLogForReport(long reportID, DateTime? fromDate, DateTime? toDate);
        IEnumerable<rptdataproviderlog> GetAuditLogForDataProvider(long dataProviderID, DateTime? fromDate, DateTime? toDate);

        /// <summary>
        /// The list type must be loadable and must enumerate rptdptransactionlog rows; the _New
        /// form takes a DynamicQuery instead.
        /// </summary>
        TList GetExecutionLog<TList>(WhereClause where) where TList : class, IEnumerable<rptdptransactionlog>, IDataLoadable, new();
        IEnumerable<rptdptransactionlog> GetExecutionLog_New(DynamicQuery query);

        /// <summary>
        /// Counts take a WhereClause, or a single Where in the _New form.
        /// </summary>
        long GetCount<TObject>(WhereClause where)
          where TObject : DataObject, new();

        long GetCount_New<TDataObject>(Where where)
          where TDataObject : DataObject, new();

        /// <summary>
        /// Each modification-date update has an _Old form next to the current one, with the same
        /// parameters.
        /// </summary>
        void UpdateItemModificationDate_Old(ConfigLockType objectType, long itemID);
        
        void UpdateItemModificationDate(ConfigLockType objectType, long itemID);
        
        void UpdateDataProviderModificationDate_Old(long dataproviderID);
        void UpdateDataProviderModificationDate(long dataproviderID);

        IEnumerable<doctypekeyset> GetDocumentKeyRecordMap();

        IEnumerable<dashboardprivs> GetProductPrivilege(long usernum);
        dashboardinfo GetItemByObjectTypeAndId(long objectType, long itemnum);
        dashboardinfo GetItemForUser(long objectType, long itemnum, long usernum);
        /// <summary>
        /// The administration dashboard lookup has one overload with a version argument and one
        /// without.
        /// </summary>
        dashboardinfo GetAdministrationDashboard(AdministrationDashboardType administrationType, OnBaseVersion version);
        dashboardinfo GetAdministrationDashboard(AdministrationDashboardType adminstrationType);

        IEnumerable<dashboardinfo> GetAllItemsForUser(long usernum);
        IEnumerable<dashboardinfo> GetAllItemsForUserAndObjectType(long usernum, long objectType);
        bool IsItemNameInUse(string itemname, long itemnum, long usernum, ItemMode itemMode);
        bool CanUserViewItemData(long itemnum, long usernum);

        /// <summary>
        /// Whether an item's data is visible can be checked by user number or by a session.
        /// </summary>
        bool CanUserViewItemData(long dashboardnum, Meldanix.ISession session);

        #region Performance with action filters

        /// <summary>
        /// Loads the action data maps for a whole batch of dashboard action numbers.
        /// </summary>
        DataObjectList<dashboardactiondatamap> GetAll_dashboardactiondatamap(IEnumerable<long> dashboardactnums);
        #endregion Performance with action filters

        #region Side dock layout

        /// <summary>
        /// Layouts are keyed by dashboard and user; delete and save also take a fullScreen flag,
        /// which save defaults to false.
        /// </summary>
        userdashboardlayout GetUserDashboardLayout(long dashboardid, long userid);
        bool DeleteUserDashboardLayout(long dashboardid, long userid, bool fullScreen);
        bool DeleteUserDashboardLayoutBlobs(long dashboardid);
        void SaveUserItemLayout(long dashboardid, long userid, string xmllayout, bool fullScreen = false);
        IEnumerable<dashboardinfo> GetAllItemsByObjectType(long objectType);

        #endregion Side dock layout

        // Item Security
        dashboardxuser GetUserAccessForItem(long dashboardnum, long usernum, ConfigLockType itemType);
        /// <summary>
        /// Item access can be looked up with a ConfigLockType or with a raw object type number, and
        /// the raw form also has a _New variant.
        /// </summary>
        dashboardxuser GetUserAccessForItem(long dashboardnum, long usernum, long objectType);
        dashboardxuser GetUserAccessForItem_New(long dashboardnum, long usernum, long objectType);
        IEnumerable<dashboardxuser> GetAllUserAccessForAllItems(long usernum);
        IEnumerable<ItemXUser> GetAllUsersForItemInsecure(long itemId);

        // Category Security
        IEnumerable<dashboardcategory> GetAllCategoriesForUser(long usernum);
        dashboardcategory GetCategoryForUser(long categorynum, long usernum);
        bool IsCategoryNameInUse(string categoryname, long categorynum, long usernum);

        dashboardcategoryxuser GetUserAccessForCategory(long categorynum, long usernum);
        dashboardcategoryxuser GetUserAccessForCategory_New(long categorynum, long usernum);

        IEnumerable<dashboardcategoryxuser> GetAllUserAccessForAllCategories(long usernum);

        #region Catgory-Dash relationship

        // list of categories each dashboard is in
        IEnumerable<dashboardxcategory> GetAllDashboardXAllCategoryForUser(long usernum);

        /// <summary>
        /// The dashboard-category link can be read for all of a user's dashboards, for one
        /// dashboard, or for one category.
        /// </summary>
        IEnumerable<dashboardxcategory> GetDashboardXAllCategoryForUser(long dashboardnum, long usernum);

        IEnumerable<dashboardxcategory> GetCategoryXAllDashboardForUser(long categorynum, long usernum);

        #endregion

        #region DataProviders

        rptdataprovider GetDataProviderForUser(long dataprovidernum, long usernum);

        IEnumerable<rptdataprovider> GetAdministrationDataProvider(AdministrationDashboardType type);

        IEnumerable<rptdataprovider> GetAllDataProvidersForUser(long usernum);

        bool IsDataProviderNameInUse(string dataprovidername, long dataprovidernum);

        /// <summary>
        /// restrictTo defaults to null in both column reads; the legacy form returns a
        /// DataObjectList, and the _New form returns an enumerable.
        /// </summary>
        DataObjectList<rptdataproviderxcols> GetAllDataProviderColumns(long dataprovidernum, WhereClause restrictTo = null);

        IEnumerable<rptdataproviderxcols> GetAllDataProviderColumns_New(long dataprovidernum, IEnumerable<Where> restrictTo = null);

        IEnumerable<rptdataproviderprops> GetDataProviderConfigurationProperties(long dataprovidernum);

        #endregion DataProviders

        #region DataProvider-Security

        rptdataproviderxuser GetUserAccessForDataProvider(long dataprovidernum, long usernum);
        rptdataproviderxuser GetUserAccessForDataProvider_New(long dataprovidernum, long usernum);
        IEnumerable<rptdataproviderxuser> GetAllUserAccessForAllDataProviders(long usernum);
        IEnumerable<DataProviderXUser> GetAllUsersForDataProviderInsecure(long rptprovidernum);

        #endregion DataProvider-Security

        #region Dashboard-DataProviders relationship

        // list of dashboards each dataprovider affects
        IEnumerable<rptdashboardxprovider> GetAllDashboardXAllDataProvidersForUser(long usernum);

        /// <summary>
        /// Provider links can likewise be read from either side, and GetAllDataProvidersForItem
        /// returns provider objects paired with their link rows.
        /// </summary>
        IEnumerable<rptdashboardxprovider> GetDashboardXAllDataProvidersForUser(long dashboardnum, long usernum);

        IEnumerable<rptdashboardxprovider> GetDataProviderXAllDashboardsForUser(long dataprovidernum, long usernum);

        IEnumerable<Tuple<Meldanix.ReportingDashboards.IDataProvider, rptdashboardxprovider>> GetAllDataProvidersForItem(long itemnum);


        #endregion

        bool ValidateExternalDatabase(ExternalDatabaseConfiguration database);

        bool IsExternalDatabaseNameInUse(string databasename, long databaseid);

        /// <summary>
        /// This member and BeginTransaction both return disposable objects, so callers can scope
        /// them with using blocks.
        /// </summary>
        IDisposable ObtainSustainedConnection();

        DisposableDatabaseContext BeginTransaction();
    }
}
