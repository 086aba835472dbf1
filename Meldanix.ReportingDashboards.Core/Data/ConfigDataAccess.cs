/*
 * Reads reporting-dashboard configuration from a named data source and works out which data
 * providers a user may see on a dashboard. Static queries are built once, when the class is
 * initialized, and their parameter values are bound by position when each one runs. The permission
 * query nests three subqueries: providers granted to the user directly or through a group,
 * dashboards granted the same way, and public dashboards. Generic helpers build a fresh select
 * from a list of where clauses on each call. Every read gets its context from NewDataContext, so
 * calls made between BeginTransaction and disposing its result share one transaction.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;

using DynamicQuery = Meldanix.Data.DynamicQuery;
using Where = Meldanix.Data.DynamicQuery.Where;

namespace Meldanix.ReportingDashboards.Core.Data
{
    /// <summary>
    /// Data access for dashboard configuration tables, where each public method takes the name of
    /// the data source to read from.
    /// </summary>
    public class ConfigDataAccess : IConfigDataAccess
    {
        #region Compiled Queries
        /// <summary>
        /// Takes two parameters, both the user number. A row with USERTYPE 1 joins on its USERNUM
        /// as a group number, so the user matches through group membership. A row with USERTYPE 0
        /// matches only when its USERNUM is the user itself.
        /// </summary>
        private static readonly IQuery select_dataprovidernum_from_dataproviderxuser_left_outer_join_userxusergroup
            = Meldanix.Data.StaticQuery.Select
                .Columns(rptdataproviderxuser.Columns.RPTPROVIDERNUM)
                .From<rptdataproviderxuser>()
                .LeftOuterJoin<userxusergroup>().On.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(rptdataproviderxuser.Columns.USERNUM)
                    .And.Column(rptdataproviderxuser.Columns.USERTYPE).Equals.ConstantValue(1)
                .Where.BeginScope.Column(userxusergroup.Columns.USERNUM).Equals.Value
                    .Or.BeginScope.Column(rptdataproviderxuser.Columns.USERNUM).Equals.Value
                        .And.Column(rptdataproviderxuser.Columns.USERTYPE).Equals.ConstantValue(0)
                    .EndScope
                .EndScope
            .EndQuery;

        /// <summary>
        /// Takes two user-number parameters, like the provider grant query above. Here the two OR
        /// branches are not wrapped in a scope of their own.
        /// </summary>
        private static readonly IQuery select_dashboardnum_from_dashboardxuser_left_outer_join_userxusergroup_query = Select
                .Columns(dashboardxuser.Columns.DASHBOARDNUM)
                .From<dashboardxuser>()
                .LeftOuterJoin<userxusergroup>().On.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(dashboardxuser.Columns.USERNUM)
                    .And.Column(dashboardxuser.Columns.USERTYPE).Equals.ConstantValue(1)
                .Where.Column(userxusergroup.Columns.USERNUM).Equals.Value
                .Or.BeginScope.Column(dashboardxuser.Columns.USERNUM).Equals.Value
                        .And.Column(dashboardxuser.Columns.USERTYPE).Equals.ConstantValue(0)
                    .EndScope
            .EndQuery;

        /// <summary>
        /// Takes no parameters, because a DASHBOARDMODE of 1 is fixed in the query.
        /// </summary>
        private static readonly IQuery select_dashboardnum_from_dashboardinfo_where_public = Select
                .Columns(dashboardinfo.Columns.DASHBOARDNUM)
                .From<dashboardinfo>()
                .Where.Column(dashboardinfo.Columns.DASHBOARDMODE).Equals.ConstantValue(1L)
            .EndQuery;

        /// <summary>
        /// Builds the link query as permitted-provider AND (granted-dashboard OR public-dashboard),
        /// plus an optional extra restriction. Placeholders are numbered in the order they are
        /// added. The provider subquery takes two, the dashboard subquery two more, and restrictTo
        /// takes the rest.
        /// </summary>
        private static IQuery _getDashboardXDataProviderForUserCompiledQueryBase(Where restrictTo = null)
        {
            // Distinct keeps each link from being returned more than once. Without it,
            // CanUserViewItemData would overcount.
            DynamicQuery.Select select = Meldanix.Data.DynamicQuery.Select.Distinct
                .From<rptdashboardxprovider>()
                .End;

            DynamicQuery.Where providersPermittedByGroups = Where
                .Column(rptdashboardxprovider.Columns.RPTPROVIDERNUM).InQuery(select_dataprovidernum_from_dataproviderxuser_left_outer_join_userxusergroup)
                .End;

            DynamicQuery.Where dashboardsAllowedByGroups = Where
                .Column(rptdashboardxprovider.Columns.DASHBOARDNUM).InQuery(select_dashboardnum_from_dashboardxuser_left_outer_join_userxusergroup_query)
                .End;

            DynamicQuery.Where dashboardsPublic = Where
                .Column(rptdashboardxprovider.Columns.DASHBOARDNUM).InQuery(select_dashboardnum_from_dashboardinfo_where_public)
                .End;

            DynamicQuery.DynamicQuery dynamicQuery = new DynamicQuery.DynamicQuery();
            dynamicQuery.Add(select);
            // These parentheses keep the OR between granted and public dashboards from escaping
            // into the provider condition.
            dynamicQuery.AddWhereLeftParenthesis();
            dynamicQuery.Add(providersPermittedByGroups);
            dynamicQuery.AddWhereRightParenthesis();
            dynamicQuery.AddWhereLeftParenthesis();
            dynamicQuery.Add(dashboardsAllowedByGroups);
            dynamicQuery.Add(dashboardsPublic, Connector.Or);
            dynamicQuery.AddWhereRightParenthesis();

            if (restrictTo != null)
            {
                // Appended last, so its parameters come after the four user numbers.
                dynamicQuery.Add(restrictTo, Connector.And);
            }

            return dynamicQuery.Compile();
        }

        /// <summary>
        /// The dashboard number is the fifth parameter. GetDashboardXAllDataProvidersForUser passes
        /// (usernum, usernum, usernum, usernum, dashboardnum) in that order.
        /// </summary>
        private static readonly IQuery _getDashboardXAllDataProvidersForUserQuery =
            _getDashboardXDataProviderForUserCompiledQueryBase(Where
                .Column(rptdashboardxprovider.Columns.DASHBOARDNUM).Equals.Value
                .End);

        /// <summary>
        /// Returns each link row joined to its provider row for one dashboard number, whether or
        /// not any user is permitted.
        /// </summary>
        private static readonly IQuery _getAllDataProvidersForItem =
            Select
                .Columns(rptdashboardxprovider.Columns.All, rptdataprovider.Columns.All)
                .From<rptdashboardxprovider>()
                .InnerJoin<rptdataprovider>().On
                    .Column(rptdashboardxprovider.Columns.RPTPROVIDERNUM).Equals.Column(rptdataprovider.Columns.RPTPROVIDERNUM)
                .Where.Column(rptdashboardxprovider.Columns.DASHBOARDNUM).Equals.Value
        .EndQuery;

        /// <summary>
        /// Takes five parameters in order: dashboard number, user number, provider number, and two
        /// LIKE patterns. A row counts if it belongs to the given provider, or if it has provider
        /// -1 and its column id matches one of the patterns. Only rows with COLUMNMODE 1 are
        /// returned, sorted by column id and then sequence number.
        /// </summary>
        private static readonly IQuery _select_default_parameters_for_user_and_item =
            Select
                .From<userdashboardxcols>()
                .Where.Column(userdashboardxcols.Columns.DASHBOARDNUM).Equals.Value
                    .And.Column(userdashboardxcols.Columns.USERNUM).Equals.Value
                    .And.BeginScope.Column(userdashboardxcols.Columns.RPTPROVIDERNUM).Equals.Value
                        .Or.BeginScope.Column(userdashboardxcols.Columns.RPTPROVIDERNUM).Equals.ConstantValue(-1L)
                            .And.BeginScope.Column(userdashboardxcols.Columns.RPTCOLUMNID).Like.Value
                                .Or.Column(userdashboardxcols.Columns.RPTCOLUMNID).Like.Value
                            .EndScope
                        .EndScope
                    .EndScope
                    .And.Column(userdashboardxcols.Columns.COLUMNMODE).Equals.ConstantValue(1L)
                    .OrderAscendingBy.Column(userdashboardxcols.Columns.RPTCOLUMNID)
                    .OrderAscendingBy.Column(userdashboardxcols.Columns.SEQNUM)
            .EndQuery;

        #endregion

        public ConfigDataAccess() { }

        /// <summary>
        /// Expects at most one settings row. It returns null when the table is empty, and
        /// SingleOrDefault throws if there are several rows.
        /// </summary>
        public rptsettings GetSettings(string dataSourceName)
        {
            IQuery query = Select.From<rptsettings>().EndQuery;

            return NewDataContext(dataSourceName).Execute(query).SingleOrDefault()?.GetDataObject<rptsettings>();
        }

        /// <summary>
        /// The where clauses are added with the dynamic query's default connector. Use the Tuple
        /// overload to choose AND or OR for each clause.
        /// </summary>
        public long GetCount<TDataObject>(string dataSourceName, IEnumerable<Where> whereList) where TDataObject : DataObject, new()
        {
            DynamicQuery.DynamicQuery dq = new DynamicQuery.DynamicQuery();
            dq.Add(Meldanix.Data.DynamicQuery.Select.From<TDataObject>().End);

            foreach (Where where in whereList)
            {
                dq.Add(where);
            }

            return NewDataContext(dataSourceName).ExecuteCount(dq.Compile());
        }

        /// <summary>
        /// Each tuple pairs a clause with the connector that joins it to what came before.
        /// </summary>
        public long GetCount<TDataObject>(string dataSourceName, IEnumerable<Tuple<Where, Connector>> whereList) where TDataObject : DataObject, new()
        {
            DynamicQuery.DynamicQuery dq = new DynamicQuery.DynamicQuery();
            dq.Add(Meldanix.Data.DynamicQuery.Select.From<TDataObject>().End);

            foreach (Tuple<Where, Connector> where in whereList)
            {
                dq.Add(where.Item1, where.Item2);
            }

            return NewDataContext(dataSourceName).ExecuteCount(dq.Compile());
        }

        public IEnumerable<dashboardactiondatamap> GetAll_dashboardactiondatamap(IEnumerable<long> dashboardactnums, string dataSourceName)
        {
            // Returns early, so no query runs and no empty value list is bound to the IN clause.
            if (!dashboardactnums.Any())
            {
                return Enumerable.Empty<dashboardactiondatamap>();
            }

            DynamicQuery.DynamicQuery dq = new DynamicQuery.DynamicQuery();
            dq.Add(Meldanix.Data.DynamicQuery.Select.From<dashboardactiondatamap>().End);

            Where inClause = Where.Column(dashboardactiondatamap.Columns.DASHBOARDACTNUM).In.Values.End;
            // The whole list is bound as a single parameter that fills the IN placeholder.
            inClause.AddParameters(new object[] { new InClauseList(dashboardactnums) });
            dq.Add(inClause);

            return NewDataContext(dataSourceName)
                .Execute(dq.Compile())
                .Select(ado => ado.GetDataObject<dashboardactiondatamap>());
        }

        /// <summary>
        /// Returns null when nothing matches, and throws when more than one row matches.
        /// </summary>
        public TDataObject Get<TDataObject>(string dataSourceName, IEnumerable<Where> whereList) where TDataObject : DataObject, new()
        {
            DynamicQuery.DynamicQuery dq = new DynamicQuery.DynamicQuery();
            dq.Add(Meldanix.Data.DynamicQuery.Select.From<TDataObject>().End);

            foreach (Where where in whereList)
            {
                dq.Add(where);
            }

            return NewDataContext(dataSourceName)
                .Execute(dq.Compile())?
                .SingleOrDefault()?
                .GetDataObject<TDataObject>();
        }


        /// <summary>
        /// The projection is lazy, so rows become data objects only as the caller enumerates them.
        /// The result is null if Execute returns null.
        /// </summary>
        public IEnumerable<TDataObject> GetAll<TDataObject>(string dataSourceName) where TDataObject : DataObject, new()
        {
            IQuery query = Select.From<TDataObject>().EndQuery;

            return
                NewDataContext(dataSourceName)
                    .Execute(query)?
                    .Select(ado => ado.GetDataObject<TDataObject>());
        }

        public IEnumerable<TDataObject> GetAll<TDataObject>(string dataSourceName, IEnumerable<Where> whereList) where TDataObject : DataObject, new()
        {
            DynamicQuery.DynamicQuery dq = new DynamicQuery.DynamicQuery();
            dq.Add(Meldanix.Data.DynamicQuery.Select.From<TDataObject>().End);

            foreach (Where where in whereList)
            {
                dq.Add(where);
            }

            return
                NewDataContext(dataSourceName)
                    .Execute(dq.Compile())?
                    .Select(ado => ado.GetDataObject<TDataObject>());

        }

        /// <summary>
        /// The order is added after all where clauses, so it applies to the whole filtered result.
        /// </summary>
        public IEnumerable<TDataObject> GetAll<TDataObject>(string dataSourceName, IEnumerable<Where> whereList, DynamicQuery.Order order) where TDataObject : DataObject, new()
        {
            DynamicQuery.DynamicQuery dq = new DynamicQuery.DynamicQuery();
            dq.Add(Meldanix.Data.DynamicQuery.Select.From<TDataObject>().End);

            foreach (Where where in whereList)
            {
                dq.Add(where);
            }

            dq.Add(order);

            return
                NewDataContext(dataSourceName)
                    .Execute(dq.Compile())?
                    .Select(ado => ado.GetDataObject<TDataObject>());
        }

        /// <summary>
        /// Unlike the user-scoped query, this one applies no permission filter.
        /// </summary>
        public IEnumerable<rptdataprovider> GetAllDataProvidersForItem(string dataSourceName, long itemnum)
        {
            return UtilityMethods.GetMultipleResults<rptdataprovider>(
                NewDataContext(dataSourceName).Execute(_getAllDataProvidersForItem, itemnum));
        }

        /// <summary>
        /// The item is viewable only if every provider link it has is also one the user may use.
        /// For example, with 3 links and 2 permitted, 3 != 2 gives false. An item with no links
        /// gives 0 == 0, so it returns true.
        /// </summary>
        public bool CanUserViewItemData(string dataSourceName, long itemnum, long usernum)
        {
            // The item number is embedded as a constant, so this query is built fresh on each call
            // instead of being precompiled.
            IQuery countActualItemDataProvidersQuery = Meldanix.Data.StaticQuery.Select
                .From<rptdashboardxprovider>()
                .Where.Column(rptdashboardxprovider.Columns.DASHBOARDNUM).Equals.ConstantValue(itemnum)
            .EndQuery;

            long actualDataProvidersUsedByItem = NewDataContext(dataSourceName)
                .ExecuteCount(countActualItemDataProvidersQuery);

            long providersUsedAllowedToBeUsedByUserInItem =
                GetDashboardXAllDataProvidersForUser(dataSourceName, itemnum, usernum).Count();

            return actualDataProvidersUsedByItem == providersUsedAllowedToBeUsedByUserInItem;
        }

        /// <summary>
        /// Parameter order must match the placeholder order set up in
        /// _getDashboardXDataProviderForUserCompiledQueryBase. Null results are dropped before the
        /// caller sees them.
        /// </summary>
        public IEnumerable<rptdashboardxprovider> GetDashboardXAllDataProvidersForUser(string dataSourceName, long dashboardnum, long usernum) =>
            UtilityMethods.GetMultipleResults<rptdashboardxprovider>(
                NewDataContext(dataSourceName).Execute(_getDashboardXAllDataProvidersForUserQuery, usernum, usernum, usernum, usernum, dashboardnum))
                .Where(dxp => dxp != null);

        /// <summary>
        /// Both patterns wrap the provider number in the "_:_" marker. For dpID 7 they are
        /// "*_:_7_:_*" and "*_:_7". The first needs a marker after the number, and the second has
        /// the number at the end of the column id.
        /// </summary>
        public IEnumerable<userdashboardxcols> GetDefaultParametersForUser(string dataSourceName, long dpID, long itemID, long userID) =>
            UtilityMethods.GetMultipleResults<userdashboardxcols>(
                NewDataContext(dataSourceName).Execute(_select_default_parameters_for_user_and_item, itemID, userID,
                    dpID, string.Format("*{0}{1}{2}*", "_:_", dpID, "_:_"),
                    string.Format("*{0}{1}", "_:_", dpID)));

        /// <summary>
        /// Creating the wrapper registers it on this instance. Until it is disposed, every call
        /// through NewDataContext uses its context and transaction.
        /// </summary>
        public IDisposable BeginTransaction(string dataSourceName) => new DisposableDatabaseContext(new DatabaseContext(dataSourceName), this);

        /// <summary>
        /// Falls back to a new, separate context per call when no transaction wrapper is
        /// registered.
        /// </summary>
        private DatabaseContext NewDataContext(string dataSourceName) => DisposableDbContext?.DatabaseContext ?? new DatabaseContext(dataSourceName);

        /// <summary>
        /// Set by the DisposableDatabaseContext constructor and cleared by its Dispose.
        /// </summary>
        internal DisposableDatabaseContext DisposableDbContext { set; get; }
    }

    /// <summary>
    /// Ties one database context and its transaction to a ConfigDataAccess for the lifetime of a
    /// using block.
    /// </summary>
    public class DisposableDatabaseContext : IDisposable
    {
        private DatabaseTransaction _transaction;
        private ConfigDataAccess _configDataAccess;

        public DatabaseContext DatabaseContext { get; }

        public bool CommitOnDispose { set; get; }

        internal DisposableDatabaseContext(DatabaseContext dbContext, ConfigDataAccess configDataAccess)
        {
            DatabaseContext = dbContext;

            // Commits by default. A caller sets this to false to discard the work when the block
            // ends.
            CommitOnDispose = true;

            // The transaction is begun before this wrapper is registered, so the context is
            // already in a transaction when other calls pick it up.
            _transaction = DatabaseContext.BeginTransaction();

            _configDataAccess = configDataAccess;
            _configDataAccess.DisposableDbContext = this;
        }

        /// <summary>
        /// The null-conditional makes this a no-op if no transaction object was returned.
        /// </summary>
        public void Commit() => _transaction?.Commit();

        /// <summary>
        /// Commits first when asked, then releases the transaction. Finally it unregisters, so
        /// later reads go back to separate contexts.
        /// </summary>
        public void Dispose()
        {
            if (CommitOnDispose)
            {
                Commit();
            }

            _transaction?.Dispose();

            // After this, NewDataContext creates a fresh context on each call again.
            _configDataAccess.DisposableDbContext = null;
        }
    }
}
