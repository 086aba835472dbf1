/*
 * Reads and writes the reporting configuration tables: dashboards and reports in dashboardinfo,
 * categories, data providers, their per-user and per-group access rows, user layouts and audit
 * logs. It works in two styles side by side: WhereClause/DataOperation calls, and prebuilt
 * IQuery/IModifierQuery objects run on a DatabaseContext with positional parameters. Most queries
 * are built once into static fields, several from shared builder methods that append an optional
 * restriction, and callers pass parameters in the order the Value placeholders appear. Each call
 * gets its context from NewDataContext, which reuses DisposableDbContext when one is set.
 * ExecuteCommands takes scope locks under a configuration-wide mutex, then pre-executes and
 * executes a command package in one transaction.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Meldanix;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Exceptions;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Database;
using FenteLor;
using Meldanix.Logging;
using Meldanix.ReportingDashboards;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;
using Meldanix.ReportingDashboards.Providers;
using Meldanix.ReportingDashboards.Services;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.Types;
using Meldanix.Core.ReportServices.Configuration;
using Meldanix.Common.Core.ReportServices.Enumerations;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;
using Select = Meldanix.Data.StaticQuery.Select;
using DynamicSelect = Meldanix.Data.DynamicQuery.Select;
using OrderType = Meldanix.Data.Legacy.OrderType;

#pragma warning disable CS0612 // Type or member is obsolete
#pragma warning disable MSDEV29040 // Obsolete ENUM reference
namespace Meldanix.Core.ReportServices.Data
{
	/// <summary>
	/// Provides access to configuration information.
	/// </summary>
	/// <remarks>
	/// This class does not enlist in Transactions, use <see cref="T:Meldanix.Data.TransactionScope" /> for that.
	/// </remarks>
	public class ConfigDataAccess : DataAccessBase, IConfigDataAccessLegacy
	{
		/// <summary>
		/// Deletes one layout row. The two Value placeholders are bound in order as dashboard
		/// number, then user number, which is the order DeleteUserDashboardLayout passes them.
		/// </summary>
		private static IModifierQuery _deleteUserDashboardLayout = Meldanix.Data.Delete<userdashboardlayout>.Where.Column(userdashboardlayout.Columns.DASHBOARDNUM).Equals.Value.And.Column(userdashboardlayout.Columns.USERNUM).Equals.Value.EndQuery;

		/// <summary>
		/// Deletes layout blob rows whose OBBLOBNUM is in a list. The single placeholder takes an
		/// InClauseList, and DeleteUserDashboardLayoutBlobs skips the call when it has collected no
		/// numbers.
		/// </summary>
		private static IModifierQuery<userdashboardlayoutblob> _deleteUserLayoutBlob = Meldanix.Data.Delete<userdashboardlayoutblob>.Where.Column(userdashboardlayoutblob.Columns.OBBLOBNUM).In.Values.EndQuery;

        #region Queries

        /// <summary>
        /// Subquery of dashboard numbers shared with a user, either through a group row whose group
        /// contains the user (first placeholder) or through a direct user-type row for that user
        /// (second placeholder). The left outer join matches only group-type rows, so direct rows
        /// reach the WHERE with null join columns and pass through the scoped OR branch. Every
        /// query that embeds this through InQuery needs two extra user-number parameters at that
        /// position.
        /// </summary>
        private static readonly IQuery select_dashboardnum_from_dashboardxuser_left_outer_join_userxusergroup_query =
           Select
               .Columns(dashboardxuser.Columns.DASHBOARDNUM)
                   .From<dashboardxuser>()
                   .LeftOuterJoin<userxusergroup>()
                       .On
                       .Column(userxusergroup.Columns.USERGROUPNUM)
                       .Equals
                       .Column(dashboardxuser.Columns.USERNUM)
                       .And
                       .Column(dashboardxuser.Columns.USERTYPE)
                       .Equals
                       .ConstantValue((int)ReportDashboards.DashboardUserType.Group)
                       .Where
                       .Column(userxusergroup.Columns.USERNUM)
                       .Equals
                       .Value
                   .Or
                       .BeginScope
                       .Column(dashboardxuser.Columns.USERNUM)
                       .Equals
                       .Value
                       .And
                       .Column(dashboardxuser.Columns.USERTYPE)
                       .Equals
                       .ConstantValue((int)ReportDashboards.DashboardUserType.User)
                   .EndScope
               .EndQuery;

        #region DashboardItem

        /// <summary>
        /// Base item-visibility query with no extra restriction. It takes three user numbers: one
        /// for the owner test and two for the shared-dashboard subquery.
        /// </summary>
        private static readonly IQuery _getAllItemsForUserQuery = _getAllItemsForUserCompiledQueryBase(null);
				/// <summary>
				/// Appends AND (OBJECTTYPE = 0 OR OBJECTTYPE IS NULL) after the visibility filter.
				/// The first Add opens the scope and the second closes it, so the pair must stay in
				/// this order. Parameters: three user numbers.
				/// </summary>
				private static readonly IQuery _getAllDashboardsForUserAndObjectTypeQuery = _getAllItemsForUserCompiledQueryBase(qry =>
				   {
						qry.Add(
							Where
								.BeginScope
								.Column(dashboardinfo.Columns.OBJECTTYPE).Equals.ConstantValue(0L)
							.End,
							Connector.And);
						qry.Add(
							Where
								.Column(dashboardinfo.Columns.OBJECTTYPE).Is.Null
							.EndScope
							.End,
							Connector.Or);
				   });
				/// <summary>
				/// Restricts the visibility filter to one exact object type. Parameters are three
				/// user numbers followed by the object type.
				/// </summary>
				private static readonly IQuery _getAllItemsForUserAndObjectTypeQuery = _getAllItemsForUserCompiledQueryBase(qry =>
				   {
						qry.Add(
							Where.Column(dashboardinfo.Columns.OBJECTTYPE).Equals.Value.End,
							Connector.And);
				   });
				/// <summary>
				/// The first Add opens two scopes and the second closes one, and the third Add
				/// closes the outer scope. The result is AND ((OBJECTTYPE = 0 OR OBJECTTYPE IS
				/// NULL) AND DASHBOARDNUM = ?). Parameters are three user numbers, then the item
				/// number, matching GetItemForUser.
				/// </summary>
				private static readonly IQuery _getDashboardForUserQuery = _getAllItemsForUserCompiledQueryBase(qry =>
				   {
						qry.Add(
							Where
								.BeginScope
								.BeginScope
								.Column(dashboardinfo.Columns.OBJECTTYPE).Equals.ConstantValue(0L)
							.End,
							Connector.And);
						qry.Add(
							Where
								.Column(dashboardinfo.Columns.OBJECTTYPE).Is.Null
							.EndScope
							.End,
							Connector.Or
							);
						qry.Add(
							Where.Column(dashboardinfo.Columns.DASHBOARDNUM).Equals.Value
							.EndScope.End,
							Connector.And);
				   });
				/// <summary>
				/// Adds an exact object type and an item number on top of the visibility filter.
				/// Parameters are three user numbers, then the object type, then the item number.
				/// </summary>
				private static readonly IQuery _getItemForUserQuery = _getAllItemsForUserCompiledQueryBase(qry =>
				   {
						qry.Add(
							Where.Column(dashboardinfo.Columns.OBJECTTYPE).Equals.Value.End,
							Connector.And);
						qry.Add(
							Where.Column(dashboardinfo.Columns.DASHBOARDNUM).Equals.Value.End,
							Connector.And);
					});
				/// <summary>
				/// Looks up a dashboard by number whose object type is 0 or unset, so rows stored
				/// without an object type still match. It takes one parameter.
				/// </summary>
				private static readonly IQuery _getDashboardForObjectTypeAndIdQuery =
				   //select * from dashboardinfo where dashboardnum = @param1 and (objecttype = 0 or objecttype is null)
				   Select
						.From<dashboardinfo>()
					.Where
						.Column(dashboardinfo.Columns.DASHBOARDNUM).Equals.Value
					.And.BeginScope
						.Column(dashboardinfo.Columns.OBJECTTYPE).Equals.ConstantValue(0L)
					.Or.
						Column(dashboardinfo.Columns.OBJECTTYPE).Is.Null
					.EndScope.EndQuery;
				/// <summary>
				/// Looks up an item by number and exact object type. Parameters are the item
				/// number, then the object type.
				/// </summary>
				private static readonly IQuery _getItemForObjectTypeAndIdQuery =
				   //select * from dashboardinfo where dashboardnum = @param1 and (objecttype = @param2)
				   Select
						.From<dashboardinfo>()
					.Where
						.Column(dashboardinfo.Columns.DASHBOARDNUM).Equals.Value
					.And.
						Column(dashboardinfo.Columns.OBJECTTYPE).Equals.Value.EndQuery;

				#endregion

        #region DashboardXActionDataMap

        /// <summary>
        /// Fetches action data map rows for a set of action numbers. The placeholder expects an
        /// InClauseList.
        /// </summary>
        private static readonly IQuery _getAllDashboardActionDataMap =
           Select
				.From<dashboardactiondatamap>()
					.Where
							.Column(
								dashboardactiondatamap.Columns
									.DASHBOARDACTNUM)
							.In
							.Values
				.EndQuery;

				#endregion

				#region Administration Dashboards

				/// <summary>
				/// Joins to rptadmindashboard to find the dashboard for an administration type and
				/// version, excluding rows whose OBBLOBNUM is 0. Parameters are the type, then the
				/// version, both as long.
				/// </summary>
				private static IQuery _getAdministrationDashboard =
				   Select
						.From<dashboardinfo>()
						.InnerJoin<rptadmindashboard>()
						.On.Column(
							dashboardinfo.Columns
								.DASHBOARDNUM)
						.Equals.Column(rptadmindashboard.Columns.DASHBOARDNUM)
						.Where
						.Column(rptadmindashboard.Columns.DASHBOARDTYPE).Equals.Value
						.And
						.Column(rptadmindashboard.Columns.OBVERSION).Equals.Value
						.And.
						Column(
							dashboardinfo.Columns.OBBLOBNUM)
						.NotEquals.ConstantValue(0L).EndQuery;

				/// <summary>
				/// Same join and blob filter without the version test. Rows are ordered by
				/// OBVERSION descending, so the highest stored version comes first.
				/// </summary>
				private static IQuery _getAdministrationDashboardWithoutVersion =
				   Select
						.From<dashboardinfo>()
						.InnerJoin<rptadmindashboard>()
						.On.Column(
							dashboardinfo.Columns
								.DASHBOARDNUM)
						.Equals.Column(rptadmindashboard.Columns.DASHBOARDNUM)
						.Where
						.Column(rptadmindashboard.Columns.DASHBOARDTYPE).Equals.Value
						.And
						.Column(
							dashboardinfo.Columns.OBBLOBNUM)
						.NotEquals.ConstantValue(0L)
						.OrderDescendingBy
							.Column(rptadmindashboard.Columns.OBVERSION)
					.EndQuery;

				/// <summary>
				/// Returns all dashboards whose mode is ItemMode.Public or 0 and whose object type
				/// is 0 or null. It takes no parameters.
				/// </summary>
				private static IQuery _getAllDashboards =
				   Select
						.From<dashboardinfo>()
						.Where
										.BeginScope
										.Column(dashboardinfo.Columns.DASHBOARDMODE)
											.Equals.ConstantValue(
												(long) ItemMode.Public)
											.Or.Column(
												dashboardinfo.Columns
													.DASHBOARDMODE)
											.Equals.ConstantValue(0L)
								.EndScope
								.And.BeginScope
								.Column(dashboardinfo.Columns.OBJECTTYPE)
									.Equals.ConstantValue(0L)
									.Or.Column(
										dashboardinfo.Columns.OBJECTTYPE)
									.Is.Null
							.EndScope.EndQuery;
			#endregion

			#region Update Modifications
			/// <summary>
			/// Same mode filter as _getAllDashboards, with an exact object-type match supplied as
			/// the only parameter.
			/// </summary>
			private static IQuery _getAllItemsByObjectType =
				   Select
						.From<dashboardinfo>()
						.Where
										.BeginScope
										.Column(dashboardinfo.Columns.DASHBOARDMODE)
											.Equals.ConstantValue(
												(long) ItemMode.Public)
											.Or.Column(
												dashboardinfo.Columns.DASHBOARDMODE)
											.Equals.ConstantValue(0L)
								.EndScope
								.And.Column(dashboardinfo.Columns.OBJECTTYPE).Equals.Value.EndQuery;

				/// <summary>
				/// Sets LASTMODIFIED on a dashboard row whose object type is 0 or null. Parameters
				/// are the timestamp, then the dashboard number, because the Set placeholder comes
				/// before the Where placeholder.
				/// </summary>
				private static IModifierQuery _setDashboardLastModified =
				   Meldanix.Data.Update<dashboardinfo>
						.Set.Column(dashboardinfo.Columns.LASTMODIFIED).Equals.Value
						.Where.BeginScope
						.Column(dashboardinfo.Columns.OBJECTTYPE).Equals.ConstantValue(0L)
						.Or.Column(
							dashboardinfo.Columns.OBJECTTYPE).Is.Null.EndScope.And.Column(
							dashboardinfo.Columns
								.DASHBOARDNUM)
						.Equals.Value.EndQuery;
				/// <summary>
				/// Same update for rows with object type 1. A number whose row has any other object
				/// type updates nothing.
				/// </summary>
				private static IModifierQuery _setReportLastModified =
				   Meldanix.Data.Update<dashboardinfo>
						.Set.Column(dashboardinfo.Columns.LASTMODIFIED).Equals.Value
						.Where.Column(dashboardinfo.Columns.OBJECTTYPE).Equals.ConstantValue(1L).And.Column(
							dashboardinfo.Columns
								.DASHBOARDNUM)
						.Equals.Value.EndQuery;
				/// <summary>
				/// Sets LASTMODIFIED on one data provider. Parameters are the timestamp, then the
				/// provider number.
				/// </summary>
				private static IModifierQuery _setDataProviderLastModified =
						   Meldanix.Data.Update<rptdataprovider>
								.Set.Column(rptdataprovider.Columns.LASTMODIFIED).Equals.Value
								.Where.Column(rptdataprovider.Columns.RPTPROVIDERNUM).Equals.Value.EndQuery;
				#endregion

				#region Private Documents

				/// <summary>
				/// Returns privilege rows for every group the user belongs to, found by joining on
				/// USERGROUPNUM. The single parameter is the user number.
				/// </summary>
				private static readonly IQuery _productPrivilege =
				   Select
					.From<dashboardprivs>()
					.InnerJoin<userxusergroup>()
					.On.Column(
						dashboardprivs.Columns.USERGROUPNUM)
					.Equals.Column(
						userxusergroup.Columns
							.USERGROUPNUM)
					.Where.Column(
						userxusergroup.Columns.USERNUM)
					.Equals.Value
					.EndQuery;


				/// <summary>
				/// Returns doctypekeyset rows whose ISKEYTYPEGROUP is 1 or 2. It takes no
				/// parameters.
				/// </summary>
				private static IQuery _getDocumentKeyRecord =
				   Select
						.From<doctypekeyset>()
						.Where
						.Column(doctypekeyset.Columns.ISKEYTYPEGROUP).Equals.ConstantValue(1)
						.Or.
						Column(doctypekeyset.Columns.ISKEYTYPEGROUP).Equals.ConstantValue(2)
						.EndQuery;
				#endregion

				#region DashboardXUser

				/// <summary>
				/// Access rows across all dashboards for a user. It takes two user-number
				/// parameters.
				/// </summary>
				private static readonly IQuery _getAllDashboardXUserQuery = _getDashboardXUserQueryCompiledQueryBase();
        /// <summary>
        /// Adds a dashboard-number restriction, so the parameters become user number, user number,
        /// dashboard number.
        /// </summary>
        private static readonly IQuery _getDashboardXUserForUserQuery = _getDashboardXUserQueryCompiledQueryBase(
            restrictTo: Where.Column(dashboardxuser.Columns.DASHBOARDNUM).Equals.Value.End);


        #endregion
        #region DashboardXCategory

        /// <summary>
        /// Subquery of category numbers reachable by a user. It matches a group row whose group
        /// contains the user (first placeholder) or contains SystemCategoryUserID, or a direct
        /// user-type row for the user (second placeholder). The whole WHERE sits inside one outer
        /// scope, so it stays a single unit when embedded with InQuery.
        /// </summary>
        private static readonly IQuery select_categorynum_from_dashboardcategory_left_outer_join_userxusergroup =
           Select
					.Columns(dashboardcategoryxuser.Columns.CATEGORYNUM)
						.From<dashboardcategoryxuser>()
						.LeftOuterJoin<userxusergroup>()
							.On
							.Column(
								userxusergroup.Columns
									.USERGROUPNUM)
							.Equals
							.Column(
								dashboardcategoryxuser.Columns
									.USERNUM)
							.And
							.Column(
								dashboardcategoryxuser.Columns
									.USERTYPE)
							.Equals.ConstantValue(
								(int)
									Module
										.DashboardUserType
										.Group)
							.Where
							.BeginScope
							.Column(
								userxusergroup.Columns
									.USERNUM)
							.Equals.Value
							.Or
							.Column(
								userxusergroup.Columns
									.USERNUM)
							.Equals.ConstantValue(
								SystemCategoryUserID)
						.Or.BeginScope
						.Column(
							dashboardcategoryxuser.Columns
								.USERNUM)
						.Equals.Value
						.And
						.Column(
							dashboardcategoryxuser.Columns
								.USERTYPE)
						.Equals.ConstantValue(
							(int)
								Module.DashboardUserType
									.User)
					.EndScope
					.EndScope.EndQuery;


				/// <summary>
				/// Categories owned by or shared with a user. It takes three user numbers: the
				/// owner test, then two for the subquery.
				/// </summary>
				private static readonly IQuery _getAllCategoriesForUserQuery = _getCategorysForUserCompiledQuery();
                /// <summary>
                /// Same as _getAllCategoriesForUserQuery with a category number appended.
                /// Parameters are three user numbers, then the category number.
                /// </summary>
                private static readonly IQuery _getCategoryForUserQuery = _getCategorysForUserCompiledQuery(
                    restrictTo: Where.Column(dashboardcategory.Columns.CATEGORYNUM).Equals.Value.End);
                /// <summary>
                /// Counts the same user's categories that have this name but a different number.
                /// Excluding the edited category lets it be saved under its own name. Parameters
                /// are user number, name, category number.
                /// </summary>
                private static IQuery _isCategoryNameInUse =
                   Select
							.From<dashboardcategory>()
						.Where
							.Column(
								dashboardcategory.Columns
									.USERNUM)
							.Equals.Value
							.And
							.Column(
								dashboardcategory.Columns
									.CATEGORYNAME)
							.Equals.Value
							.And
							.Column(
								dashboardcategory.Columns
									.CATEGORYNUM)
							.NotEquals.Value
						.EndQuery;

				/// <summary>
				/// Category access rows for a user across all categories. It takes two user
				/// numbers.
				/// </summary>
				private static readonly IQuery _getAllCategoryXUserQuery = _getCategoryXUserQueryCompiledQueryBase();
        /// <summary>
        /// Adds a category-number restriction. Parameters are user number, user number, category
        /// number.
        /// </summary>
        private static readonly IQuery _getCategoryXUserForUserQuery = _getCategoryXUserQueryCompiledQueryBase(
            restrictTo: Where.Column(dashboardcategoryxuser.Columns.CATEGORYNUM).Equals.Value.End);

                /// <summary>
                /// Dashboard-to-category link rows whose dashboard is shared with the user. It
                /// takes two user numbers.
                /// </summary>
                private static readonly IQuery _getAllDashboardsXAllCategoriesForUserQuery = _getDashboardXCategoryForUserCompiledQueryBase();
                /// <summary>
                /// Adds a dashboard-number restriction after the two user numbers.
                /// </summary>
                private static readonly IQuery _getDashboardXAllCategoriesForUserQuery = _getDashboardXCategoryForUserCompiledQueryBase(
                    restrictTo: Where.Column(dashboardxuser.Columns.DASHBOARDNUM).Equals.Value.End);
                /// <summary>
                /// Adds a category-number restriction after the two user numbers.
                /// </summary>
                private static readonly IQuery _getCategoryXAllDashboardsForUserQuery = _getDashboardXCategoryForUserCompiledQueryBase(
                    restrictTo: Where.Column(dashboardcategoryxuser.Columns.CATEGORYNUM).Equals.Value.End);
			#endregion

			#region DataProviders

			/// <summary>
			/// Subquery of provider numbers reachable through a group row containing the user or a
			/// direct user-type row. It takes two placeholders, both the user number.
			/// </summary>
			private static readonly IQuery select_dataprovidernum_from_dataproviderxuser_left_outer_join_userxusergroup =
				   Select
						.Columns(rptdataproviderxuser.Columns.RPTPROVIDERNUM)
							.From<rptdataproviderxuser>()
							.LeftOuterJoin<userxusergroup>()
								.On
								.Column(
									userxusergroup.Columns
										.USERGROUPNUM)
								.Equals
								.Column(
									rptdataproviderxuser.Columns
										.USERNUM)
								.And
								.Column(
									rptdataproviderxuser.Columns
										.USERTYPE)
								.Equals.ConstantValue(
									(int)
										Module
											.DashboardUserType
											.Group)
								.Where
								.BeginScope
								.Column(
									userxusergroup.Columns
										.USERNUM)
								.Equals.Value
						.Or
							.BeginScope
							.Column(
								rptdataproviderxuser.Columns
									.USERNUM)
							.Equals.Value
							.And
							.Column(
								rptdataproviderxuser.Columns
									.USERTYPE)
							.Equals.ConstantValue(
								(int)
									Module.DashboardUserType
										.User)
						.EndScope
						.EndScope.EndQuery;

			/// <summary>
			/// Providers owned by or shared with a user. It takes three user numbers: the owner
			/// test plus two for the subquery.
			/// </summary>
			private static readonly IQuery _getAllDataProvidersForUserQuery =
				_getDataProviderForUserCompiledQuery();
			/// <summary>
			/// Same as _getAllDataProvidersForUserQuery with a provider number appended after the
			/// three user numbers.
			/// </summary>
			private static readonly IQuery _getDataProviderForUserQuery =
				_getDataProviderForUserCompiledQuery(
					restrictTo: Where.Column(
						rptdataprovider.Columns.RPTPROVIDERNUM)
						.Equals.Value.End);

			/// <summary>
			/// Counts providers with this name other than the one being edited. The provider number
			/// comes first, then the name, because NotEquals precedes the name test.
			/// </summary>
			private static IQuery _isDataProviderNameInUse =
				   Select
						.From<rptdataprovider>()
						.Where
						.Column(
							rptdataprovider.Columns
								.RPTPROVIDERNUM)
						.NotEquals.Value
						.And
						.Column(
							rptdataprovider.Columns
								.RPTDATAPROVIDERNAME)
						.Equals.Value
					.EndQuery;//check if name in use for providers
			#endregion

			/// <summary>
			/// Returns provider properties ordered by type, name and sequence, so entries sharing a
			/// type and name come back together in sequence order.
			/// </summary>
			private static readonly IQuery _getDataProviderConfiguration =
				   Select.From<rptdataproviderprops>()
						.Where.Column(
							rptdataproviderprops
								.Columns.RPTPROVIDERNUM
						).Equals.Value
						.OrderAscendingBy.Column(
							rptdataproviderprops
								.Columns.PROPERTYTYPE
						)
						.OrderAscendingBy.Column(
							rptdataproviderprops
								.Columns.PROPERTYNAME
						)
						.OrderAscendingBy.Column(
							rptdataproviderprops
								.Columns.PROPERTYSEQ)
					.EndQuery;
			private static readonly IQuery _getAdministrationDataProviders =
					   Select
						.From<rptdataprovider>()
						.Where.Column(
							rptdataprovider.Columns
								.RPTPROVIDERNUM)
						.Equals.Value
					.EndQuery;
			/// <summary>
			/// Renames a column id within one provider. Parameters are the new id, the old id, then
			/// the provider number.
			/// </summary>
			private static IModifierQuery _updateRptdataproviderxcolsRptColumnID =
				Meldanix.Data.Update<rptdataproviderxcols>
						.Set.Column(rptdataproviderxcols.Columns.RPTCOLUMNID).Equals.Value
						.Where.Column(rptdataproviderxcols.Columns.RPTCOLUMNID).Equals.Value
						.And.Column(rptdataproviderxcols.Columns.RPTPROVIDERNUM).Equals.Value
					.EndQuery;
			/// <summary>
			/// Same rename in dcrptproviderxcols, scoped by template field number instead of
			/// provider.
			/// </summary>
			private static IModifierQuery _updateDcrptproviderxcolsRptColumnID =
				Meldanix.Data.Update<dcrptproviderxcols>
						.Set.Column(dcrptproviderxcols.Columns.RPTCOLUMNID).Equals.Value
						.Where.Column(dcrptproviderxcols.Columns.RPTCOLUMNID).Equals.Value
						.And.Column(dcrptproviderxcols.Columns.DCTEMPLATEFLDNUM).Equals.Value
					.EndQuery;
			#region DataProviderXUser

			/// <summary>
			/// Provider access rows for a user across all providers. It takes two user numbers.
			/// </summary>
			private static readonly IQuery _getAllDataProviderXUserQuery = _getDataProviderXUserCompiledQueryBase();
			/// <summary>
			/// Adds a provider-number restriction after the two user numbers.
			/// </summary>
			private static readonly IQuery _getDataProviderXUserQuery = _getDataProviderXUserCompiledQueryBase(
				restrictTo: Where.Column(
					rptdataproviderxuser.Columns.RPTPROVIDERNUM
					).Equals.Value.End);
			#endregion

			#region DashboardXDataProvider

			/// <summary>
			/// Subquery of dashboard numbers whose mode is 1. It has no placeholders, so embedding
			/// it adds no parameters.
			/// </summary>
			private static readonly IQuery select_dashboardnum_from_dashboardinfo_where_public =
				Select.Columns(dashboardinfo.Columns.DASHBOARDNUM)
						.From<dashboardinfo>()
						.Where.Column(
							dashboardinfo.Columns.DASHBOARDMODE)
						.Equals.ConstantValue(1L)
					.EndQuery;

			/// <summary>
			/// Link rows whose provider is reachable and whose dashboard is shared or has mode 1.
			/// It takes four user numbers, two per user subquery, in the order the subqueries are
			/// added.
			/// </summary>
			private static readonly IQuery _getAllDashboardXAllDataProvidersForUserQuery = _getDashboardXDataProviderForUserCompiledQueryBase();
			/// <summary>
			/// Adds a dashboard-number restriction after the four user numbers.
			/// </summary>
			private static readonly IQuery _getDashboardXAllDataProvidersForUserQuery = _getDashboardXDataProviderForUserCompiledQueryBase(
				restrictTo: Where.Column(
					rptdashboardxprovider.Columns.DASHBOARDNUM)
					.Equals.Value.End);
			/// <summary>
			/// Adds a provider-number restriction after the four user numbers.
			/// </summary>
			private static readonly IQuery _getDataProviderXAllDashboardsForUserQuery = _getDashboardXDataProviderForUserCompiledQueryBase(
				restrictTo: Where.Column(
					rptdashboardxprovider.Columns.RPTPROVIDERNUM)
					.Equals.Value.End);

			/// <summary>
			/// Selects both column sets, so each aggregate row can be split into its link object
			/// and its provider object. The parameter is the dashboard number.
			/// </summary>
			private static readonly IQuery _getAllDataProvidersForItem =
				   Select
					.Columns(
						rptdashboardxprovider.Columns.All,
						rptdataprovider.Columns.All)
					.From<rptdashboardxprovider>()
					.InnerJoin<rptdataprovider>()
					.On.Column(
						rptdashboardxprovider.Columns.RPTPROVIDERNUM)
					.Equals.Column(
						rptdataprovider.Columns.RPTPROVIDERNUM)
					.Where.Column(
						rptdashboardxprovider.Columns.DASHBOARDNUM)
					.Equals.Value
					.EndQuery;

				#endregion
				#region External Databases

				/// <summary>
				/// Counts Custom external database configs with this name but a different id.
				/// Parameters are the id, then the name.
				/// </summary>
				private static IQuery _isExternalDatabaseNameInUse =
					  Select
						.From<externaldbconfig>()
						.Where
						.Column(
							externaldbconfig.Columns
								.EXTERNALDBCFGNUM)
						.NotEquals.Value
						.And
						.Column(
							externaldbconfig.Columns
								.EXTERNALDBNAME)
						.Equals.Value
						.And
						.Column(
							externaldbconfig.Columns
								.EXTERNALDBCFGTYPE)
						.Equals.ConstantValue(
							ExternalDatabaseConfigType
								.Custom)
					.EndQuery;

				#endregion

				#endregion

				#region Constants

				/// <summary>
				/// Upper bound of two minutes for the retry loop in ObtainConfigDbMutex.
				/// </summary>
				private static System.TimeSpan dbMutexWaitFor = new System.TimeSpan(0, 2, 0);

				#endregion

				#region Data Members
				/// <summary>
				/// Mysql: MYSQLERROR_DUP_KEY
				/// Mssql: 2601
				/// Oracle: 1
				/// </summary>
				private const int MSSQL_DUPLICATEKEY = 2601;
				private const int ORACLE_DUPLICATEKEY = 1;
				/// <summary>
				/// The system category user id.  This value is used for categories that are not user-specific (ex. appear for all users).
				/// </summary>
				private const long SystemCategoryUserID = -1;
		#endregion

		/// <summary>
		/// Keeps the session, which OnSessionAttach requires and which GetUserAccessForItem uses to
		/// grant public-dashboard access.
		/// </summary>
		public ConfigDataAccess( ISession session ) : base( session.DataSourceName )
		{
			this.DataSourceName = session.DataSourceName;
			this.Session = session;
		}

		/// <summary>
		/// Leaves Session null. OnSessionAttach then throws, and the public-dashboard fallback in
		/// GetUserAccessForItem yields ItemAccessLevel.None for every user.
		/// </summary>
		public ConfigDataAccess( string dataSourceName ) : base( dataSourceName )
		{
			this.DataSourceName = dataSourceName;
		}

		public ISession Session { get; }

		public string DataSourceName { get; }

		/// <summary>
		/// When set, NewDataContext hands out this object's DatabaseContext instead of a fresh one,
		/// so every query from this instance runs in that shared context.
		/// </summary>
		public DisposableDatabaseContext DisposableDbContext { get; set; }

		/// <summary>
		/// Builds a legacy clause matching an object type; for 0 it also accepts NULL. For example,
		/// objectType 0 gives OBJECTTYPE = 0 OR OBJECTTYPE IS NULL, while objectType 3 gives only
		/// OBJECTTYPE = 3.
		/// </summary>
		public static WhereClause GetWhereClauseForObjectType( long objectType )
		{
			WhereClause outerClause = new WhereClause();
			outerClause.Add( dashboardinfo.Columns.OBJECTTYPE, objectType );
			if( objectType == 0 )
			{
				outerClause.AddNull( dashboardinfo.Columns.OBJECTTYPE, Connector.Or );
			}
			return outerClause;
		}

		/// <summary>
		/// Iterator that yields where/connector pairs for Get_New; its body runs only when
		/// enumerated. For 0, the two pairs open and close one scope, giving AND (OBJECTTYPE = 0 OR
		/// OBJECTTYPE IS NULL).
		/// </summary>
		public IEnumerable<Tuple<Where, Connector>> GetWhereClauseForObjectType_New( long objectType )
		{
			if( objectType == 0 )
			{
				yield return new Tuple<Where, Connector>( Where.BeginScope.Column( dashboardinfo.Columns.OBJECTTYPE )
					.Equals.ConstantValue( 0L ).End, Connector.And );
				yield return new Tuple<Where, Connector>( Where.Column( dashboardinfo.Columns.OBJECTTYPE )
					.Is.Null.EndScope.End, Connector.Or );
			}
			else
			{
				yield return new Tuple<Where, Connector>( Where.Column( dashboardinfo.Columns.OBJECTTYPE ).Equals
					.ConstantValue( 1L )
					.End, Connector.And );
			}
		}
		/// <summary>
		/// Executes a series of commands, and triggers post-execution events on all commands to
		/// notify the commands of the results of that execution.  Whether or not the execution is
		/// rolled back if a command results in an error is dependent on the configuration of the
		/// CommandHandlerPackage.
		/// </summary>
		/// <param name="package">
		/// The <see cref="T:Meldanix.Core.ReportServices.Configuration.CommandHandlerPackage" />  containing the set of
		/// commands to execute.
		/// </param>
		/// <returns>
		/// An <see cref="T:Meldanix.Core.ReportServices.Configuration.ExecuteCommandResult" />  containing the
		/// result of the operation.  In addition to per-command result information, this will also
		/// indicate whether or not some commands caused another to error out.
		/// </returns>
		/// <exception cref="T:Meldanix.Core.ReportServices.Data.SystemLockedoutException">
		/// Thrown if the system lockout is on.  </exception>
		/// <remarks>
		/// Typically, any errors that occur on the commands themselves will ultimately bubble out
		/// of this method as an exception - however, the configuration of the CommandHandlerPackage
		/// can be changed to allow these errors to remain in the returned object instead of being
		/// thrown.
		/// </remarks>
		public ExecuteCommandResult ExecuteCommands(CommandHandlerPackage package)
		{
			// Fails before any connection, transaction or lock is taken.
			if (DataSource.GetSystemLockoutStatus(DataSourceName))
			{
				throw new SystemLockedoutException();
			}
			var args = new ExecuteCommandArgs(Session, this);
			// Both transactions run inside one sustained-connection scope, which is disposed only
			// after the result has been returned.
			using (ObtainSustainedConnection())
			{
				// First transaction: each handler's scope lock is checked or acquired, then
				// committed on its own, so the lock work is settled before any command runs.
				using (var transaction = ObtainTransactionScope())
				{
					// The configuration mutex serializes lock acquisition across sessions. It is
					// released when this using ends, right after the commit.
					using (ConfigDataAccess.ObtainConfigDbMutex(args.Session))
					{
						Module.Trace.Write(LogLevel.Trace, args.Session, new LazyTraceMsg("Processing lock requests for commands..."));
						foreach (var handler in package)
						{
							handler.GuardVerifyScopeLock(args.Session, package.AutoAquireLocks);
						}
						transaction.Commit();
					}
				}

				// Second transaction. The && skips execution when pre-execution reports a failure,
				// and the transaction is committed only when both phases return true. A false,
				// which ContinueOnError errors produce, leaves it uncommitted.
				using (var transaction = ObtainTransactionScope())
				{
					try
					{
						if (PreExecuteCommands(package, args) && ExecuteCommands(package, args))
						{
							transaction.Commit();
						}
					}
					finally
					{
						// Runs in finally, so locks taken automatically are released even when a
						// command throws. Release goes in reverse package order.
						if (package.AutoAquireLocks)
						{
							foreach (var handler in package.Reverse())
							{
								handler.ReleaseScopeLock(Session);
							}
						}
					}
					// The result is read inside the using blocks; the transaction and connection
					// scopes are disposed after it is returned.
					return args.Result;
				}
			}
		}

		/// <summary>
		/// Same flow without the sustained connection or a transaction for the lock phase. The
		/// mutex covers only the lock checks, and commands run in a DisposableDatabaseContext from
		/// BeginTransaction.
		/// </summary>
		public ExecuteCommandResult ExecuteCommands_New( CommandHandlerPackage package )
		{
			if( DataSource.GetSystemLockoutStatus( DataSourceName ) )
				throw new SystemLockedoutException();

			var args = new ExecuteCommandArgs( this.Session, this );

			using( ObtainConfigDbMutex( args.Session ) )
			{
				Module.Trace.Write( LogLevel.Trace, args.Session, new LazyTraceMsg(  "Processing lock requests for commands..." ) );
				foreach( var handler in package )
				{
					handler.GuardVerifyScopeLock( args.Session, package.AutoAquireLocks );
				}
			}

			try
			{
				using( var databaseContext = BeginTransaction() )
				{
					// Disposing the context must not commit on its own. Only the explicit Commit
					// below persists changes, so a failed phase leaves them uncommitted.
					databaseContext.CommitOnDispose = false;
					if( PreExecuteCommands( package, args ) &&
						ExecuteCommands( package, args ) )
					{
						databaseContext.Commit();
					}
				}
			}
			finally
			{
				if( package.AutoAquireLocks )
				{
					foreach( var handler in package.Reverse() )
					{
						handler.ReleaseScopeLock( this.Session );
					}
				}
			}

			return args.Result;
		}
		/// <summary>
		/// Retrieves all TList items.
		/// </summary>
		public TList GetAll<TList>() where TList : class, IDataLoadable, IEnumerable, new()
			{
				// Delegates to a new DataOperation with no filter.
				return this.NewDataOperation().SelectList<TList>();
			}

		/// <summary>
		/// Selects every row of TDataObject with no filter and materializes the rows through
		/// GetMultipleResults.
		/// </summary>
		public IEnumerable<TDataObject> GetAll_New<TDataObject>() where TDataObject : DataObject, new()
		{
			IQuery qry = Select
				.From<TDataObject>()
				.EndQuery;
			return UtilityMethods.GetMultipleResults<TDataObject>(this.NewDataContext().Execute(qry));
		}

		/// <summary>
		/// Retrieves all TList items.
		/// </summary>
		public TList GetAll<TList>( WhereClause where ) where TList : class, IDataLoadable, IEnumerable, new()
		{
			return this.NewDataOperation().SelectList<TList>( where );
		}

		public IEnumerable<TDataObject> GetAll_New<TDataObject>( IEnumerable<Where> whereList) where TDataObject : DataObject, new()
		{
			// Builds SELECT from TDataObject, appends each where item in sequence and compiles the
			// query once per call. With no where items it selects every row.
			var query = new DynamicQuery();
			var select = DynamicSelect
				.From<TDataObject>()
				.End;
			query.Add( select );
			foreach( var where in whereList )
			{
				query.Add( where );
			}
			var compiledQuery = query.Compile();
			return UtilityMethods.GetMultipleResults<TDataObject>(this.NewDataContext().Execute(compiledQuery));
		}

		/// <summary>
		/// Retrieves all TList items meeting the criteria.
		/// </summary>
		public TList GetAll<TList>( WhereClause where, OrderClause order ) where TList : class, IDataLoadable, IEnumerable, new()
		{
			return this.NewDataOperation().SelectList<TList>( where, order );
		}

		/// <summary>
		/// Like the where-only overload, but order items are appended in the sequence given, so the
		/// first one is the primary sort key.
		/// </summary>
		public IEnumerable<TDataObject> GetAll_New<TDataObject>( IEnumerable<Where> whereList, IEnumerable<Order> orderList) where TDataObject : DataObject, new()
		{
			var query = new DynamicQuery();
			var select = DynamicSelect
				.From<TDataObject>()
				.End;
			query.Add( select );
			foreach( var where in whereList )
			{
				query.Add( where );
			}
			foreach( var order in orderList )
			{
				query.Add( order );
			}
			var compiledQuery = query.Compile();
			return UtilityMethods.GetMultipleResults<TDataObject>(this.NewDataContext().Execute(compiledQuery));
		}

		/// <summary>
		/// Returns a single record of type TObject, and null if the record does not exist.
		/// </summary>
		public TObject Get<TObject>( WhereClause where ) where TObject : class, IDataState, IDataLoadable, new()
		{
			return this.NewDataOperation().Select<TObject>( where );
		}

		/// <summary>
		/// Same query building as GetAll_New; GetSingleResult turns the rows into a single object.
		/// </summary>
		public TDataObject Get_New<TDataObject>( IEnumerable<Where> whereList ) where TDataObject : DataObject, new()
		{
			var query = new DynamicQuery();
			var select = DynamicSelect
				.From<TDataObject>()
				.End;
			query.Add( select );
			foreach( var where in whereList )
			{
				query.Add( where );
			}
			var compiledQuery = query.Compile();
			return UtilityMethods.GetSingleResult<TDataObject>(this.NewDataContext().Execute(compiledQuery));
		}

		/// <summary>
		/// Each tuple carries its own connector, so callers can combine scoped groups, such as the
		/// output of GetWhereClauseForObjectType_New, with plain AND terms.
		/// </summary>
		public TDataObject Get_New<TDataObject>( IEnumerable<Tuple<Where, Connector>> whereList ) where TDataObject : DataObject, new()
		{
			var query = new DynamicQuery();
			var select = DynamicSelect
				.From<TDataObject>()
				.End;
			query.Add( select );
			foreach( var where in whereList )
			{
				query.Add( where.Item1, where.Item2 );
			}
			var compiledQuery = query.Compile();
			return UtilityMethods.GetSingleResult<TDataObject>(this.NewDataContext().Execute(compiledQuery));
		}
		/// <summary>
		/// Updates all records meeting the criteria with TObject.
		/// </summary>
		/// <param name="columnsToSet">
		/// The columns to set when updating the record.  If no columns are specified, then the
		/// entire TObject is used.
		/// </param>
		/// <returns>returns number of records changed</returns>
		public long Update<TObject>( TObject dataObject, WhereClause where, params string[] columnsToSet ) where TObject : DataObject
		{
			return this.NewDataOperation().Update<TObject>( dataObject, where, columnsToSet );
		}

		/// <summary>
		/// Runs a prebuilt update with positional parameters and returns the affected count
		/// reported by Execute.
		/// </summary>
		public long Update_New( IModifierQuery update, params object[] parameters )
		{
			DatabaseContext context = this.NewDataContext();
			return context.Execute( update, parameters );
		}
		/// <summary>
		/// Inserts or updates TObject depending of theirs existence.
		/// </summary>
		public bool InsertOrUpdate<TObject>( TObject dataObject, WhereClause where ) where TObject : class, IDataState, IDataLoadable, new()
		{
			// Tries the insert first and updates only when the row already exists.
			DataOperation operation = this.NewDataOperation();
			try
			{
				return operation.Insert( dataObject );
			}
			catch( DatabaseException exception )
			{
				// A unique-constraint violation means the row is already there, so the method
				// falls back to updating it through the where clause. It returns true only when
				// exactly one row changed; any other database error propagates.
				if( exception.ContainsNativeErrorCode( DatabaseExceptionCode.UniqueConstraintViolated ) )
				{
					//This is a normal case that happens all the time.
					return ( operation.Update( dataObject, where ) == 1 ) ? true : false;
				}
				throw exception;
			}
		}

		/// <summary>
		/// Same upsert pattern, but the fallback is a prebuilt modifier query run without
		/// parameters, so every value in it must be a constant.
		/// </summary>
		public bool InsertOrUpdate_New<TDataObject>( TDataObject dataObject, IModifierQuery update ) where TDataObject : DataObject, new()
		{
			DatabaseContext context = this.NewDataContext();
			try
			{
				return context.Insert( dataObject );
			}
			catch( DatabaseException exception )
			{
				if( exception.ContainsNativeErrorCode( DatabaseExceptionCode.UniqueConstraintViolated ) )
				{
					//This is a normal case that happens all the time.
					return ( context.Execute( update ) == 1 ) ? true : false;
				}
				throw;
			}
		}
		/// <summary>
		/// Deletes all records meeting the criteria.
		/// </summary>
		public void Delete<TObject>( WhereClause where ) where TObject : DataObject, new()
		{
			this.NewDataOperation().Delete<TObject>( where );
		}

		/// <summary>
		/// Runs a prebuilt delete with positional parameters; the affected count is discarded.
		/// </summary>
		public void Delete_New( IModifierQuery delete, params object[] parameters)
		{
			DatabaseContext context = this.NewDataContext();
			context.Execute( delete, parameters );
		}

		/// <summary>
		/// Returns newest-first log entries whose EXTRAINFO1 equals the dashboard number. Both date
		/// bounds are optional.
		/// </summary>
		public IEnumerable<dashboardlog> GetAuditLogForDashboard( long dashboardID, DateTime? fromDate,
			DateTime? toDate )
		{
			var query = new DynamicQuery();

			// Select *
			query.Add( DynamicSelect
				.From<dashboardlog>()
				.End );

			// Where dashboard id = ?
			query.Add( Where
				.Column( dashboardlog.Columns.EXTRAINFO1 ).Equals.ConstantValue( dashboardID )
				.End );

			// Optional: Where log date >= fromDate
			if( fromDate.HasValue )
			{
				query.Add( Where.Column( dashboardlog.Columns.LOGDATE )
					.GreaterThanEquals.ConstantValue( fromDate.Value )
					.End );
			}

			// Optional: Where log date < toDate + 1
			if( toDate.HasValue )
			{
				// Adding one day makes toDate inclusive. A toDate at midnight of day D gives
				// LOGDATE < midnight of D+1, which keeps every entry during D. A toDate that
				// carries a time ends the window 24 hours after that time.
				var newToDate = toDate.Value.AddDays( 1 );
				query.Add( Where.Column( dashboardlog.Columns.LOGDATE )
					.LessThan.ConstantValue( newToDate )
					.End );
			}

			// End Query
			query.Add( Order.DescendingBy.Column( dashboardlog.Columns.LOGDATE ).End );

			return UtilityMethods.GetMultipleResults<dashboardlog>(this.NewDataContext().Execute(query.Compile()));
		}

		/// <summary>
		/// Same shape as GetAuditLogForDashboard, over rptreportlog keyed by report number.
		/// </summary>
		public IEnumerable<rptreportlog> GetAuditLogForReport( long reportID, DateTime? fromDate,
			DateTime? toDate )
		{
			var query = new DynamicQuery();

			// Select *
			query.Add( DynamicSelect
				.From<rptreportlog>()
				.End );

			// Where report id = ?
			query.Add( Where
				.Column( rptreportlog.Columns.EXTRAINFO1 ).Equals.ConstantValue( reportID )
				.End );

			// Optional: Where log date >= fromDate
			if( fromDate.HasValue )
			{
				query.Add( Where.Column( rptreportlog.Columns.LOGDATE )
					.GreaterThanEquals.ConstantValue( fromDate.Value )
					.End );
			}

			// Optional: Where log date < toDate + 1
			if( toDate.HasValue )
			{
				// Same inclusive end bound as the dashboard log: toDate plus one day, compared
				// with LessThan.
				var newToDate = toDate.Value.AddDays( 1 );
				query.Add( Where.Column( rptreportlog.Columns.LOGDATE )
					.LessThan.ConstantValue( newToDate )
					.End );
			}

			// End Query
			query.Add( Order.DescendingBy.Column( rptreportlog.Columns.LOGDATE ).End );

			return UtilityMethods.GetMultipleResults<rptreportlog>(this.NewDataContext().Execute(query.Compile()));
		}

		/// <summary>
		/// Same shape over rptdataproviderlog keyed by provider number, with an extra fixed action
		/// filter.
		/// </summary>
		public IEnumerable<rptdataproviderlog> GetAuditLogForDataProvider( long dataProviderID,
			DateTime? fromDate, DateTime? toDate )
		{
			var query = new DynamicQuery();

			// Select *
			query.Add( DynamicSelect
				.From<rptdataproviderlog>()
				.End );

			// Where dataprovider id = ?
			query.Add( Where
				.Column( rptdataproviderlog.Columns.EXTRAINFO1 ).Equals.ConstantValue( dataProviderID )
				.End );

			// Keeps only entries whose ACTIONNUM is 4.
			query.Add( Where
				.Column( rptdataproviderlog.Columns.ACTIONNUM ).Equals.ConstantValue( 4L )
				.End );

			// Optional: Where log date >= fromDate
			if( fromDate.HasValue )
			{
				query.Add( Where.Column( rptdataproviderlog.Columns.LOGDATE )
					.GreaterThanEquals.ConstantValue( fromDate.Value )
					.End );
			}

			// Optional: Where log date < toDate + 1
			if( toDate.HasValue )
			{
				// Same inclusive end bound: toDate plus one day, compared with LessThan.
				var newToDate = toDate.Value.AddDays( 1 );
				query.Add( Where.Column( rptdataproviderlog.Columns.LOGDATE )
					.LessThan.ConstantValue( newToDate )
					.End );
			}

			// End Query
			query.Add( Order.DescendingBy.Column( rptdataproviderlog.Columns.LOGDATE ).End );

			return UtilityMethods.GetMultipleResults<rptdataproviderlog>(this.NewDataContext().Execute(query.Compile()));
		}

		/// <summary>
		/// Returns legacy execution log rows matching the caller's clause, newest first.
		/// </summary>
		public TList GetExecutionLog<TList>( WhereClause where )
			where TList : class, IDataLoadable, IEnumerable<rptdptransactionlog>, new()
		{
			var operation = this.NewDataOperation();

			var order = new OrderClause();
			order.Add( rptdptransactionlog.Columns.LOGDATE, OrderType.Descending );

			return operation.SelectList<TList>( where, order );
		}

		public IEnumerable<rptdptransactionlog> GetExecutionLog_New( DynamicQuery query /*The caller should have already added a select and where clause to the query object*/ )
		{
			// Changes the caller's query object in place before compiling it.
			query.Add( Order.DescendingBy.Column( rptdptransactionlog.Columns.LOGDATE ).End );
			return UtilityMethods.GetMultipleResults<rptdptransactionlog>(this.NewDataContext().Execute(query.Compile()));
		}

		public long GetCount<TObject>( WhereClause where ) where TObject : DataObject, new()
		{
			return this.NewDataOperation().SelectCount<TObject>( where );
		}

		/// <summary>
		/// Counts rows of TDataObject matching a single Where, through ExecuteCount.
		/// </summary>
		public long GetCount_New<TDataObject>( Where where ) where TDataObject : DataObject, new()
		{
			var query = new DynamicQuery();
			var select = DynamicSelect
				.From<TDataObject>()
				.End;
			query.Add( select );
			query.Add( where );
			return this.NewDataContext().ExecuteCount(query.Compile());
		}

		/// <summary>
		/// Maps the lock type to an object type: Dashboard becomes 0 and Report becomes 1. Any
		/// other type throws ArgumentException.
		/// </summary>
		public void UpdateItemModificationDate_Old( ConfigLockType objectType, long itemID )
		{
			switch( objectType )
			{
				case ConfigLockType.Dashboard:
					this.UpdateItemModificationDate_Old( 0L, itemID );
					break;
				case ConfigLockType.Report:
					this.UpdateItemModificationDate_Old( 1L, itemID );
					break;
				default:
					throw new ArgumentException( "objectType " + objectType.ToString() );
			}
		}

		/// <summary>
		/// Only the LASTMODIFIED column is written, and its value comes from the data source clock
		/// rather than the local machine.
		/// </summary>
		public void UpdateItemModificationDate_Old( long objectType, long itemID )
		{
			WhereClause where = new WhereClause();
			where.Add( ConfigDataAccess.GetWhereClauseForObjectType( objectType ) );
			where.Add( dashboardinfo.Columns.DASHBOARDNUM, itemID );
			dashboardinfo dataObject = new dashboardinfo
			{
				lastmodified = DataSource.GetDataSourceTime( this.DataSourceName )
			};
			this.Update<dashboardinfo>( dataObject, where, new string[]
			{
				    dashboardinfo.Columns.LASTMODIFIED
			} );
		}

		/// <summary>
		/// Routes to the prebuilt-update methods, which apply the same object-type filters as the
		/// legacy path. Any other lock type throws.
		/// </summary>
		public void UpdateItemModificationDate( ConfigLockType objectType, long itemID )
		{
			switch( objectType )
			{
				case ConfigLockType.Dashboard:
					this.UpdateDashboardModificationDate( itemID );
					break;
				case ConfigLockType.Report:
					this.UpdateReportModificationDate( itemID );
					break;
				default:
					throw new ArgumentException( "objectType " + objectType.ToString() );
			}
		}

		/// <summary>
		/// The timestamp comes from the data source, and only rows with object type 0 or null are
		/// touched.
		/// </summary>
		public void UpdateDashboardModificationDate( long itemID )
		{
			this.NewDataContext().Execute( ConfigDataAccess._setDashboardLastModified, new object[] 
			{
				     DataSource.GetDataSourceTime( this.DataSourceName ), 
				     itemID
			} );
		}

		/// <summary>
		/// Only rows with object type 1 are touched, so a dashboard number here updates nothing.
		/// </summary>
		public void UpdateReportModificationDate( long itemID )
		{
			this.NewDataContext().Execute( ConfigDataAccess._setReportLastModified, new object[] 
			{
				     DataSource.GetDataSourceTime( this.DataSourceName ), 
				     itemID
			} );
		}

		/// <summary>
		/// Legacy provider update that writes only LASTMODIFIED, using the data source clock.
		/// </summary>
		public void UpdateDataProviderModificationDate_Old( long dataproviderID )
		{
			WhereClause where = new WhereClause();
			where.Add( rptdataprovider.Columns.RPTPROVIDERNUM, dataproviderID );
			rptdataprovider dataObject = new rptdataprovider
			{
				lastmodified = DataSource.GetDataSourceTime( this.DataSourceName )
			};
			this.Update<rptdataprovider>( dataObject, where, new string[]
			{
				    rptdataprovider.Columns.LASTMODIFIED
			} );
		}

		/// <summary>
		/// Prebuilt-query equivalent; parameters are the timestamp, then the provider number.
		/// </summary>
		public void UpdateDataProviderModificationDate( long dataproviderID )
		{
			this.NewDataContext().Execute( ConfigDataAccess._setDataProviderLastModified, new object[] 
			{
				     DataSource.GetDataSourceTime( this.DataSourceName ), 
				     dataproviderID
			} );
		}

		public IEnumerable<doctypekeyset> GetDocumentKeyRecordMap()
		{
			IQuery qry = _getDocumentKeyRecord;
			return UtilityMethods.GetMultipleResults<doctypekeyset>(this.NewDataContext().Execute(qry));
		}

		/// <summary>
		/// Privileges come from every group the user is a member of; the caller combines the rows.
		/// </summary>
		public IEnumerable<dashboardprivs> GetProductPrivilege( long usernum )
		{
			IQuery qry = _productPrivilege;
			return UtilityMethods.GetMultipleResults<dashboardprivs>(this.NewDataContext().Execute(qry, usernum));
		}
		
		#region Manage Items
		/// <summary>
		/// The dashboard type uses the query that also accepts a NULL object type. Other types must
		/// match exactly and pass the item number, then the object type.
		/// </summary>
		public dashboardinfo GetItemByObjectTypeAndId( long objectType, long itemnum )
		{
			if( objectType != (long)ConfigDataObjectTypes.Dashboard )
			{
				IQuery qry = ConfigDataAccess._getItemForObjectTypeAndIdQuery;
				return UtilityMethods.GetSingleResult<dashboardinfo>(this.NewDataContext().Execute(qry, itemnum, objectType));
			}
			else
			{
				IQuery qry = ConfigDataAccess._getDashboardForObjectTypeAndIdQuery;
				return UtilityMethods.GetSingleResult<dashboardinfo>(this.NewDataContext().Execute(qry, itemnum));
			}
		}
		
		/// <summary>
		/// The first three user numbers fill the owner test and the two shared-subquery
		/// placeholders. Non-dashboard types then add the object type and item number; dashboards
		/// add only the item number.
		/// </summary>
		public dashboardinfo GetItemForUser( long objectType, long itemnum, long usernum )
		{
			if( objectType != (long)ConfigDataObjectTypes.Dashboard )
			{
				IQuery qry = ConfigDataAccess._getItemForUserQuery;
				return UtilityMethods.GetSingleResult<dashboardinfo>(this.NewDataContext().Execute(qry, new object[]
				{
				    usernum,
					usernum,
					usernum,
					objectType,
					itemnum
				}));
			}
			else
			{
				IQuery qry = ConfigDataAccess._getDashboardForUserQuery;
				return UtilityMethods.GetSingleResult<dashboardinfo>(this.NewDataContext().Execute(qry, new object[]
                {
				    usernum,
					usernum,
					usernum,
					itemnum
                }));
			}
		}

		/// <summary>
		/// Parameters follow the placeholders: administration type, then version, both cast to
		/// long.
		/// </summary>
		public dashboardinfo GetAdministrationDashboard( AdministrationDashboardType administrationType, OnBaseVersion version )
		{
			IQuery qry = ConfigDataAccess._getAdministrationDashboard;
			return UtilityMethods.GetSingleResult<dashboardinfo>(this.NewDataContext().Execute(qry, new object[]
			{
				(long)administrationType,
				(long)version
			}));
		}
		
		/// <summary>
		/// Picks the highest stored version for the type, because the query sorts versions
		/// descending.
		/// </summary>
		public dashboardinfo GetAdministrationDashboard( AdministrationDashboardType administrationType )
		{
			IQuery qry = ConfigDataAccess._getAdministrationDashboardWithoutVersion;
			return UtilityMethods.GetSingleResult<dashboardinfo>(this.NewDataContext().Execute(qry, (long)administrationType));
		}

		/// <summary>
		/// Returns items the user owns in mode 0, every item in mode 1, and mode-0 items shared
		/// through group or direct rows, with no object-type filter.
		/// </summary>
		public IEnumerable<dashboardinfo> GetAllItemsForUser( long usernum )
		{
			IQuery qry = ConfigDataAccess._getAllItemsForUserQuery;
			return UtilityMethods.GetMultipleResults<dashboardinfo>(this.NewDataContext().Execute(qry, new object[]
						{
							usernum,
							usernum,
							usernum
						}));
		}

		public IEnumerable<dashboardinfo> GetAllItemsForUserAndObjectType( long usernum, long objectType )
		{
			// Dashboards also match rows with a NULL object type; other types need an exact match
			// passed after the three user numbers.
			if( objectType != (long)ConfigDataObjectTypes.Dashboard )
			{
				IQuery qry = ConfigDataAccess._getAllItemsForUserAndObjectTypeQuery;
				return UtilityMethods.GetMultipleResults<dashboardinfo>(this.NewDataContext().Execute(qry, new object[]
						{
							usernum,
							usernum,
							usernum,
							objectType
						}));
			}
			else
			{
				IQuery qry = ConfigDataAccess._getAllDashboardsForUserAndObjectTypeQuery;
				return UtilityMethods.GetMultipleResults<dashboardinfo>(this.NewDataContext().Execute(qry, new object[]
						{
							usernum,
							usernum,
							usernum
						}));
			}
		}

		/// <summary>
		/// Counts other items with the same name and mode, excluding the item itself so saving
		/// under an unchanged name is not a conflict.
		/// </summary>
		public bool IsItemNameInUse( string itemname, long itemnum, long usernum, ItemMode itemMode )
		{
			var query = new DynamicQuery();
			query.Add( DynamicSelect
				.From<dashboardinfo>()
				.End );
			query.Add( Where
				.Column( dashboardinfo.Columns.DASHBOARDNAME )
					.Equals
					.ConstantValue( itemname )
				.End );
			query.Add( Where
				.Column( dashboardinfo.Columns.DASHBOARDNUM )
					.NotEquals
					.ConstantValue( itemnum )
				.End );
			query.Add( Where
				.Column( dashboardinfo.Columns.DASHBOARDMODE )
					.Equals
					.ConstantValue( (long)itemMode )
				.End );
			// Non-public names only clash within one user's items. Two users may each keep a
			// private item named X, while a public X clashes with any other public X.
			if( itemMode != ItemMode.Public ) // public dashboards are not user-related
			{
				query.Add( Where
					.Column( dashboardinfo.Columns.USERNUM )
						.Equals
						.ConstantValue( usernum )
					.End );
			}
			return this.NewDataContext().ExecuteCount( query.Compile() ) > 0;
		}

		public bool CanUserViewItemData( long itemnum, long usernum )
		{
			// Counts every provider link on the item, whatever the user can see.
			IQuery qry =
				Select
					.From<rptdashboardxprovider>()
					.Where
						.Column( rptdashboardxprovider.Columns.DASHBOARDNUM )
							.Equals.ConstantValue( itemnum )
					.EndQuery;

			long dataProviderCount = this.NewDataContext().ExecuteCount( qry );
			// True only when every linked provider is also accessible to the user. With 3 links
			// and 2 accessible it returns false; an item with no providers gives 0 == 0 and
			// returns true.
			long accessibleProviderCount = GetDashboardXAllDataProvidersForUser( itemnum, usernum ).Count();

			return dataProviderCount == accessibleProviderCount;
		}

		public bool CanUserViewItemData( long dashboardnum, ISession session )
		{
			// The data-access override privilege grants access without counting providers.
			var productPrivilege = Module.GetProductPrivilege( session );
			if( FlagUtility.IsFlagSet( productPrivilege, ProductPrivilegeFlags.ReportingDashboards_DataAccessOverride ) )
				return true;

			return this.CanUserViewItemData( dashboardnum, session.User.ID );
		}

		public DataObjectList<dashboardactiondatamap> GetAll_dashboardactiondatamap( IEnumerable<long> dashboardactnums)
		{
			// Returns an empty list without querying, so the IN placeholder never receives an
			// empty value list.
			if( !dashboardactnums.Any() )
			{
				return new DataObjectList<dashboardactiondatamap>();
			}
			var operation = this.NewDataOperation();
			DataObjectList<dashboardactiondatamap> results = ConfigDataAccess._getAllDashboardActionDataMap.ExecuteListAs<DataObjectList<dashboardactiondatamap>>( operation, new object[] 
			{
				new InClauseList( dashboardactnums )
			} );
			return results;
		}

		public IEnumerable<dashboardactiondatamap> GetAll_dashboardactiondatamap_New( IEnumerable<long> dashboardactnums)
		{
			// Same early return as the legacy overload, here as an empty sequence.
			if( !dashboardactnums.Any() )
			{
				return Enumerable.Empty<dashboardactiondatamap>();
			}
			var results = UtilityMethods.GetMultipleResults<dashboardactiondatamap>( this.NewDataContext().Execute(ConfigDataAccess._getAllDashboardActionDataMap, new object[] 
			{
				new InClauseList( dashboardactnums )
			} ) );
			return results;
		}

		public userdashboardlayout GetUserDashboardLayout( long dashboardid, long userid )
		{
			// Returns the layout row for one dashboard and user, or null when none exists; both
			// values are embedded as constants.
			IQuery qry =
				Select
					.From<userdashboardlayout>()
						.Where
							.Column( userdashboardlayout.Columns.DASHBOARDNUM )
							.Equals
							.ConstantValue( dashboardid )
							.And
							.Column( userdashboardlayout.Columns.USERNUM )
							.Equals
							.ConstantValue( userid )
					.EndQuery;
			return UtilityMethods.GetSingleResult<userdashboardlayout>(this.NewDataContext().Execute(qry));
		}

		public bool DeleteUserDashboardLayout( long dashboardid, long userid, bool fullScreen )
		{
			// A missing layout counts as already deleted and returns true.
			userdashboardlayout layout = GetUserDashboardLayout( dashboardid, userid );
			if( layout == null )
				return true;
			// Only the blob for the requested view is deleted: the normal blob when fullScreen is
			// false, the full-screen blob when it is true. The in-memory number is zeroed to drive
			// the next check.
			if( layout.obblobnum != 0 && !fullScreen )
			{
				BlobAccess<userdashboardlayoutblob>.DeleteBlob( this.DataSourceName, layout.obblobnum );
				layout.obblobnum = 0;
			}
			if( layout.fullscreenblobnum != 0 && fullScreen )
			{
				BlobAccess<userdashboardlayoutblob>.DeleteBlob( this.DataSourceName, layout.fullscreenblobnum );
				layout.fullscreenblobnum = 0;
			}
			// When neither blob reference remains, the whole row is deleted, and the method
			// returns true only if exactly one row went. Example: obblobnum 7, fullscreenblobnum
			// 0, fullScreen false deletes blob 7 and then the row.
			if( layout.obblobnum == 0 && layout.fullscreenblobnum == 0 )
				return this.NewDataContext().Execute( ConfigDataAccess._deleteUserDashboardLayout, dashboardid, userid ) == 1;

			// Clear the removed blob reference while the other layout blob is still in use
			var column = fullScreen ? userdashboardlayout.Columns.FULLSCREENBLOBNUM : userdashboardlayout.Columns.OBBLOBNUM;
			// Otherwise the row stays for the other view, and only this view's column is zeroed.
			// Example: obblobnum 7, fullscreenblobnum 9, fullScreen true deletes blob 9 and sets
			// FULLSCREENBLOBNUM to 0, while OBBLOBNUM keeps 7.
			var query = Meldanix.Data.Update<userdashboardlayout>
				.Set.Column(column).Equals.ConstantValue(0)
				.Where.Column( userdashboardlayout.Columns.DASHBOARDNUM ).Equals.ConstantValue( dashboardid )
					.And.Column(userdashboardlayout.Columns.USERNUM).Equals.ConstantValue(userid)
				.EndQuery;
			return this.NewDataContext().Execute( query ) == 1;
		}

		/// <summary>
		/// Deletes the blob data of every user's layout for a dashboard. The layout rows
		/// themselves, and the numbers stored in them, stay in place.
		/// </summary>
		public bool DeleteUserDashboardLayoutBlobs( long dashboardid )
		{
			List<long> Blobnums = new List<long>();

			var where = Where.Column( userdashboardlayout.Columns.DASHBOARDNUM )
						.Equals
						.ConstantValue( dashboardid )
						.End;

			foreach( var layout in GetAll_New<userdashboardlayout>( where.AsEnumerable() ) )
			{
				if( layout.obblobnum != 0 )
				{
					Blobnums.Add( layout.obblobnum );
				}
				if( layout.fullscreenblobnum != 0 )
				{
					Blobnums.Add( layout.fullscreenblobnum );
				}
			}

			// True when there was nothing to delete or at least one blob row was removed.
			return !Blobnums.HasItems() || 0 < this.NewDataContext().Execute( ConfigDataAccess._deleteUserLayoutBlob, new object[] 
			{
				new InClauseList( Blobnums )
			} );


		}

		public void SaveUserItemLayout( long itemid, long userid, string xmllayout, bool fullScreen = false )
		{
			// Starts a new layout keyed by item and user when none exists yet; its blob numbers
			// then begin at 0.
			userdashboardlayout layout = GetUserDashboardLayout( itemid, userid ) ??
				new userdashboardlayout()
				{
					dashboardnum = itemid,
					usernum = userid
				};
			long layoutblobnum;
			// Disposing the StreamWriter also closes the memory stream, so every blob call must
			// happen inside both using blocks.
			using( MemoryStream memorystream = new MemoryStream() )
			{
				using( StreamWriter streamwriter = new StreamWriter( memorystream ) )
				{
					streamwriter.Write( xmllayout );
					// Flush pushes buffered text into the memory stream, and rewinding it lets the
					// blob call read from the start. Without the flush, the stored blob could be
					// empty or cut short.
					streamwriter.Flush();
					memorystream.Position = 0;
					layoutblobnum = fullScreen ? layout.fullscreenblobnum : layout.obblobnum;

					// A positive number means this view already has a blob, which is overwritten
					// in place and keeps its number. Otherwise a new blob is inserted, and its
					// number is stored on the layout so a fresh row insert carries it.
					if( layoutblobnum > 0 )
					{
						BlobAccess<userdashboardlayoutblob>.UpdateBlob( this.DataSourceName, memorystream, layoutblobnum );
					}
					else
					{
						layoutblobnum = BlobAccess<userdashboardlayoutblob>.InsertBlob( this.DataSourceName, memorystream );

						if( fullScreen )
							layout.fullscreenblobnum = layoutblobnum;
						else
							layout.obblobnum = layoutblobnum;
					}
				}
			}
			// Set on the object for the insert path; the update path below sets its own timestamp.
			layout.lastmodified = DataSource.GetDataSourceTime( this.DataSourceName );

			var column = fullScreen ? userdashboardlayout.Columns.FULLSCREENBLOBNUM : userdashboardlayout.Columns.OBBLOBNUM;
			// Fallback used when inserting the layout hits a unique violation. It writes only this
			// view's blob column and LASTMODIFIED, leaving the other view's blob number untouched,
			// and all values are constants because InsertOrUpdate_New runs it without parameters.
			IModifierQuery upsertQuery = Meldanix.Data.Update<userdashboardlayout>
				.Set.Column( column ).Equals.ConstantValue( layoutblobnum )
					.Column( userdashboardlayout.Columns.LASTMODIFIED ).Equals.ConstantValue( DataSource.GetDataSourceTime( this.DataSourceName ) )
					.Where.Column( userdashboardlayout.Columns.DASHBOARDNUM ).Equals.ConstantValue( itemid )
					.And.Column( userdashboardlayout.Columns.USERNUM ).Equals.ConstantValue( userid )
				.EndQuery;

			// The success flag from the upsert is not checked.
			this.InsertOrUpdate_New( layout, upsertQuery );
		}

		public IEnumerable<dashboardinfo> GetAllItemsByObjectType( long objectType )
		{
			// Dashboards use the mode-filtered query that also accepts a NULL object type. Other
			// types pass their object type as the only parameter.
			if( objectType != (long)ConfigDataObjectTypes.Dashboard )
			{
				IQuery qry = ConfigDataAccess._getAllItemsByObjectType;
				return UtilityMethods.GetMultipleResults<dashboardinfo>(this.NewDataContext().Execute(qry, objectType));
			}
			else
			{
				IQuery qry = ConfigDataAccess._getAllDashboards;
				return UtilityMethods.GetMultipleResults<dashboardinfo>(this.NewDataContext().Execute(qry));
			}
		}

		/// <summary>
		/// Builds the visibility filter ((USERNUM = ? AND MODE = 0) OR MODE = 1 OR (DASHBOARDNUM IN
		/// shared-subquery AND MODE = 0)). Scopes opened in where_UserNum and where_SharedDashboard
		/// are closed by the clauses after them, so the five Adds must keep this order.
		/// Placeholders run owner user number, then two inside the subquery, then whatever
		/// addRestrictions appends.
		/// </summary>
		private static IQuery _getAllItemsForUserCompiledQueryBase( Action<DynamicQuery> addRestrictions = null )
		{
			var select = DynamicSelect
				.From<dashboardinfo>()
				.End;

			var where_UserNum = Where
				.BeginScope
				.BeginScope
				.Column( dashboardinfo.Columns.USERNUM ).Equals.Value
				.End;

			var where_PrivateDashboard = Where
				.Column( dashboardinfo.Columns.DASHBOARDMODE ).Equals.ConstantValue( 0L )
				.EndScope
				.End;

			var where_PublicDashboard = Where
				.Column( dashboardinfo.Columns.DASHBOARDMODE ).Equals.ConstantValue( 1L )
				.End;

			var where_SharedDashboard = Where
				.BeginScope
				.Column( dashboardinfo.Columns.DASHBOARDNUM ).InQuery( select_dashboardnum_from_dashboardxuser_left_outer_join_userxusergroup_query )
				.End;

			var where_SharedPrivateDashboard = Where
				.Column( dashboardinfo.Columns.DASHBOARDMODE ).Equals.ConstantValue( 0L )
				.EndScope
				.EndScope
				.End;

			var query = new DynamicQuery();
			query.Add( select );
			query.Add( where_UserNum );
			query.Add( where_PrivateDashboard, Connector.And );
			query.Add( where_PublicDashboard, Connector.Or );
			query.Add( where_SharedDashboard, Connector.Or );
			query.Add( where_SharedPrivateDashboard, Connector.And );

			if( addRestrictions != null )
			{
				addRestrictions( query );
			}

			return query.Compile();
		}
		#endregion

		#region Manage User Access

		public dashboardxuser GetUserAccessForItem( long dashboardnum, long usernum, ConfigLockType itemType )
		{
			// Only Dashboard maps to the dashboard object type; every other lock type is treated
			// as a report.
			long objectType = ( itemType == ConfigLockType.Dashboard )
				? (long)ConfigDataObjectTypes.Dashboard
				: (long)ConfigDataObjectTypes.Report;
			return GetUserAccessForItem( dashboardnum, usernum, objectType );

		}

		public dashboardxuser GetUserAccessForItem( long dashboardnum, long usernum, long objectType )
		{
			dashboardxuser dashboardxuser = null;

			// Parameters are user number, user number, dashboard number, matching the restricted
			// access query.
			foreach( AggregateDataObject ado in ConfigDataAccess._getDashboardXUserForUserQuery.ExecuteList( this.NewDataOperation(), usernum, usernum, dashboardnum ) )
			{
				var userAccess = ado.GetDataObject<dashboardxuser>( null );

				// A direct user row wins at once, whatever role the group rows grant.
				if( userAccess.usertype == (int)ReportDashboards.DashboardUserType.User )
				{
					dashboardxuser = userAccess;
					break;
				}
				else if( ( dashboardxuser == null ) || ( userAccess.roletype > dashboardxuser.roletype ) )
				{
					// Among group rows the highest roletype wins, and equal roletypes merge their
					// flags into the kept object. Example: rows (role 2, flags 1) and (role 2,
					// flags 4) give role 2 with flags 5, and a later role-3 row replaces that
					// outright. The merge changes the first returned row object.
					dashboardxuser = userAccess;
				}
				else if( ( dashboardxuser != null ) && ( userAccess.roletype == dashboardxuser.roletype ) )
				{
					//Combine access flags of rows granting the same role
					dashboardxuser.flags |= userAccess.flags;
				}
			}

			// With no access row, the item itself decides. A Public-mode item yields a synthesized
			// user row; any other mode, or a missing item, returns null.
			if( dashboardxuser == null )
			{
				WhereClause dashboard_access = new WhereClause();
				dashboard_access.Add( FenteLor.dashboardinfo.Columns.DASHBOARDNUM, dashboardnum );
				dashboard_access.Add( ConfigDataAccess.GetWhereClauseForObjectType( objectType ) );
				dashboardinfo dashboardinfo = Get<dashboardinfo>( dashboard_access );
				if( dashboardinfo != null )
				{
					if( dashboardinfo.dashboardmode == (long)ItemMode.Public )
					{
						// The public access level is computed only for this instance's own session
						// user. Other users, or a null Session, get ItemAccessLevel.None.
						var itemAccessLevel = Session?.User.ID != usernum
							? ItemAccessLevel.None
							: Module.GetAccessLevelToPublicDashboards( Session );

						// Dashboard is public, Set basic user permission for access
						dashboardxuser = new dashboardxuser
						{
							dashboardnum = dashboardnum,
							usernum = usernum,
							usertype = (long)ReportDashboards.DashboardUserType.User,
							roletype = (long)itemAccessLevel
						};
					}
				}
			}

			return dashboardxuser;
		}

		/// <summary>
		/// Same resolution through DatabaseContext queries. The item lookup uses Get_New with the
		/// object-type pairs.
		/// </summary>
		public dashboardxuser GetUserAccessForItem_New( long dashboardnum, long usernum, long objectType )
		{
			dashboardxuser dashboardxuser = null;
			foreach( dashboardxuser userAccess in UtilityMethods.GetMultipleResults<dashboardxuser>( this.NewDataContext().Execute(ConfigDataAccess._getDashboardXUserForUserQuery, new object[]
			{
				usernum,
				usernum,
				dashboardnum
			}) ) )
			{
				// A row with usertype 0 is taken at once and ends the scan.
				if( userAccess.usertype == 0L )
				{
					dashboardxuser = userAccess;
					break;
				}
				// Highest roletype wins; equal roletypes OR their flags into the kept row.
				if( dashboardxuser == null || userAccess.roletype > dashboardxuser.roletype )
				{
					dashboardxuser = userAccess;
				}
				else if( dashboardxuser != null && userAccess.roletype == dashboardxuser.roletype )
				{
					dashboardxuser.flags |= userAccess.flags;
				}
			}
			if( dashboardxuser == null )
			{
				var where = new List<Tuple<Where, Connector>>();
				where.Add( new Tuple<Where, Connector>(
					Where.Column( FenteLor.dashboardinfo.Columns.DASHBOARDNUM ).Equals.ConstantValue( dashboardnum )
						.End, Connector.And ) );
				where.AddRange( GetWhereClauseForObjectType_New( objectType ) );
				dashboardinfo dashboardinfo = Get_New<dashboardinfo>( where );
				// Only a mode-1 item gets a synthesized row, with its level chosen as in the
				// legacy overload.
				if( dashboardinfo != null && dashboardinfo.dashboardmode == 1L )
				{
					var itemAccessLevel = this.Session?.User.ID != usernum
						? ItemAccessLevel.None
						: Module.GetAccessLevelToPublicDashboards( this.Session );
					dashboardxuser = new dashboardxuser
					{
						dashboardnum = dashboardnum,
						usernum = usernum,
						usertype = 0L,
						roletype = (long)itemAccessLevel
					};
				}
			}
			return dashboardxuser;
		}

		public IEnumerable<dashboardxuser> GetAllUserAccessForAllItems( long usernum )
		{
			// Parameters are two user numbers; null entries from the result mapping are filtered
			// out.
			IQuery qry = ConfigDataAccess._getAllDashboardXUserQuery;
			return UtilityMethods.GetMultipleResults<dashboardxuser>(this.NewDataContext().Execute(qry, new object[]
			{
				usernum,
				usernum
			}))
				.Where( dxu => dxu != null );
		}

		public IEnumerable<ItemXUser> GetAllUsersForItemInsecure( long itemId )
		{
			// Applies no user filter: every access row for the item is returned, each wrapped with
			// the data source name as it is enumerated.
			IQuery qry =
				Select.From<dashboardxuser>()
					.Where.Column( dashboardxuser.Columns.DASHBOARDNUM ).Equals.ConstantValue( itemId )
				.EndQuery;

			return this.NewDataContext()
				.Execute( qry )
				.Select( dxu => new ItemXUser( this.DataSourceName, dxu.GetDataObject<dashboardxuser>( null ) ) );
		}

		/// <summary>
		/// Builds DISTINCT access rows matching WHERE (userxusergroup.USERNUM = ? OR
		/// (dashboardxuser.USERNUM = ? AND USERTYPE = User)). The explicit parentheses keep the OR
		/// grouped, so restrictTo, added after them, applies to both branches. Parameters are two
		/// user numbers, then any restriction value.
		/// </summary>
		private static IQuery _getDashboardXUserQueryCompiledQueryBase( Where restrictTo = null )
		{
			var select = DynamicSelect.Distinct
				.From<dashboardxuser>()
				.End;
			var joinUserGroup =
				LeftOuterJoin
					.With<userxusergroup>()
					.On
					.Column( userxusergroup.Columns.USERGROUPNUM )
					.Equals
					.Column( dashboardxuser.Columns.USERNUM )
					.And
					.Column( dashboardxuser.Columns.USERTYPE )
					.Equals
					.ConstantValue( (int)ReportDashboards.DashboardUserType.Group )
				.End;

			var whereJoinedUser = Where
				.Column( userxusergroup.Columns.USERNUM )
				.Equals.Value
				.End;

			var wherePureUser = Where
				.Column( dashboardxuser.Columns.USERNUM )
				.Equals.Value
				.End;

			var whereIsUser = Where
				.Column( dashboardxuser.Columns.USERTYPE )
				.Equals.ConstantValue( (int)ReportDashboards.DashboardUserType.User )
				.End;

			var query = new DynamicQuery();

			query.Add( select );
			query.Add( joinUserGroup );
			query.AddWhereLeftParenthesis();
			query.Add( whereJoinedUser );
			query.AddWhereLeftParenthesis();
			query.Add( wherePureUser, Connector.Or );
			query.Add( whereIsUser, Connector.And );
			query.AddWhereRightParenthesis();
			query.AddWhereRightParenthesis();

			if( restrictTo != null )
			{
				query.Add( restrictTo );
			}

			return query.Compile();
		}

		public IEnumerable<dashboardcategory> GetAllCategoriesForUser( long usernum )
		{
			IQuery qry = ConfigDataAccess._getAllCategoriesForUserQuery;
			// Three user numbers fill the owner test and the two subquery placeholders.
			return UtilityMethods.GetMultipleResults<dashboardcategory>(this.NewDataContext().Execute(qry, usernum, usernum, usernum));
		}

		public dashboardcategory GetCategoryForUser( long categorynum, long usernum )
		{
			IQuery qry = ConfigDataAccess._getCategoryForUserQuery;
			// Three user numbers, then the category number, in placeholder order.
			return UtilityMethods.GetSingleResult<dashboardcategory>(this.NewDataContext().Execute(qry, usernum, usernum, usernum, categorynum));
		}

		public bool IsCategoryNameInUse( string categoryname, long categorynum, long usernum )
		{
			// Parameter order matches the query: user number, name, then the excluded category
			// number.
			return this.NewDataContext().ExecuteCount( ConfigDataAccess._isCategoryNameInUse, usernum, categoryname, categorynum ) > 0;
		}

		/// <summary>
		/// Builds WHERE (USERNUM = ? OR CATEGORYNUM IN reachable-subquery), followed by AND
		/// restrictTo when given. Placeholders are the owner user number, then two in the subquery,
		/// then the restriction value.
		/// </summary>
		private static IQuery _getCategorysForUserCompiledQuery( Where restrictTo = null )
		{
			var select = DynamicSelect
				.From<dashboardcategory>()
				.End;
			var shortcircuit_user = Where
				.Column( dashboardcategory.Columns.USERNUM )
				.Equals.Value
				.End;
			var query_user_accessible_category = Where
				.Column( dashboardcategory.Columns.CATEGORYNUM ).InQuery( select_categorynum_from_dashboardcategory_left_outer_join_userxusergroup )
				.End;

			var query = new DynamicQuery();
			query.Add( select );
			query.AddWhereLeftParenthesis();
			query.Add( shortcircuit_user );
			query.Add( query_user_accessible_category, Connector.Or );
			query.AddWhereRightParenthesis();

			if( restrictTo != null )
			{
				query.Add( restrictTo, Connector.And );
			}

			return query.Compile();
		}

		public dashboardcategoryxuser GetUserAccessForCategory( long categorynum, long usernum )
		{
			dashboardcategoryxuser dashboardcategoryxuser = null;

			// Parameters are user number, user number, category number.
			foreach( AggregateDataObject ado in ConfigDataAccess._getCategoryXUserForUserQuery.ExecuteList( this.NewDataOperation(), usernum, usernum, categorynum ) )
			{
				var userAccess = ado.GetDataObject<dashboardcategoryxuser>( null );

				// A direct user row wins at once and ends the scan.
				if( userAccess.usertype == (int)ReportDashboards.DashboardUserType.User )
				{
					// Among group rows, the first one is kept unless a later row carries
					// AddtoDashboard, and each such row replaces the kept one. Example: rows A (no
					// flag), B (flag), C (no flag) give B; if none carries it, A is returned.
					dashboardcategoryxuser = userAccess;
					break;
				}
				else if( ( dashboardcategoryxuser == null ) || ( ( userAccess.flags & (long)ReportDashboards.UsageType.AddtoDashboard ) != 0 ) )
				{
					// Note: AddtoDashboard is MACRO, should only appears as => AddtoDashboard | Read (Which is the only valid combinations of this flag)
					// If ( Read == AddtoDashboard ) 
					// Then use the value from "AddtoDashboard "                      
					dashboardcategoryxuser = userAccess;
				}
			}

			return dashboardcategoryxuser;
		}

		/// <summary>
		/// Same selection through DatabaseContext. A usertype 0 row ends the scan, and otherwise a
		/// row with bit value 256 set replaces the first-seen row.
		/// </summary>
		public dashboardcategoryxuser GetUserAccessForCategory_New( long categorynum, long usernum )
		{
			dashboardcategoryxuser dashboardcategoryxuser = null;
			foreach( dashboardcategoryxuser userAccess in UtilityMethods.GetMultipleResults<dashboardcategoryxuser>( this.NewDataContext().Execute(ConfigDataAccess._getCategoryXUserForUserQuery, new object[]
			{
				usernum, 
				usernum, 
				categorynum
			} ) ) )
			{
				if( userAccess.usertype == 0L )
				{
					dashboardcategoryxuser = userAccess;
					break;
				}
				if( dashboardcategoryxuser == null || ( userAccess.flags & 256L ) != 0L )
				{
					dashboardcategoryxuser = userAccess;
				}
			}
			return dashboardcategoryxuser;
		}

		public IEnumerable<dashboardcategoryxuser> GetAllUserAccessForAllCategories( long usernum )
		{
			IQuery qry = ConfigDataAccess._getAllCategoryXUserQuery;
			// Two user numbers; nulls from the result mapping are dropped.
			return (from dcxu in UtilityMethods.GetMultipleResults<dashboardcategoryxuser>(this.NewDataContext().Execute(qry, new object[]
			{    
				usernum,
				usernum  
			}))
				where dcxu != null
				select dcxu);
		}

		/// <summary>
		/// Same shape as the dashboard access builder, applied to category access rows: (group
		/// member OR (direct user AND user type)), then restrictTo.
		/// </summary>
		private static IQuery _getCategoryXUserQueryCompiledQueryBase( Where restrictTo = null )
		{
			var select = DynamicSelect.Distinct
				.From<dashboardcategoryxuser>()
				.End;
			var joinUserGroup =
				LeftOuterJoin
					.With<userxusergroup>()
					.On
					.Column( userxusergroup.Columns.USERGROUPNUM )
					.Equals
					.Column( dashboardcategoryxuser.Columns.USERNUM )
					.And
					.Column( dashboardcategoryxuser.Columns.USERTYPE )
					.Equals
					.ConstantValue( (int)Module.DashboardUserType.Group )
				.End;

			var whereJoinedUser = Where
				.Column( userxusergroup.Columns.USERNUM )
				.Equals.Value
				.End;

			var wherePureUser = Where
				.Column( dashboardcategoryxuser.Columns.USERNUM )
				.Equals.Value
				.End;

			var whereIsUser = Where
				.Column( dashboardcategoryxuser.Columns.USERTYPE )
				.Equals.ConstantValue( (int)Module.DashboardUserType.User )
				.End;

			var query = new DynamicQuery();

			query.Add( select );
			query.Add( joinUserGroup );
			query.AddWhereLeftParenthesis();
			query.Add( whereJoinedUser );
			query.AddWhereLeftParenthesis();
			query.Add( wherePureUser, Connector.Or );
			query.Add( whereIsUser, Connector.And );
			query.AddWhereRightParenthesis();
			query.AddWhereRightParenthesis();

			if( restrictTo != null )
			{
				query.Add( restrictTo );
			}

			return query.Compile();
		}

		public IEnumerable<dashboardxcategory> GetAllDashboardXAllCategoryForUser( long usernum )
		{
			IQuery qry = ConfigDataAccess._getAllDashboardsXAllCategoriesForUserQuery;
			// Two user numbers fill the shared-dashboard subquery; nulls are dropped.
			return (from dcxu in UtilityMethods.GetMultipleResults<dashboardxcategory>(this.NewDataContext().Execute(qry, new object[]
			{
				usernum, 
				usernum
			}))
				where dcxu != null
				select dcxu);
		}

		public IEnumerable<dashboardxcategory> GetDashboardXAllCategoryForUser( long dashboardnum, long usernum )
		{
			IQuery qry = ConfigDataAccess._getDashboardXAllCategoriesForUserQuery;
			// Two user numbers, then the dashboard number for the restriction.
			return (from dcxu in UtilityMethods.GetMultipleResults<dashboardxcategory>(this.NewDataContext().Execute(qry, new object[]
			{
				usernum, 
				usernum,
				dashboardnum
			}))
				where dcxu != null
				select dcxu);
		}

		public IEnumerable<dashboardxcategory> GetCategoryXAllDashboardForUser( long categorynum, long usernum )
		{
			IQuery qry = ConfigDataAccess._getCategoryXAllDashboardsForUserQuery;
			// Two user numbers, then the category number for the restriction.
			return (from dcxu in UtilityMethods.GetMultipleResults<dashboardxcategory>(this.NewDataContext().Execute(qry, new object[]
			{
				usernum, 
				usernum, 
				categorynum
			}))
				where dcxu != null
				select dcxu);
		}

		/// <summary>
		/// Joins link rows to dashboard and category access rows and keeps links whose dashboard is
		/// shared with the user. Because both joins are inner joins, a link appears only when its
		/// dashboard and its category each have at least one access row. DISTINCT collapses the
		/// repeats these joins produce.
		/// </summary>
		private static IQuery _getDashboardXCategoryForUserCompiledQueryBase( Where restrictTo = null )
		{
			var select = DynamicSelect.Distinct
				.From<dashboardxcategory>()
				.End;
			var joinXUser =
				InnerJoin
					.With<dashboardxuser>()
					.On
					.Column( dashboardxuser.Columns.DASHBOARDNUM )
					.Equals
					.Column( dashboardxcategory.Columns.DASHBOARDNUM )
				.End;
			var joinXCategory =
				InnerJoin
					.With<dashboardcategoryxuser>()
					.On
					.Column( dashboardcategoryxuser.Columns.CATEGORYNUM )
					.Equals
					.Column( dashboardxcategory.Columns.CATEGORYNUM )
				.End;
			var wherePureUser = Where
				.Column( dashboardxuser.Columns.DASHBOARDNUM )
				.InQuery( select_dashboardnum_from_dashboardxuser_left_outer_join_userxusergroup_query )
				.End;


			var query = new DynamicQuery();
			query.Add( select );
			query.Add( joinXUser );
			query.Add( joinXCategory );

			query.AddWhereLeftParenthesis();
			query.Add( wherePureUser );
			query.AddWhereRightParenthesis();

			if( restrictTo != null )
			{
				query.Add( restrictTo, Connector.And );
			}

			return query.Compile();
		}
		#endregion

		#region Manage Dataproviders

		public rptdataprovider GetDataProviderForUser( long dataprovidernum, long usernum )
		{
			IQuery qry = ConfigDataAccess._getDataProviderForUserQuery;
			// Three user numbers fill owner and subquery placeholders, followed by the provider
			// number.
			return UtilityMethods.GetSingleResult<rptdataprovider>(this.NewDataContext().Execute(qry, new object[]
			{
				usernum, 
				usernum, 
				usernum, 
				dataprovidernum
			}));
		}

		public IEnumerable<rptdataprovider> GetAdministrationDataProvider( AdministrationDashboardType type )
		{
			IQuery qry = ConfigDataAccess._getAdministrationDataProviders;
			return UtilityMethods.GetMultipleResults<rptdataprovider>(this.NewDataContext().Execute(qry, (long)type));
		}

		public IEnumerable<rptdataprovider> GetAllDataProvidersForUser( long usernum )
		{
			IQuery qry = ConfigDataAccess._getAllDataProvidersForUserQuery;
			// Three user numbers for the owner test and the reachable-provider subquery.
			return UtilityMethods.GetMultipleResults<rptdataprovider>(this.NewDataContext().Execute(qry, new object[]
			{
				usernum, 
				usernum, 
				usernum
			}));
		}

		public bool IsDataProviderNameInUse( string dataprovidername, long dataprovidernum )
		{
			// The provider number comes first, so the provider being edited is excluded from the
			// name check.
			return this.NewDataContext().ExecuteCount( ConfigDataAccess._isDataProviderNameInUse, dataprovidernum, dataprovidername ) > 0;
		}

		/// <summary>
		/// Always limited to one provider, with an optional extra clause ANDed on. Columns are
		/// ordered by mode, then sequence.
		/// </summary>
		public DataObjectList<rptdataproviderxcols> GetAllDataProviderColumns( long dataprovidernum, WhereClause restrictTo = null )
		{
			var where = new WhereClause();
			where.Add( rptdataproviderxcols.Columns.RPTPROVIDERNUM, dataprovidernum );
			if( restrictTo != null )
			{
				where.Add( restrictTo );
			}
			var order = new OrderClause();
			order.Add( rptdataproviderxcols.Columns.COLUMNMODE );
			order.Add( rptdataproviderxcols.Columns.SEQUENCE );

			return this.GetAll<DataObjectList<rptdataproviderxcols>>( where, order );
		}

		/// <summary>
		/// DynamicQuery counterpart with the same provider filter and ordering.
		/// </summary>
		public IEnumerable<rptdataproviderxcols> GetAllDataProviderColumns_New( long dataprovidernum, IEnumerable<Where> restrictTo = null )
		{
			var where = new List<Where>();
			where.Add( Where
				.Column( rptdataproviderxcols.Columns.RPTPROVIDERNUM )
				.Equals
				.ConstantValue( dataprovidernum )
				.End );
			if( restrictTo != null )
			{
				where.AddRange( restrictTo );
			}
			var order = new List<Order>();
			order.Add( Order.AscendingBy.Column( rptdataproviderxcols.Columns.COLUMNMODE ).End );
			order.Add( Order.AscendingBy.Column( rptdataproviderxcols.Columns.SEQUENCE ).End );

			return this.GetAll_New<rptdataproviderxcols>( where, order );
		}

		public IEnumerable<rptdataproviderprops> GetDataProviderConfigurationProperties( long dataprovidernum )
		{
			IQuery qry = ConfigDataAccess._getDataProviderConfiguration;
			// The single parameter is the provider number; the ordering comes from the static
			// query.
			return UtilityMethods.GetMultipleResults<rptdataproviderprops>(this.NewDataContext().Execute(qry, dataprovidernum));
		}

		public void UpdateRptdataproviderxcolsRptColumnID( string updatedRptColumnID, string rptColumnID, long postImportDataProviderID )
		{
			// Argument order matches the placeholders: new id, old id, then provider number.
			this.NewDataContext().Execute( ConfigDataAccess._updateRptdataproviderxcolsRptColumnID, new object[]
			{
				updatedRptColumnID, 
				rptColumnID, 
				postImportDataProviderID
			} );
		}

		public void UpdateDcrptproviderxcolsRptColumnID( string updatedRptColumnID, string rptColumnID, long dcTemplateFldNum )
		{
			// Argument order matches the placeholders: new id, old id, then template field number.
			this.NewDataContext().Execute( ConfigDataAccess._updateDcrptproviderxcolsRptColumnID, new object[]
			{
				updatedRptColumnID, 
				rptColumnID, 
				dcTemplateFldNum
			} );
		}

		/// <summary>
		/// Builds WHERE (USERNUM = ? OR RPTPROVIDERNUM IN reachable-subquery), followed by AND
		/// restrictTo. Placeholders are the owner user number, then two in the subquery, then the
		/// restriction value.
		/// </summary>
		private static IQuery _getDataProviderForUserCompiledQuery( Where restrictTo = null )
		{
			var select = DynamicSelect
				.From<rptdataprovider>()
				.End;
			var shortcircuit_user = Where
				.Column( rptdataprovider.Columns.USERNUM )
				.Equals.Value
				.End;
			var query_user_accessible_dataprovider = Where
				.Column( rptdataprovider.Columns.RPTPROVIDERNUM ).InQuery( select_dataprovidernum_from_dataproviderxuser_left_outer_join_userxusergroup )
				.End;

			var query = new DynamicQuery();
			query.Add( select );
			query.AddWhereLeftParenthesis();
			query.Add( shortcircuit_user );
			query.Add( query_user_accessible_dataprovider, Connector.Or );
			query.AddWhereRightParenthesis();

			if( restrictTo != null )
			{
				query.Add( restrictTo, Connector.And );
			}

			return query.Compile();
		}

		public rptdataproviderxuser GetUserAccessForDataProvider( long dataprovidernum, long usernum )
		{
			rptdataproviderxuser rptdataproviderxuser = null;

			// Parameters are user number, user number, provider number.
			foreach( AggregateDataObject ado in ConfigDataAccess._getDataProviderXUserQuery.ExecuteList( this.NewDataOperation(), usernum, usernum, dataprovidernum ) )
			{
				var userAccess = ado.GetDataObject<rptdataproviderxuser>( null );

				// A direct user row wins at once. Otherwise the last group row carrying
				// AddtoDashboard is kept, or the first group row if none carries it.
				if( userAccess.usertype == (int)ReportDashboards.DashboardUserType.User )
				{
					rptdataproviderxuser = userAccess;
					break;
				}
				else if( ( rptdataproviderxuser == null ) || ( ( userAccess.flags & (long)ReportDashboards.UsageType.AddtoDashboard ) != 0 ) )
				{
					// Note: AddtoDashboard is MACRO, should only appears as => AddtoDashboard | Read (Which is the only valid combinations of this flag)
					// If ( Read == AddtoDashboard ) 
					// Then use the value from "AddtoDashboard "                      
					rptdataproviderxuser = userAccess;
				}
			}

			return rptdataproviderxuser;
		}

		/// <summary>
		/// Same selection through DatabaseContext, testing usertype 0 and bit value 256.
		/// </summary>
		public rptdataproviderxuser GetUserAccessForDataProvider_New( long dataprovidernum, long usernum )
		{
			rptdataproviderxuser rptdataproviderxuser = null;
			foreach( rptdataproviderxuser userAccess in UtilityMethods.GetMultipleResults<rptdataproviderxuser>( this.NewDataContext().Execute(ConfigDataAccess._getDataProviderXUserQuery, new object[]
			{
				usernum, 
				usernum, 
				dataprovidernum
			} ) ) )
			{
				if( userAccess.usertype == 0L )
				{
					rptdataproviderxuser = userAccess;
					break;
				}
				if( rptdataproviderxuser == null || ( userAccess.flags & 256L ) != 0L )
				{
					rptdataproviderxuser = userAccess;
				}
			}
			return rptdataproviderxuser;
		}

		public IEnumerable<rptdataproviderxuser> GetAllUserAccessForAllDataProviders( long usernum )
		{
			IQuery qry = ConfigDataAccess._getAllDataProviderXUserQuery;
			// Two user numbers; nulls are dropped.
			return (from dpxu in UtilityMethods.GetMultipleResults<rptdataproviderxuser>(this.NewDataContext().Execute(qry, new object[]
			{
				usernum, 
				usernum
			}))
                where dpxu != null
                select dpxu);
		}

		public IEnumerable<DataProviderXUser> GetAllUsersForDataProviderInsecure( long rptprovidernum )
		{
			// Applies no user filter: every access row for the provider is wrapped as it is
			// enumerated.
			IQuery qry =
				Select.From<rptdataproviderxuser>()
					.Where.Column( rptdataproviderxuser.Columns.RPTPROVIDERNUM ).Equals.ConstantValue( rptprovidernum )
				.EndQuery;

			return this.NewDataContext()
				.Execute( qry )
				.Select( dpxu => new DataProviderXUser( dpxu.GetDataObject<rptdataproviderxuser>( null ) ) );
		}

		/// <summary>
		/// Same builder shape as the dashboard and category access queries, over provider access
		/// rows.
		/// </summary>
		private static IQuery _getDataProviderXUserCompiledQueryBase( Where restrictTo = null )
		{
			var select = DynamicSelect.Distinct
				.From<rptdataproviderxuser>()
				.End;
			var joinUserGroup =
				LeftOuterJoin
					.With<userxusergroup>()
					.On
					.Column( userxusergroup.Columns.USERGROUPNUM )
					.Equals
					.Column( rptdataproviderxuser.Columns.USERNUM )
					.And
					.Column( rptdataproviderxuser.Columns.USERTYPE )
					.Equals
					.ConstantValue( (int)Module.DashboardUserType.Group )
				.End;

			var whereJoinedUser = Where
				.Column( userxusergroup.Columns.USERNUM )
				.Equals.Value
				.End;

			var wherePureUser = Where
				.Column( rptdataproviderxuser.Columns.USERNUM )
				.Equals.Value
				.End;

			var whereIsUser = Where
				.Column( rptdataproviderxuser.Columns.USERTYPE )
				.Equals.ConstantValue( (int)Module.DashboardUserType.User )
				.End;

			var query = new DynamicQuery();

			query.Add( select );
			query.Add( joinUserGroup );
			query.AddWhereLeftParenthesis();
			query.Add( whereJoinedUser );
			query.AddWhereLeftParenthesis();
			query.Add( wherePureUser, Connector.Or );
			query.Add( whereIsUser, Connector.And );
			query.AddWhereRightParenthesis();
			query.AddWhereRightParenthesis();

			if( restrictTo != null )
			{
				query.Add( restrictTo );
			}

			return query.Compile();
		}

		public IEnumerable<rptdashboardxprovider> GetAllDashboardXAllDataProvidersForUser( long usernum )
		{
			var query = ConfigDataAccess._getAllDashboardXAllDataProvidersForUserQuery;
			// Four user numbers: two for the reachable-provider subquery, then two for the
			// shared-dashboard subquery.
			return (from dxp in UtilityMethods.GetMultipleResults<rptdashboardxprovider>(this.NewDataContext().Execute(query, new object[]
			{
				usernum, 
				usernum, 
				usernum, 
				usernum
			}))
				where dxp != null
				select dxp);
		}

		public IEnumerable<rptdashboardxprovider> GetDashboardXAllDataProvidersForUser( long dashboardnum, long usernum )
		{
			IQuery qry = ConfigDataAccess._getDashboardXAllDataProvidersForUserQuery;
			// Four user numbers, then the dashboard number for the restriction.
			return (from dxp in UtilityMethods.GetMultipleResults<rptdashboardxprovider>(this.NewDataContext().Execute(qry, new object[]
			{
				usernum, 
				usernum, 
				usernum, 
				usernum, 
				dashboardnum
			}))
				where dxp != null
                select dxp);
		}

		public IEnumerable<rptdashboardxprovider> GetDataProviderXAllDashboardsForUser( long dataprovidernum, long usernum )
		{
			IQuery qry = ConfigDataAccess._getDataProviderXAllDashboardsForUserQuery;
			// Four user numbers, then the provider number for the restriction.
			return (from dxp in UtilityMethods.GetMultipleResults<rptdashboardxprovider>(this.NewDataContext().Execute(qry, new object[]
			{
				usernum, 
				usernum, 
				usernum, 
				usernum, 
				dataprovidernum
			}))
				where dxp != null
                select dxp);
		}

		public IEnumerable<Tuple<IDataProvider, rptdashboardxprovider>> GetAllDataProvidersForItem( long itemnum )
		{
			// The service is resolved once per call. Because Select is deferred,
			// CreateDataProvider runs for each row during enumeration, pairing each built provider
			// with its link row.
			var dpProvider = ReportingDashboardsProvider.GetRequiredService<IDataProviderProvider>();

			IQuery qry = ConfigDataAccess._getAllDataProvidersForItem;
			return this.NewDataContext().Execute( qry, itemnum ).Select( ado => Tuple.Create<IDataProvider, rptdashboardxprovider>(
				dpProvider.CreateDataProvider( DataSourceName, ado.GetDataObject<rptdataprovider>( null ) ),
				ado.GetDataObject<rptdashboardxprovider>( null ) ) );
		}

		/// <summary>
		/// Builds two parenthesised groups: the provider must be reachable, and the dashboard must
		/// be shared or in mode 1. restrictTo is ANDed after them. Placeholder order follows the
		/// groups: two user numbers, two user numbers, then the restriction value.
		/// </summary>
		private static IQuery _getDashboardXDataProviderForUserCompiledQueryBase( Where restrictTo = null )
		{
			var select = DynamicSelect.Distinct
				.From<rptdashboardxprovider>()
				.End;
			var wherePureDataProvider = Where
				.Column( rptdashboardxprovider.Columns.RPTPROVIDERNUM )
				.InQuery( select_dataprovidernum_from_dataproviderxuser_left_outer_join_userxusergroup )
				.End;
			var wherePureUser = Where
				.Column( rptdashboardxprovider.Columns.DASHBOARDNUM )
				.InQuery( select_dashboardnum_from_dashboardxuser_left_outer_join_userxusergroup_query )
				.End;
			var wherePublicDashboard = Where
				.Column( rptdashboardxprovider.Columns.DASHBOARDNUM )
				.InQuery( select_dashboardnum_from_dashboardinfo_where_public )
				.End;

			var query = new DynamicQuery();
			query.Add( select );
			query.AddWhereLeftParenthesis();
			query.Add( wherePureDataProvider );
			query.AddWhereRightParenthesis();
			query.AddWhereLeftParenthesis();
			query.Add( wherePureUser );
			query.Add( wherePublicDashboard, Connector.Or );
			query.AddWhereRightParenthesis();

			if( restrictTo != null )
			{
				query.Add( restrictTo, Connector.And );
			}

			return query.Compile();
		}

		#endregion

		#region External Database

		public bool ValidateExternalDatabase( ExternalDatabaseConfiguration database )
		{
			// Any exception while building or opening the connection returns false instead of
			// propagating.
			try
			{
				Meldanix.Data.Database.OnBaseDatabase externalDatabase =
					DatabaseFactory
						.CreateExternalDatabase( database.DataSourceName, database.UserName, database.Password );
				using( DbConnection connection = externalDatabase.OpenConnection() )
				{
					// True only when the opened connection reports Open; it is disposed on leaving
					// the using.
					return connection.State == ConnectionState.Open;
				}
			}
			catch
			{
				return false;
			}
		}

		public bool IsExternalDatabaseNameInUse( string databasename, long databaseid )
		{
			// Parameters are the id, then the name, so the configuration being edited is not
			// counted.
			return this.NewDataContext().ExecuteCount( ConfigDataAccess._isExternalDatabaseNameInUse, databaseid, databasename ) > 0;
		}

		#endregion

		/// <summary>
		/// Gives session-aware data objects this instance's session. It throws for instances built
		/// from a data source name alone.
		/// </summary>
		protected internal override void OnSessionAttach( ISessionState obj )
		{
			if( this.Session == null )
			{
				throw new InvalidOperationException( "Failed to attach session to data object, session is null" );
			}
			obj.SessionObject = this.Session;
		}

		public IDisposable ObtainSustainedConnection()
		{
			// Forwards to the base implementation; ExecuteCommands wraps both of its phases in
			// this scope.
			return base.ObtainSustainedConnection();
		}

		/// <summary>Executes the given prepared command</summary>
		/// <param name="package"> Prepared commands to execute</param>
		/// <returns>
		/// <see langword="true" /> if all commands successfully executed, <see langword="false" />
		/// if an error occurs.
		/// </returns>
		private static bool ExecuteCommands( CommandHandlerPackage package, ExecuteCommandArgs args )
		{
			// Handlers run in package order. With ContinueOnError, a failure is logged, recorded
			// on the result and the loop continues; otherwise the first exception stops the loop
			// and propagates. It returns false if any handler failed.
			bool flag = false;
			foreach( CommandHandler handler in package )
			{
				try
				{
					Module.Trace.Write( LogLevel.Information, args.Session, new LazyTraceMsg( "Executing command '{0}' (Tag: {1})" , handler.CommandType, handler.CommandTag ) );
					handler.Execute( args );
				}
				catch( Exception ex )
				{
					flag = true;
					if( package.ContinueOnError )
					{
						Module.Trace.Write( ex, 0, "" );
						args.Result.SetError( handler, ex );
					}
					else
						throw;
				}
			}
			return !flag;
		}

		/// <summary>Pre-executes the given prepared command</summary>
		/// <param name="package"> Prepared commands to execute</param>
		/// <param name="args"> Pre-execute args</param><returns>
		/// <see langword="true" /> if all commands successfully pre-executed, <see langword="false" />
		/// if an error occurs.
		/// </returns>
		private static bool PreExecuteCommands( CommandHandlerPackage package, ExecuteCommandArgs args )
		{
			// Same error policy as the execute loop, applied to PreExecute; returning false makes
			// the caller skip execution and leave the transaction uncommitted.
			bool flag = false;
			foreach( CommandHandler handler in package )
			{
				try
				{
					Module.Trace.Write( LogLevel.Trace, args.Session, new LazyTraceMsg( "Pre-executing command '{0}' (Tag: {1})" , handler.CommandType, handler.CommandTag ) );
					handler.PreExecute( args );
				}
				catch( Exception ex )
				{
					flag = true;
					if( package.ContinueOnError )
					{
						Module.Trace.Write( ex, 0, "" );
						args.Result.SetError( handler, ex );
					}
					else
						throw;
				}
			}
			return !flag;
		}

		/// <summary>
		/// Obtains a locking lock so you have exclusive access to the system configuration database.
		/// Dispose of the return value to release the lock.
		/// </summary>
		/// <exception cref="AttainDBMutexException">Thrown if failed to attain the database lock</exception>
		/// <returns>Disposable lock object. Dispose to release lock</returns>
		public static IDisposable ObtainConfigDbMutex( Meldanix.ISession session )
		{
			Module.Trace.Write( LogLevel.Information, session, new LazyTraceMsg( "Acquring database mutex..." ), 1 );

			ICoreAbsLockManagerProvider lockManagerProvider = ReportingDashboardsProvider.GetRequiredService<ICoreAbsLockManagerProvider>();
			// Every caller builds the same generic system-configuration lock key, so all callers
			// contend for one lock.
			var lockable = ReportingDashboardsProvider
				.GetRequiredService<ICoreAbsLockableItemProvider>()
				.CreateLockableItem( session, lockManagerProvider.GetGenericLockKey( -1, (LockType)LockableTypeEnum.SystemConfiguration ) );
			var lockManager = lockManagerProvider.GetLockManager( session );

			// Time spent waiting is measured from here against dbMutexWaitFor.
			var watch = Stopwatch.StartNew();
			IDisposable result;
			// Polls TryObtainLock. Thread.Yield hands the slice to another ready thread, and the
			// 250 ms sleep happens only when none is ready. The loop gives up once more than two
			// minutes have passed, and a null result then throws AttainDBMutexException.
			while( !lockManager.TryObtainLock( lockable, out result ) )
			{
				// Wait 250ms before retrying
				if( !Thread.Yield() )
					Thread.Sleep( 250 );

				// Timeout
				if( watch.ElapsedMilliseconds > dbMutexWaitFor.TotalMilliseconds )
					break;
			}

			// Failed to obtain exclusive access
			if( result == null )
				throw new AttainDBMutexException(
					$"Failed to obtain database mutex for {(LockType)(LockableTypeEnum.SystemConfiguration)} after {dbMutexWaitFor}ms" );

			return result;
		}

		private DatabaseContext NewDataContext()
		{
			// Uses the shared transaction context when one is set, otherwise a fresh context for
			// this call.
			return this.DisposableDbContext?.DatabaseContext ?? new DatabaseContext( this.DataSourceName );
		}

		public DisposableDatabaseContext BeginTransaction()
		{
			// Each call opens a new context on the data source and pairs it with this instance;
			// ExecuteCommands_New relies on it with CommitOnDispose turned off.
			return new DisposableDatabaseContext( new DatabaseContext( this.DataSourceName ), this );
		}

		/// <summary>
		/// The explicit legacy interface members forward straight to the base class.
		/// </summary>
		bool IConfigDataAccessLegacy.Insert<T>( T dataObject )
		{
			return base.Insert<T>( dataObject );
		}

		long IConfigDataAccessLegacy.Update<T>( T dataObject )
		{
			return base.Update<T>( dataObject );
		}

		bool IConfigDataAccessLegacy.Delete<T>( T dataObject )
		{
			return base.Delete<T>( dataObject );
		}
	}
}
#pragma warning restore CS0612 // Type or member is obsolete
#pragma warning restore MSDEV29040 // Obsolete ENUM reference
