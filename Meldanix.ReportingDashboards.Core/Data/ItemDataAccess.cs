/*
 * Reads and writes dashboard and report items (dashboardinfo rows), their links to data providers,
 * user sharing rows and per-user layout records in a named data source. Each public method opens a
 * fresh DatabaseContext for the given data source name. It then either inserts or updates a data
 * object directly or runs one of the prebuilt queries below, passing its arguments to the query's
 * value placeholders in the order they appear. Whether a user can see an item is decided by the
 * base query in _getAllItemsForUserCompiledQueryBase together with the dashboardxuser subqueries,
 * which match direct assignment or membership through a user group. Dashboards and reports share
 * one table and are told apart by OBJECTTYPE, where the dashboard filters also accept NULL. Layout
 * blob cleanup reads blob numbers from layout rows, so it must run before those rows are deleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Providers;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using AggregateDataObject = Meldanix.Data.StaticQuery.AggregateDataObject;
using IQuery = Meldanix.Data.StaticQuery.IQuery;
using StaticSelect = Meldanix.Data.StaticQuery.Select;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.ReportingDashboards.Core.Data
{
    /// <summary>
    /// Dashboard Definition DS
    /// </summary>
    public class ItemDataAccess : IItemDataAccess
    {
        /// <summary>
        /// Used only to read the data source's own clock, so that timestamps come from the database
        /// side rather than from the local machine.
        /// </summary>
        private readonly ICoreAbsDataSource _coreAbsDataSource;
        private readonly IDataProviderProvider _dataProviderProvider;

        public ItemDataAccess( ICoreAbsDataSource coreAbsDataSource, IDataProviderProvider dataProviderProvider )
        {
            Guard.VerifyArgumentNotNull( coreAbsDataSource, nameof( coreAbsDataSource ) );
            Guard.VerifyArgumentNotNull( dataProviderProvider, nameof( dataProviderProvider ) );

            _coreAbsDataSource = coreAbsDataSource;
            _dataProviderProvider = dataProviderProvider;
        }

        #region ITEM_METHODS

        /// <summary>
        /// Inserts an item (dashboard/report) 
        /// </summary>
        /// <returns>the ID of the item</returns>
        public long InsertItem( ISession session, string dashboardname, long iconnum, string description, long refreshrate, long flags, long dashboardmode, long objecttype )
        {
            // createdate and lastmodified get the same value, so a newly inserted item always
            // looks unmodified.
            DateTime timeNow = _coreAbsDataSource.GetDataSourceTime( session.DataSourceName );
            
            dashboardinfo insertItem = new dashboardinfo
            {
                createdate = timeNow,
                lastmodified = timeNow,
                dashboardname = dashboardname,
                usernum = session.UserID,
                obblobnum = 0,
                iconnum = iconnum,
                description = description,
                refreshrate = refreshrate,
                flags = flags,
                dashboardmode = dashboardmode,
                objecttype = objecttype
            };

            // dashboardnum is never set in this method; the value read back after Insert is what
            // gets returned as the new item's ID. obblobnum starts at 0 until
            // UpdateLayoutXmlBlobID sets a layout blob.
            NewDataContext( session.DataSourceName ).Insert( insertItem );

            return insertItem.dashboardnum;
        }

        /// <summary>
        /// Links an item to a data provider
        /// </summary>
        /// <param name="dashboardID">the dashboard being linked</param>
        /// <param name="dataProviderID">the dataprovider linked</param>
        public void LinkItemToDataProvider( string dataSourceName, long dashboardID, long dataProviderID, long flags )
        {
            rptdashboardxprovider insertEntry = new rptdashboardxprovider
            {
                dashboardnum = dashboardID,
                rptprovidernum = dataProviderID,
                flags = flags
            };

            NewDataContext( dataSourceName ).Insert( insertEntry );
        }
        
        /// <summary>
        /// Returns the dashboardxuser rows matching a user number and dashboard number
        /// </summary>
        /// <param name="usernum">the user number</param>
        /// <param name="dashboardnum">the dashboard number</param>
        /// <returns>dashboardxuser rows matching the input user number and dashboard number, if any</returns>
        public IEnumerable<dashboardxuser> GetDashboardXUserForUser( string dataSourceName, long usernum, long dashboardnum )
        {
            // The query has three value placeholders: the group-member user, the directly assigned
            // user, then the dashboard number. That is why usernum is passed twice. Results are
            // yielded lazily, so the query runs only when the caller enumerates them.
            var selectResults = NewDataContext( dataSourceName ).Execute( _getDashboardXUserForUserQuery, usernum, usernum, dashboardnum );
            foreach( AggregateDataObject result in selectResults )
            {
                yield return result.GetDataObject<dashboardxuser>();
            }
        }

        public dashboardinfo GetItemByID( string dataSourceName, long itemID, ConfigLockType itemType )
        {
            // The query is built per call from a select on DASHBOARDNUM plus the object type
            // filter. Its only value placeholder is itemID.
            var baseQuery = new DynamicQuery();
            baseQuery.Add( Select.From<dashboardinfo>().End );
            baseQuery.Add(
                Where.Column( dashboardinfo.Columns.DASHBOARDNUM )
                    .Equals.Value
                    .End );
            // Any itemType other than Dashboard is filtered as a report. A Dashboard lookup also
            // matches rows whose OBJECTTYPE is NULL.
            AddObjectTypeToDynamicQuery( baseQuery, itemType );

            var selectResults = NewDataContext( dataSourceName ).Execute( baseQuery.Compile(), itemID );
            // SingleOrDefault returns null when no row matches and throws if more than one row
            // comes back.
            return selectResults.SingleOrDefault()?.GetDataObject<dashboardinfo>();
        }

        public dashboardinfo GetItemForUser( ISession session, long itemID, ConfigLockType itemType )
        {
            var selectResults = NewDataContext( session.DataSourceName );
            long userId = session.User.ID;
            // Both queries start with the three user placeholders of the visibility base query.
            // The report query then takes the object type value and finally the item ID. The
            // dashboard query has no object type placeholder, because its type test is built in
            // with NULL allowed.
            if( itemType == ConfigLockType.Dashboard )
                return UtilityMethods.GetSingleResult<dashboardinfo>( selectResults.Execute( _getDashboardForUserQuery, userId, userId, userId, itemID ) );
            return UtilityMethods.GetSingleResult<dashboardinfo>( selectResults.Execute( _getItemForUserQuery, userId, userId, userId, ObjectTypeConstants.REPORT, itemID ) );
        }

        public IEnumerable<dashboardinfo> GetAllItemsByObjectType( string dataSourceName, long objectType )
        {
            // Only the dashboard and report constants are accepted. Both result sets are limited
            // to DASHBOARDMODE 0 or 1.
            switch( objectType )
            {
                case ObjectTypeConstants.DASHBOARD:
                    return UtilityMethods.GetMultipleResults<dashboardinfo>( NewDataContext( dataSourceName ).Execute( _getAllDashboards ) );
                case ObjectTypeConstants.REPORT:
                    return UtilityMethods.GetMultipleResults<dashboardinfo>( NewDataContext( dataSourceName ).Execute( _getAllReports ) );
                default:
                    // Any other object type, for example a value of 7, ends up here and throws
                    // instead of returning an empty list.
                    throw new ArgumentException( $"Invalid {nameof( objectType )}: " + objectType );
            }
        }

        public IEnumerable<lockkeys> GetAllDashboardLocks( string dataSourceName )
        {
            // Returns every lockkeys row with KEYKEYTYPE 50, whatever the owner or item.
            var results = NewDataContext(dataSourceName).Execute(_getAllDashboardLocks);
            return UtilityMethods.GetMultipleResults<lockkeys>( results );
        }

        public IEnumerable<dashboardinfo> GetUserItemsToModify( ISession session, long? objectType = null )
        {
            var selectResults = NewDataContext( session.DataSourceName );
            long userId = session.User.ID;
            // The query is compiled fresh on every call because its shape depends on objectType.
            // Its two placeholders both take the user ID, for the group match and the direct
            // match. Only items shared through dashboardxuser with ROLETYPE of at least 1 are
            // returned; ownership in dashboardinfo.USERNUM alone does not qualify.
            return UtilityMethods.GetMultipleResults<dashboardinfo>( selectResults.Execute( _getAllItemsForUserToModifyCompiledQueryBase( objectType ), userId, userId ) );
        }

        public dashboardinfo GetAdministrationDashboard( string dataSourceName, AdministrationDashboardType administrationType, OnBaseVersion version )
        {
            // The enum values are cast to long to fill the DASHBOARDTYPE and OBVERSION
            // placeholders, and both must match exactly.
            return UtilityMethods.GetSingleResult<dashboardinfo>( NewDataContext( dataSourceName ).Execute( _getAdministrationDashboard, ( long )administrationType, ( long )version ) );
        }

        public dashboardinfo GetAdministrationDashboard( string dataSourceName, AdministrationDashboardType administrationType )
        {
            // Without a version, every row of that administration type can match. The query orders
            // them by OBVERSION, highest first.
            return UtilityMethods.GetSingleResult<dashboardinfo>( NewDataContext( dataSourceName ).Execute( _getAdministrationDashboardWithoutVersion, ( long )administrationType ) );
        }

        /// <summary>
        /// Returns the user dashboard layout with the givenitem ID for the specified user
        /// </summary>
        /// <param name="itemID">the item ID</param>
        /// <param name="userID">the user ID</param>
        /// <returns>the user dashboard layout with the given item ID for the specified user if exists, otherwise null</returns>
        public userdashboardlayout GetUserDashboardLayout( string dataSourceName, long itemID, long userID )
        {
            var queryResults = NewDataContext( dataSourceName ).Execute( _selectUserDashboardLayoutByDashboardIdUserId, itemID, userID );
            // FirstOrDefault gives null when the user has no saved layout for the item. If more
            // than one row exists, only the first is used.
            return queryResults?.FirstOrDefault()?.GetDataObject<userdashboardlayout>();
        }

        /// <summary>
        /// Updates an existing dashboard
        /// </summary>
        /// <param name="item">the item to update</param>
        /// <returns>the number of rows changed</returns>
        public long UpdateItem( string dataSourceName, dashboardinfo item )
        {
            // The return value is the affected row count, so 0 means no row matched the item's
            // key.
            return NewDataContext( dataSourceName ).Update( item );
        }

        /// <summary>
        /// Updates an existing user dashboard layout
        /// </summary>
        /// <param name="layout">the user dashboard layout to update</param>
        public void UpdateUserDashboardLayout( string dataSourceName, userdashboardlayout layout )
        {
            // The target row is picked by the dashboardnum and usernum already held in layout,
            // baked in as constants. Changing those two fields on the object changes which row is
            // updated, not the row's keys.
            IModifierQuery<userdashboardlayout> updateUserDashboardLayout = Update<userdashboardlayout>.Set.DataObject( layout ).Where.Column( userdashboardlayout.Columns.DASHBOARDNUM ).Equals.ConstantValue( layout.dashboardnum ).And.Column( userdashboardlayout.Columns.USERNUM ).Equals.ConstantValue( layout.usernum ).EndQuery;
            NewDataContext(dataSourceName).Execute(updateUserDashboardLayout);
        }

        /// <summary>
        /// Deletes user dashboard layout blobs for a dashboard
        /// </summary>
        /// <param name="dataSourceName">the dashboard data source name</param>
        /// <param name="dashboardid">the dashboard id</param>
        /// <returns>delete success or failure</returns>
        public bool DeleteUserDashboardLayoutBlobs(string dataSourceName, long dashboardid)
        {
            var context = NewDataContext(dataSourceName);
            var mOBBlobsToDeleteAsList = new List<long>();
            // A single context is used for both the read and the delete. Each layout can
            // contribute up to two blob numbers, the main one and the full-screen one. A value of
            // 0 means no blob and is skipped.
            foreach (AggregateDataObject select in context.Execute(_selectUserDashboardLayoutByDashboardId, dashboardid))
            {
                var userDashboardLayout = select.GetDataObject<userdashboardlayout>();

                if (userDashboardLayout.obblobnum != 0)
                {
                    // For example, layouts with blobs (5, 0) and (7, 9) produce the list 5, 7, 9.
                    // The list is not deduplicated, so a blob shared by two layouts is listed
                    // twice.
                    mOBBlobsToDeleteAsList.Add(userDashboardLayout.obblobnum);
                }
                if (userDashboardLayout.fullscreenblobnum != 0)
                {
                    mOBBlobsToDeleteAsList.Add(userDashboardLayout.fullscreenblobnum);
                }
            }

            // Execute delete only if there are any blob numbers to delete
            var success = !mOBBlobsToDeleteAsList.Any() ||
                context.Execute(_deleteUserLayoutBlob, new InClauseList(mOBBlobsToDeleteAsList)) > 0;

            // The result is true when there was nothing to delete, or when the IN delete removed
            // at least one row. If the layout rows were already deleted, no blob numbers are found
            // and this returns true without removing any blobs.
            return success;
        }

        /// <summary>
        /// Delete all user dashboard layouts for a dashboard
        /// </summary>
        /// <param name="dataSourceName">the dashboard data source name</param>
        /// <param name="itemID">the dashboard id</param>
        /// <returns>rows effected by delete operation</returns>
        public long DeleteUserDashboardLayouts( string dataSourceName, long itemID )
        {
            // Removes the layouts of every user for the dashboard. Their blobs are not touched, so
            // call DeleteUserDashboardLayoutBlobs first to clean them up.
            return NewDataContext(dataSourceName).Execute(_deleteUserLayout, itemID);
        }

        /// <summary>
        /// Delete all user dashboard layouts for a given user
        /// </summary>
        /// <param name="dataSourceName">the dashboard data source name</param>
        /// <param name="itemID">the dashboard id</param>
        /// <param name="userID">the user id</param>
        /// <returns>rows effected by delete operation</returns>
        public long DeleteUserDashboardLayouts(string dataSourceName, long itemID, long userID)
        {
            // Same as the overload above, but limited to one user's layout rows for the dashboard.
            return NewDataContext(dataSourceName).Execute(_deleteUserLayoutByUser, itemID, userID);
        }

        /// <summary>
        /// Updates the lastmodified date of an item in the DB
        /// </summary>
        /// <param name="itemID">the dashboard number</param>
        public void UpdateDashboardModificationDate( string dataSourceName, long itemID )
        {
            DateTime timeNow = _coreAbsDataSource.GetDataSourceTime( dataSourceName );
            // The new time fills the SET placeholder and itemID fills the WHERE placeholder, so
            // the argument order matters. The query only changes rows whose OBJECTTYPE is 0 or
            // NULL; other object types are left as they are.
            NewDataContext(dataSourceName).Execute(_setDashboardLastModified, timeNow, itemID);
        }

        public void UpdateLayoutXmlBlobID( string dataSourceName, long itemID, long layoutXmlBlobID ) 
        {
            // The blob ID comes first because the SET placeholder comes before the WHERE
            // placeholder. Swapping the arguments would write the item ID into OBBLOBNUM.
            NewDataContext(dataSourceName).Execute(_setDashboardLayoutXmlBlobID, layoutXmlBlobID, itemID);
        }

        public static void AddObjectTypeToDynamicQuery( DynamicQuery dynamicQuery, ConfigLockType itemType, Connector connector = Connector.And )
        {
            // Every ConfigLockType other than Dashboard is mapped to the report object type.
            long objectType = itemType == ConfigLockType.Dashboard ? ObjectTypeConstants.DASHBOARD : ObjectTypeConstants.REPORT;
            AddObjectTypeToDynamicQuery( dynamicQuery, objectType, connector );
        }

        public static void AddObjectTypeToDynamicQuery( DynamicQuery dynamicQuery, long objectType, Connector connector = Connector.And )
        {
            // For dashboards the connector joins a parenthesised OBJECTTYPE = value OR OBJECTTYPE
            // IS NULL test, so the OR cannot leak into earlier conditions. Any other type gets a
            // plain equality test.
            if( objectType == ObjectTypeConstants.DASHBOARD )
            {
                // This "OR ... IS NULL" scenario is a statically configured dashboard we ship out-of-box.
                dynamicQuery.Add( Where.BeginScope
                        .Column( dashboardinfo.Columns.OBJECTTYPE ).Equals.ConstantValue( objectType )
                    .End, connector );
                dynamicQuery.Add( Where.Column( dashboardinfo.Columns.OBJECTTYPE ).Is.Null.EndScope
                        .End, Connector.Or );
            }
            else
            {
                dynamicQuery.Add( Where.Column( dashboardinfo.Columns.OBJECTTYPE ).Equals.ConstantValue( objectType )
                        .End, connector );
            }
        }
        #endregion

        #region ITEMS_QUERIES
        /// <summary>
        /// Builds SELECT DISTINCT from dashboardxuser, left-joined to userxusergroup where a
        /// USERTYPE 1 row's USERNUM holds a group number. The filter is (group member = ? OR
        /// (USERNUM = ? AND USERTYPE 0)). DISTINCT collapses the copies produced when the join
        /// matches several group rows for the same dashboardxuser row.
        /// </summary>
        private static IQuery _getDashboardXUserQueryCompiledQueryBase( Where restrictTo = null )
        {
            Select select = Select.Distinct.From<dashboardxuser>().End;
            Join join = LeftOuterJoin.With<userxusergroup>().On
                .Column( userxusergroup.Columns.USERGROUPNUM ).Equals.Column( dashboardxuser.Columns.USERNUM )
                .And.Column( dashboardxuser.Columns.USERTYPE ).Equals.ConstantValue( 1 )
                .End;
            Where whereUserGroup = Where.Column( userxusergroup.Columns.USERNUM ).Equals.Value.End;
            Where whereUserDirect = Where.Column( dashboardxuser.Columns.USERNUM ).Equals.Value.End;
            Where whereUserType = Where.Column( dashboardxuser.Columns.USERTYPE ).Equals.ConstantValue( 0 ).End;

            var dynQry = new DynamicQuery();
            dynQry.Add( select );
            dynQry.Add( join );
            // These nested parentheses keep the OR inside one group, so an appended restrictTo
            // applies to both the group branch and the direct branch.
            dynQry.AddWhereLeftParenthesis();
            dynQry.Add( whereUserGroup );
            dynQry.AddWhereLeftParenthesis();
            dynQry.Add( whereUserDirect, Connector.Or );
            dynQry.Add( whereUserType, Connector.And );
            dynQry.AddWhereRightParenthesis();
            dynQry.AddWhereRightParenthesis();
            if( restrictTo != null )
            {
                dynQry.Add( restrictTo );
            }
            return dynQry.Compile();
        }

        #region ITEMS_QUERIES
        /// <summary>
        /// Adds a third placeholder, the dashboard number, after the two user placeholders of the
        /// base query.
        /// </summary>
        private static readonly IQuery _getDashboardXUserForUserQuery = _getDashboardXUserQueryCompiledQueryBase(Where.Column( dashboardxuser.Columns.DASHBOARDNUM ).Equals.Value.End );
        #endregion

        #region DASHBOARD_QUERIES
        /// <summary>
        /// Returns a dashboard information for the given user
        /// </summary>
        private static readonly IQuery select_dashboardnum_from_dashboardxuser_left_outer_join_userxusergroup_query = StaticSelect
            .Columns( dashboardxuser.Columns.DASHBOARDNUM )
            .From<dashboardxuser>()
            .LeftOuterJoin<userxusergroup>().On
                .Column( userxusergroup.Columns.USERGROUPNUM ).Equals.Column( dashboardxuser.Columns.USERNUM )
                .And.Column( dashboardxuser.Columns.USERTYPE ).Equals.ConstantValue( 1 )
            .Where
                .Column( userxusergroup.Columns.USERNUM ).Equals.Value
                .Or.BeginScope
                    .Column( dashboardxuser.Columns.USERNUM ).Equals.Value
                    .And.Column( dashboardxuser.Columns.USERTYPE ).Equals.ConstantValue( 0 )
                .EndScope
            .EndQuery;
        
        /// <summary>
        /// Returns a dashboard information for the given user
        /// </summary>
        private static readonly IQuery select_dashboardnum_from_dashboardxuser_with_modify_left_outer_join_userxusergroup_query = StaticSelect
            .Columns( dashboardxuser.Columns.DASHBOARDNUM )
            .From<dashboardxuser>()
            .LeftOuterJoin<userxusergroup>().On
                .Column( userxusergroup.Columns.USERGROUPNUM ).Equals.Column( dashboardxuser.Columns.USERNUM )
                .And.Column( dashboardxuser.Columns.USERTYPE ).Equals.ConstantValue( 1 )
            .Where
                .BeginScope
                    .Column( userxusergroup.Columns.USERNUM ).Equals.Value
                    .Or.BeginScope
                        .Column( dashboardxuser.Columns.USERNUM ).Equals.Value
                        .And.Column( dashboardxuser.Columns.USERTYPE ).Equals.ConstantValue( 0 )
                    .EndScope
                .EndScope
                .And.Column( dashboardxuser.Columns.ROLETYPE ).GreaterThanEquals.ConstantValue( 1 )
            .EndQuery;

        /// <summary>
        /// Appends AND ((OBJECTTYPE = dashboard OR OBJECTTYPE IS NULL) AND DASHBOARDNUM = ?) to the
        /// visibility query. The placeholders are therefore user ID three times, then the item ID.
        /// </summary>
        private static readonly IQuery _getDashboardForUserQuery = _getAllItemsForUserCompiledQueryBase(qry =>
        {
            qry.Add(
                    Where.BeginScope.BeginScope
                            .Column( dashboardinfo.Columns.OBJECTTYPE ).Equals.ConstantValue( ObjectTypeConstants.DASHBOARD )
                        .End,
                    Connector.And );
            qry.Add( Where.Column( dashboardinfo.Columns.OBJECTTYPE ).Is.Null.EndScope
                    .End,
                Connector.Or );
            qry.Add(
                    Where.Column( dashboardinfo.Columns.DASHBOARDNUM ).Equals.Value.EndScope
                        .End,
                    Connector.And );
        });
        
        /// <summary>
        /// Admin dashboards are found through rptadmindashboard, joined on DASHBOARDNUM and matched
        /// on both type and version.
        /// </summary>
        private static IQuery _getAdministrationDashboard = StaticSelect
            .From<dashboardinfo>()
            .InnerJoin<rptadmindashboard>().On.Column( dashboardinfo.Columns.DASHBOARDNUM ).Equals.Column( rptadmindashboard.Columns.DASHBOARDNUM )
            .Where
                .Column( rptadmindashboard.Columns.DASHBOARDTYPE ).Equals.Value
                .And.Column( rptadmindashboard.Columns.OBVERSION ).Equals.Value
            .EndQuery;

        /// <summary>
        /// The OBVERSION ordering is the only thing that decides which of several matching versions
        /// comes first.
        /// </summary>
        private static IQuery _getAdministrationDashboardWithoutVersion = StaticSelect
            .From<dashboardinfo>()
            .InnerJoin<rptadmindashboard>().On.Column( dashboardinfo.Columns.DASHBOARDNUM ).Equals.Column( rptadmindashboard.Columns.DASHBOARDNUM )
            .Where
                .Column( rptadmindashboard.Columns.DASHBOARDTYPE ).Equals.Value
            .OrderDescendingBy.Column( rptadmindashboard.Columns.OBVERSION ).EndQuery;

        /// <summary>
        /// Return a dashboard with a specified ID for a user
        /// </summary>
        private static readonly IQuery _getItemForUserQuery = _getAllItemsForUserCompiledQueryBase(qry =>
        {
            // Here the object type is a placeholder rather than a constant, so the caller supplies
            // it between the user IDs and the item ID.
            qry.Add( 
                Where.Column( dashboardinfo.Columns.OBJECTTYPE ).Equals.Value.End,
                Connector.And );
            qry.Add(
                    Where.Column( dashboardinfo.Columns.DASHBOARDNUM ).Equals.Value
                        .End,
                    Connector.And );
        });
        
        /// <summary>
        /// Returns all dashboards in the DB
        /// </summary>
        private static IQuery _getAllDashboards = StaticSelect
            .From<dashboardinfo>()
            .Where.BeginScope
                    .Column( dashboardinfo.Columns.DASHBOARDMODE ).Equals.ConstantValue( 1L )
                    .Or.Column( dashboardinfo.Columns.DASHBOARDMODE ).Equals.ConstantValue( 0L )
                .EndScope
                .And.BeginScope
                    .Column( dashboardinfo.Columns.OBJECTTYPE ).Equals.ConstantValue( ObjectTypeConstants.DASHBOARD )
                    .Or.Column( dashboardinfo.Columns.OBJECTTYPE ).Is.Null
                .EndScope
            .EndQuery;

        /// <summary>
        /// Returns all reports in the DB
        /// </summary>
        private static IQuery _getAllReports = StaticSelect
            .From<dashboardinfo>()
            .Where.BeginScope
                    .Column( dashboardinfo.Columns.DASHBOARDMODE ).Equals.ConstantValue( 1L )
                    .Or.Column( dashboardinfo.Columns.DASHBOARDMODE ).Equals.ConstantValue( 0L )
                .EndScope
                .And.Column( dashboardinfo.Columns.OBJECTTYPE ).Equals.ConstantValue( ObjectTypeConstants.REPORT )
            .EndQuery;

        private static IQuery _getAllDashboardLocks = StaticSelect
            .From<lockkeys>()
            .Where.Column( lockkeys.Columns.KEYKEYTYPE ).Equals.ConstantValue( 50L ).EndQuery;

        /// <summary>
        /// Builds ((USERNUM = ? AND MODE 0) OR MODE 1 OR (DASHBOARDNUM IN shared subquery AND MODE
        /// 0)). An item therefore qualifies if the user owns it in mode 0, if it is in mode 1 for
        /// anyone, or if it is shared with the user in mode 0. The first placeholder is the owner;
        /// the subquery adds two more user placeholders. addRestrictions appends after the outer
        /// scope closes, so its conditions constrain all three branches.
        /// </summary>
        private static IQuery _getAllItemsForUserCompiledQueryBase( Action<DynamicQuery> addRestrictions = null )
        {
            Select select = Select.From<dashboardinfo>().End;
            Where whereOwner = Where.BeginScope.BeginScope
                    .Column( dashboardinfo.Columns.USERNUM ).Equals.Value
                .End;
            Where whereOwnerMode = Where.Column( dashboardinfo.Columns.DASHBOARDMODE ).Equals.ConstantValue( 0L ).EndScope
                .End;
            Where whereMode = Where.Column( dashboardinfo.Columns.DASHBOARDMODE ).Equals.ConstantValue( 1L )
                .End;
            Where whereShared = Where.BeginScope
                    .Column( dashboardinfo.Columns.DASHBOARDNUM ).InQuery( select_dashboardnum_from_dashboardxuser_left_outer_join_userxusergroup_query )
                .End;
            Where whereSharedMode = Where.Column( dashboardinfo.Columns.DASHBOARDMODE ).Equals.ConstantValue( 0L ).EndScope.EndScope
                .End;
            var dynQry = new DynamicQuery();
            dynQry.Add( select );
            dynQry.Add( whereOwner );
            dynQry.Add( whereOwnerMode, Connector.And );
            dynQry.Add( whereMode, Connector.Or );
            dynQry.Add( whereShared, Connector.Or );
            dynQry.Add( whereSharedMode, Connector.And );
            if ( addRestrictions != null )
            {
                addRestrictions( dynQry );
            }
            return dynQry.Compile();
        }
        
        /// <summary>
        /// Only the sharing subquery with ROLETYPE at least 1 decides which items qualify. A
        /// non-null objectType adds an exact OBJECTTYPE match as a constant, which adds no
        /// placeholder.
        /// </summary>
        private static IQuery _getAllItemsForUserToModifyCompiledQueryBase( long? objectType = null )
        {
            var select = Select.From<dashboardinfo>().End;
            var where = Where.Column( dashboardinfo.Columns.DASHBOARDNUM ).InQuery( select_dashboardnum_from_dashboardxuser_with_modify_left_outer_join_userxusergroup_query ).End;
            var dynQry = new DynamicQuery();
            dynQry.Add( select );
            dynQry.Add( where );
            if ( objectType.HasValue )
            {
                var ot = Where.Column( dashboardinfo.Columns.OBJECTTYPE ).Equals.ConstantValue( objectType.Value ).End;
                dynQry.Add( ot, Connector.And );
            }
            return dynQry.Compile();
        }


        #endregion

        #region USERDASHBOARD_QUERIES
        
        /// <summary>
        /// Selects every user's layout row for one dashboard. DeleteUserDashboardLayoutBlobs uses
        /// it to gather blob numbers.
        /// </summary>
        private static readonly IQuery _selectUserDashboardLayoutByDashboardId = StaticSelect
            .From<userdashboardlayout>()
            .Where
            .Column( userdashboardlayout.Columns.DASHBOARDNUM )
            .Equals
            .Value
            .EndQuery;
        

        private static readonly IQuery _selectUserDashboardLayoutByDashboardIdUserId = StaticSelect
            .From<userdashboardlayout>()
            .Where
            .Column( userdashboardlayout.Columns.DASHBOARDNUM )
            .Equals
            .Value
            .And
            .Column( userdashboardlayout.Columns.USERNUM )
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// The single IN placeholder takes an InClauseList of blob numbers. It deletes from the
        /// blob table, not from the layout table.
        /// </summary>
        private static IModifierQuery<userdashboardlayoutblob> _deleteUserLayoutBlob =
            Delete<userdashboardlayoutblob>.Where
                .Column( userdashboardlayoutblob.Columns.OBBLOBNUM ).In.Values
            .EndQuery;

        private static IModifierQuery<userdashboardlayout> _deleteUserLayout =
            Delete<userdashboardlayout>.Where
                .Column( userdashboardlayout.Columns.DASHBOARDNUM ).Equals.Value
            .EndQuery;

        private static IModifierQuery<userdashboardlayout> _deleteUserLayoutByUser =
            Delete<userdashboardlayout>.Where
                .Column( userdashboardlayout.Columns.DASHBOARDNUM ).Equals.Value.And
                .Column( userdashboardlayout.Columns.USERNUM ).Equals.Value
            .EndQuery;

        /// <summary>
        /// The single Value in SET takes the time and the Value in WHERE takes the item number, in
        /// that order.
        /// </summary>
        private static readonly IModifierQuery _setDashboardLastModified = Update<dashboardinfo>.Set.Column( dashboardinfo.Columns.LASTMODIFIED ).Equals.Value
                .Where
                    .BeginScope
                        .Column( dashboardinfo.Columns.OBJECTTYPE ).Equals.ConstantValue( 0L )
                        .Or.Column( dashboardinfo.Columns.OBJECTTYPE ).Is.Null
                    .EndScope
                    .And.Column( dashboardinfo.Columns.DASHBOARDNUM ).Equals.Value
            .EndQuery;

        private static readonly IModifierQuery _setDashboardLayoutXmlBlobID = Update<dashboardinfo>.Set.Column( dashboardinfo.Columns.OBBLOBNUM ).Equals.Value
            .Where
                .Column( dashboardinfo.Columns.DASHBOARDNUM ).Equals.Value
            .EndQuery;
        #endregion

        /// <summary>
        /// Each call builds a new context for the named data source, so separate method calls share
        /// no context state.
        /// </summary>
        private DatabaseContext NewDataContext( string dataSourceName )
        {
            return new DatabaseContext( dataSourceName );
        }
        #endregion
    }
}
