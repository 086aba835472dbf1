/*
 * Reads and writes dashboard data-provider records and their related column, property,
 * user-assignment and dashboard-link rows. Each call opens a fresh DatabaseContext for the named
 * data source. Most queries are built once as static fields with positional value placeholders, so
 * callers pass arguments in the order the placeholders appear. The session-aware reads apply
 * access rules: users with the page-access privilege see every provider, and so do service
 * accounts for the single lookup. Other users are limited to providers they own or are assigned
 * to, directly or through a user group. Static fields initialize in declaration order, so the
 * group-assignment subquery must stay above the queries built from it.
 */
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.ReportingDashboards.Data;
using FenteLor;

using System;
using System.Collections.Generic;
using System.Linq;

using DynamicQuery = Meldanix.Data.DynamicQuery;
using Guard = Meldanix.Common.Guard;
using DashboardUserTypes = Meldanix.Core.ReportServices.Module.DashboardUserType;

namespace Meldanix.ReportingDashboards.Core.Data
{
	/// <summary>
	/// This is meant to contain all knowledge of the structure of the underlying
	/// rptdataprovider table
	/// </summary>
	public class DataProviderDataAccess : IDataProviderDataAccess
	{
		public DataProviderDataAccess() { }

		/// <inheritdoc />
		public bool ExistsInsecure(string dataSourceName, long id)
			=> NewDataContext(dataSourceName).Execute(_getDataProviderByID, id)?.Any() == true;

		///<inheritdoc />
		public rptdataprovider GetDataProviderByID(string dataSourceName, long id)
		{
			// The id must be greater than zero, and the guard checks it before any database work;
			// SingleOrDefault throws if more than one row matches, and the null-conditionals turn
			// an empty result into null.
			Guard.VerifyArgumentGreaterThanZero(id, nameof(id));
			return NewDataContext(dataSourceName).Execute(_getDataProviderByID, id)?.SingleOrDefault()?.GetDataObject<rptdataprovider>();
		}

		/// <summary>
		/// Access-checked lookup: the same provider row as the data-source overload, but filtered
		/// by the caller's ownership and assignments unless they are privileged.
		/// </summary>
		public rptdataprovider GetDataProviderByID(ISession session, ReportingDashboards.Services.IProductAccessService productAccessService, long id)
		{
			Guard.VerifyArgumentGreaterThanZero(id, nameof(id));

			// The user filter is used only when the user is neither a service account nor holds
			// the CanAccessPage flag; both of those cases fall through to the unfiltered lookup.
			if (!session.User.IsServiceAccount && !Common.FlagUtility.IsFlagSet(productAccessService.GetProductPrivilege(session), Shared.Enumerations.ProductPrivilegeFlags.CanAccessPage))
			{
				long currentUserID = session.UserID;
				// Four values fill the placeholders in order: the user ID goes to the owner check
				// and to the two user-number slots of the assignment subquery, then id goes to the
				// trailing provider-number restriction.
				return NewDataContext(session.DataSourceName).Execute(_getDataProviderForUserQuery, currentUserID, currentUserID, currentUserID, id)?.SingleOrDefault()?.GetDataObject<rptdataprovider>();
			}
			else
			{
				// Privileged callers get the plain lookup, which also re-checks the id.
				return GetDataProviderByID(session.DataSourceName, id);
			}
		}

		#region Get

		/// <summary>
		/// One placeholder, the provider number; this is shared by ExistsInsecure and the
		/// unfiltered GetDataProviderByID.
		/// </summary>
		private static readonly IQuery _getDataProviderByID = Select.From<rptdataprovider>().Where.Column(rptdataprovider.Columns.RPTPROVIDERNUM).Equals.Value.EndQuery;

		/// <summary>
		/// Yields provider numbers assigned to a user in one of two ways. The first is a
		/// Group-typed row whose group the user belongs to, matched through the left join on the
		/// group number. The second is a User-typed row naming the user directly. User-typed rows
		/// get null group columns from the join, so only the second branch can match them. Both
		/// placeholders take the user number.
		/// </summary>
		private static readonly IQuery select_dataprovidernum_from_dataproviderxuser_left_outer_join_userxusergroup = Select
			.Columns(rptdataproviderxuser.Columns.RPTPROVIDERNUM)
			.From<rptdataproviderxuser>()
			.LeftOuterJoin<userxusergroup>()
			.On
			.Column(userxusergroup.Columns.USERGROUPNUM)
			.Equals
			.Column(rptdataproviderxuser.Columns.USERNUM)
			.And
			.Column(rptdataproviderxuser.Columns.USERTYPE)
			.Equals
			.ConstantValue((int) DashboardUserTypes.Group)
			.Where
			.BeginScope
			.Column(userxusergroup.Columns.USERNUM)
			.Equals
			.Value
			.Or
			.BeginScope
			.Column(rptdataproviderxuser.Columns.USERNUM)
			.Equals
			.Value
			.And
			.Column(rptdataproviderxuser.Columns.USERTYPE)
			.Equals
			.ConstantValue((int) DashboardUserTypes.User)
			.EndScope
			.EndScope
			.EndQuery;

		/// <summary>
		/// Adds a provider-number restriction to the user filter; this is used by the
		/// access-checked single lookup with four values.
		/// </summary>
		private static readonly IQuery _getDataProviderForUserQuery = _getDataProviderForUserCompiledQuery(
				DynamicQuery.Where.Column(rptdataprovider.Columns.RPTPROVIDERNUM).Equals.Value.End
			);

		/// <summary>
		/// Builds a query of the form SELECT from rptdataprovider WHERE (USERNUM = ? OR
		/// RPTPROVIDERNUM IN subquery), optionally followed by AND restrictTo.
		/// </summary>
		private static IQuery _getDataProviderForUserCompiledQuery(DynamicQuery.Where restrictTo = null)
		{
			var select = DynamicQuery.Select.From<rptdataprovider>().End;
			var rhsUserID = DynamicQuery.Where.Column(rptdataprovider.Columns.USERNUM).Equals.Value.End;
			var rhsUserInUserGroup = DynamicQuery.Where.Column(rptdataprovider.Columns.RPTPROVIDERNUM).InQuery(select_dataprovidernum_from_dataproviderxuser_left_outer_join_userxusergroup).End;

			var result = new DynamicQuery.DynamicQuery();
			result.Add(select);
			// The parentheses keep the optional AND restriction applied to both branches; without
			// them, AND would bind tighter and providers the user owns would be returned
			// regardless of the restriction.
			result.AddWhereLeftParenthesis();
			result.Add(rhsUserID);
			result.Add(rhsUserInUserGroup, Connector.Or);
			result.AddWhereRightParenthesis();
			if (restrictTo != null)
				result.Add(restrictTo, Connector.And);

			return result.Compile();
		}

		/// <summary>
		/// The unrestricted form of the user filter takes three values, all the user number;
		/// GetAllDataProvidersForUser uses it.
		/// </summary>
		private static readonly IQuery _getAllDataProvidersForUserQuery = _getDataProviderForUserCompiledQuery(null);

		/// <summary>
		/// The query is built on each call and has no placeholders; each row is wrapped in a
		/// DataProvider tagged with the data source name.
		/// </summary>
		public IEnumerable<IDataProvider> GetAllDataProviders(string dataSourceName) => NewDataContext(dataSourceName)
				.Execute(Select.From<rptdataprovider>().EndQuery)
				.Select(ado => new DataProvider(dataSourceName, ado.GetDataObject<rptdataprovider>()));

		public IEnumerable<IDataProvider> GetAllDataProvidersWithDefaultPermission(ISession session, ReportingDashboards.Services.IProductAccessService productAccessService)
		{
			// There are three cases. CanAccessPage returns every provider. A privilege of exactly
			// None returns an empty sequence without touching the database. Any other flag
			// combination returns only providers the user owns or is assigned to.
			var perms = productAccessService.GetProductPrivilege(session);
			if (Common.FlagUtility.IsFlagSet(perms, Shared.Enumerations.ProductPrivilegeFlags.CanAccessPage))
				return GetAllDataProviders(session.DataSourceName);
			else if (perms == Shared.Enumerations.ProductPrivilegeFlags.None)
				return Enumerable.Empty<DataProvider>();
			else
				return GetAllDataProvidersForUser(session.DataSourceName, session.User.ID).Select(dp => new DataProvider(session.DataSourceName, dp));
		}

		/// <summary>
		/// The three usernum values match the owner check and the two subquery placeholders.
		/// </summary>
		internal IEnumerable<rptdataprovider> GetAllDataProvidersForUser(string dataSourceName, long usernum)
			=> NewDataContext(dataSourceName).Execute(_getAllDataProvidersForUserQuery, usernum, usernum, usernum).Select(ado => ado.GetDataObject<rptdataprovider>());

		/// <inheritdoc />
		public IEnumerable<rptdataproviderxuser> GetDataProviderXUserForUser(string dataSourceName, long dataprovidernum, long usernum)
			=> NewDataContext(dataSourceName).Execute(_getDataProviderXUserQuery, usernum, usernum, dataprovidernum).Select(ado => ado.GetDataObject<rptdataproviderxuser>());

		/// <summary>
		/// Base query used to get a dataproviderxuser that allows for executing with restrictions
		/// </summary>
		/// <param name="restrictTo">Where clause to restrict the results of the results. This should only restrict on rptdataproviderxuser table as the join will mask any other columns.</param>
		/// <returns></returns>
		private static IQuery _getDataProviderXUserCompiledQueryBase(DynamicQuery.Where restrictTo = null)
		{
			// Same join and user conditions as the provider subquery, but returning whole
			// assignment rows; Distinct keeps each matching row once.
			var select = DynamicQuery.Select.Distinct.From<rptdataproviderxuser>().End;
			var join = DynamicQuery.LeftOuterJoin.With<userxusergroup>().On.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(rptdataproviderxuser.Columns.USERNUM).And.Column(rptdataproviderxuser.Columns.USERTYPE).Equals.ConstantValue((int)DashboardUserTypes.Group).End;
			var where1 = DynamicQuery.Where.Column(userxusergroup.Columns.USERNUM).Equals.Value.End;
			var where2 = DynamicQuery.Where.Column(rptdataproviderxuser.Columns.USERNUM).Equals.Value.End;
			var where3 = DynamicQuery.Where.Column(rptdataproviderxuser.Columns.USERTYPE).Equals.ConstantValue((int)DashboardUserTypes.User).End;

			var result = new DynamicQuery.DynamicQuery();
			result.Add(select);
			result.Add(join);
			// The nesting yields (group member = ? OR (direct user = ? AND type = User)), so the
			// optional restriction that follows applies to the whole user match.
			result.AddWhereLeftParenthesis();
			result.Add(where1);
			result.AddWhereLeftParenthesis();
			result.Add(where2, Connector.Or);
			result.Add(where3, Connector.And);
			result.AddWhereRightParenthesis();
			result.AddWhereRightParenthesis();
			if (restrictTo != null)
				result.Add(restrictTo);

			return result.Compile();
		}

		/// <summary>
		/// Values run usernum, usernum, then the provider number for this restriction, matching the
		/// order GetDataProviderXUserForUser passes them.
		/// </summary>
		private static readonly IQuery _getDataProviderXUserQuery = _getDataProviderXUserCompiledQueryBase(
				DynamicQuery.Where.Column(rptdataproviderxuser.Columns.RPTPROVIDERNUM).Equals.Value.End
			);

		/// <inheritdoc />
		public IEnumerable<rptdataproviderxcols> GetAllDataProviderColumns(string dataSourceName, long dataprovidernum, DynamicQuery.Where restrictTo = null)
		{
			// This query is compiled per call because restrictTo varies, and the only value passed
			// is dataprovidernum. Columns come back ordered by COLUMNMODE, then SEQUENCE.
			var query = new DynamicQuery.DynamicQuery();
			query.Add(DynamicQuery.Select.From<rptdataproviderxcols>().End);
			query.Add(DynamicQuery.Where.Column(rptdataproviderxcols.Columns.RPTPROVIDERNUM).Equals.Value.End);
			if (restrictTo != null)
				query.Add(restrictTo, Connector.And);
			query.Add(DynamicQuery.Order.AscendingBy.Column(rptdataproviderxcols.Columns.COLUMNMODE).End);
			query.Add(DynamicQuery.Order.AscendingBy.Column(rptdataproviderxcols.Columns.SEQUENCE).End);
			return NewDataContext(dataSourceName).Execute(query.Compile(), dataprovidernum).Select(ado => ado.GetDataObject<rptdataproviderxcols>());
		}

		/// <summary>
		/// Properties are sorted by type, then name, then sequence, so repeated entries under one
		/// name come back in sequence order.
		/// </summary>
		private static readonly IQuery _getDataProviderConfiguration = Select
			.From<rptdataproviderprops>()
			.Where
			.Column(rptdataproviderprops.Columns.RPTPROVIDERNUM)
			.Equals
			.Value
			.OrderAscendingBy
			.Column(rptdataproviderprops.Columns.PROPERTYTYPE)
			.OrderAscendingBy
			.Column(rptdataproviderprops.Columns.PROPERTYNAME)
			.OrderAscendingBy
			.Column(rptdataproviderprops.Columns.PROPERTYSEQ)
			.EndQuery;

		/// <inheritdoc />
		public IEnumerable<rptdataproviderprops> GetDataProviderConfigurationProperties(string dataSourceName, long dataprovidernum)
			=> NewDataContext(dataSourceName).Execute(_getDataProviderConfiguration, dataprovidernum).GetMultipleResults<rptdataproviderprops>();

		/// <summary>
		/// The inner join drops link rows whose provider no longer exists; the single placeholder
		/// is the dashboard number, filled by itemnum, and each row yields both the provider and
		/// its link object.
		/// </summary>
		private static readonly IQuery _getAllDataProvidersForItem = Select
			.Columns(rptdashboardxprovider.Columns.All, rptdataprovider.Columns.All)
			.From<rptdashboardxprovider>()
			.InnerJoin<rptdataprovider>()
			.On
			.Column(rptdashboardxprovider.Columns.RPTPROVIDERNUM)
			.Equals
			.Column(rptdataprovider.Columns.RPTPROVIDERNUM)
			.Where
			.Column(rptdashboardxprovider.Columns.DASHBOARDNUM)
			.Equals
			.Value
			.EndQuery;

		/// <inheritdoc />
		public IEnumerable<Tuple<rptdataprovider, rptdashboardxprovider>> GetAllDataProvidersForItem(string dataSourceName, long itemnum)
			=> NewDataContext(dataSourceName).Execute(_getAllDataProvidersForItem, itemnum)
				.Select(ado => Tuple.Create(ado.GetDataObject<rptdataprovider>(), ado.GetDataObject<rptdashboardxprovider>()));

		#endregion

		#region Create,Update

		//Create,Update

		public void Insert(string dataSourceName, Meldanix.ReportingDashboards.Shared.Interfaces.IDataProviderDisplayColumn col)
			=> NewDataContext(dataSourceName).Insert(col.GetDataBaseObject());

		/// <summary>
		/// Each insert opens its own context, and nothing is shared between inserts.
		/// </summary>
		public void Insert(string dataSourceName, Meldanix.ReportingDashboards.Shared.Interfaces.IDataProviderInputColumn col)
			=> NewDataContext(dataSourceName).Insert(col.GetDataBaseObject());

		public void Insert(string dataSourceName, rptdataproviderprops dbObject)
			=> NewDataContext(dataSourceName).Insert(dbObject);

		/// <inheritdoc />
		public void DeleteColumnsByDataProviderID(string dataSourceName, long id)
			=> NewDataContext(dataSourceName).Execute(_deleteColumnsByProviderId, id);

		/// <inheritdoc />
		public void DeletePropertiesByDataProviderID(string dataSourceName, long id)
			=> NewDataContext(dataSourceName).Execute(_deletePropertiesByProviderId, id);
		#endregion

		#region Private

		/// <summary>
		/// No context is kept on the instance, so the class holds no state between calls.
		/// </summary>
		private DatabaseContext NewDataContext(string dataSourceName) => new DatabaseContext(dataSourceName);

		/// <summary>
		/// Each delete takes one value, the provider number, and removes all of that provider's
		/// column or property rows.
		/// </summary>
		private static IModifierQuery _deleteColumnsByProviderId = Delete<rptdataproviderxcols>.Where.Column(rptdataproviderxcols.Columns.RPTPROVIDERNUM).Equals.Value.EndQuery;
		private static IModifierQuery _deletePropertiesByProviderId = Delete<rptdataproviderprops>.Where.Column(rptdataproviderprops.Columns.RPTPROVIDERNUM).Equals.Value.EndQuery;

		#endregion
	}
}
