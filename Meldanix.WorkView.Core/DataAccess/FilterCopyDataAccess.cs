/*
 * Manages offers in which one user shares a copy of a saved filter with another, and turns an
 * accepted offer into a new filter owned by the recipient. Offers are rmnotificationbaritem rows,
 * and getNotificationBarItem overrides the base mapping so offers whose application has no
 * user-defined filter bar are deleted as they are read.
 * CreateFilterFromCopyFilterNotificationBarItem gives the source filter a new key and copies its
 * view attributes, constraints, entry attributes and sorts in one transaction. It keeps only rows
 * whose dotted address the recipient has rights to, then adds the filter to the bar and clears the
 * user-defined filter cache. GetUnassignedUsers lists possible recipients and flags those who
 * already hold an offer from the current user.
 */
using Meldanix.Types;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.WorkView;
using Schema = FenteLor;
using KeyGenerator = FenteLor.KeyGenerator;
using Meldanix.Logging;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.Core.DataAccess
{
    /// <summary>
    /// Builds on NotificationBarItemDataAccess, which supplies the database contexts, lookups by ID
    /// and deletion of notification bar items used here.
    /// </summary>
    class FilterCopyDataAccess : NotificationBarItemDataAccess, IFilterCopyDataAccess
    {
        #region Fields
        private readonly IApplicationProvider _applicationProvder;
        private readonly IFilterDataAccess _filterDataAccess;
        private readonly IClassProvider _classProvider;
        private readonly IFilterService _filterService;
        private readonly IDottedAddressProvider _dottedAddressProvider;
        private readonly IFilterBarItemService _filterBarItemService;
        private readonly ISecurityResolverFactory _securityResolverFactory;
        private readonly IProviderAccess _providerAccess;

        /// <summary>
        /// Matched against the RMOBJECTTYPE column of rmusergobject in the unassigned-user query
        /// below.
        /// </summary>
        private const int rmObjectKey = 3;

        /// <summary>
        /// Finds distinct non-robot user accounts in the given groups that have an rmusergobject
        /// row of type rmObjectKey. Positional values, in order: the user number to exclude, the
        /// object key that must match, and the list of group numbers. GetUnassignedUsers passes the
        /// current user, the filter's class ID and the current user's groups.
        /// </summary>
        private IQuery _getUnAssignedUserQuery =
            Select.Distinct.From<Schema.useraccount>().LeftOuterJoin<Schema.userxusergroup>().On
            .Column(Schema.userxusergroup.Columns.USERNUM).Equals.Column(Schema.useraccount.Columns.USERNUM)
            .LeftOuterJoin<Schema.rmusergobject>().On
            .Column(Schema.userxusergroup.Columns.USERGROUPNUM).Equals.Column(Schema.rmusergobject.Columns.USERGROUPNUM)
            .Where.Column(Schema.rmusergobject.Columns.RMOBJECTTYPE).Equals.ConstantValue(rmObjectKey)
                .And.Column(Schema.useraccount.Columns.USERNUM).NotEquals.Value
                .And.Column(Schema.useraccount.Columns.USERTYPE).NotEquals.ConstantValue(Meldanix.UserType.Robot)
                .And.Column(Schema.rmusergobject.Columns.RMOBJECTKEY).Equals.Value
                .And.Column(Schema.userxusergroup.Columns.USERGROUPNUM).In.Values
            .EndQuery;

        /// <summary>
        /// This query and the three after it each load one kind of child row of a filter by
        /// FILTERID. The copy method runs them with the source filter's ID.
        /// </summary>
        private IQuery _getViewAttributesQuery =
             Select.From<Schema.rmfilterviewattribute>()
             .Where.Column(Schema.rmfilterviewattribute.Columns.FILTERID).Equals.Value
            .EndQuery;

        private IQuery _getConstraintsQuery =
            Select.From<Schema.rmfilterconstraint>()
            .Where.Column(Schema.rmfilterconstraint.Columns.FILTERID).Equals.Value
           .EndQuery;

        private IQuery _getEntryQuery =
            Select.From<Schema.rmfilterentryattribute>()
            .Where.Column(Schema.rmfilterentryattribute.Columns.FILTERID).Equals.Value
           .EndQuery;

        private IQuery _getSortQuery =
           Select.From<Schema.rmfiltersort>()
           .Where.Column(Schema.rmfiltersort.Columns.FILTERID).Equals.Value
          .EndQuery;

        /// <summary>
        /// Loads every filter-type notification bar item that points at one filter ID, whoever sent
        /// it, so callers must filter by sender themselves.
        /// </summary>
        private IQuery _getNotificationByFilterIDQuery =
           Select.From<Schema.rmnotificationbaritem>()
           .Where.Column(Schema.rmnotificationbaritem.Columns.OBJECTTYPE).Equals.ConstantValue(ObjectType.Filter)
               .And.Column(Schema.rmnotificationbaritem.Columns.OBJECTKEY).Equals.Value
          .EndQuery;
        #endregion

        #region Constructors
        public FilterCopyDataAccess(IDBCommandDataAccess dbCommandDataAccess, 
                                    IApplicationProvider applicationProvider,
                                    IFilterDataAccess filterDataAccess,
                                    IClassProvider classProvider,
                                    IFilterService filterService,
                                    IDottedAddressProvider dottedAddressProvider,
                                    IFilterBarItemService filterBarItemService,
                                    ISecurityResolverFactory securityResolverFactory,
                                    IProviderAccess providerAccess)
            :base(dbCommandDataAccess)
        {
            _applicationProvder = applicationProvider;
            _filterDataAccess = filterDataAccess;
            _classProvider = classProvider;
            _filterService = filterService;
            _dottedAddressProvider = dottedAddressProvider;
            _filterBarItemService = filterBarItemService;
            _securityResolverFactory = securityResolverFactory;
            _providerAccess = providerAccess;
        }
        #endregion

        #region Interface Implementation
        /// <summary>
        /// Opens a fresh database context and writes the offer's data object copy directly, with no
        /// transaction of its own.
        /// </summary>
        public void Insert( string dataSourceName, INotificationBarItem filterCopy)
        {
            DatabaseContext db = GetNewDatabaseContext(dataSourceName);
            db.Insert<Schema.rmnotificationbaritem>(filterCopy.GetDataObjectCopy(), false);
        }

        /// <summary>
        /// Maps an aggregate row that must carry rmnotificationbaritem, useraccount and rmfilter
        /// objects. UserName comes from the aggregate's useraccount real name, and FilterName from
        /// the joined filter. Returns null, after deleting the row, when the application is not
        /// found or has no user-defined filter bar for this session, so callers must expect null.
        /// </summary>
        protected override NotificationBarItem getNotificationBarItem(ISession session, AggregateDataObject ado)
        {
            Schema.rmnotificationbaritem notificationBarItemDO = ado.GetDataObject<Schema.rmnotificationbaritem>();
            IApplication application = _applicationProvder.FromID(session.DataSourceName, notificationBarItemDO.applicationid);
            IFilterBar filterBar = null;

            if (application != null)
            {
                filterBar = application.GetUserDefinedFilterBar(session);
            }

            if (filterBar != null)
            {
                Schema.useraccount userAccountDO = ado.GetDataObject<Schema.useraccount>();
                Schema.rmfilter filterDO = ado.GetDataObject<Schema.rmfilter>();

                return new CopyFilterNotificationBarItem
                {
                    ID = notificationBarItemDO.nbiid,
                    FromUserNum = notificationBarItemDO.fromusernum,
                    ToUserNum = notificationBarItemDO.tousernum,
                    Description = notificationBarItemDO.rmdescription,
                    ObjectType = (ObjectType)notificationBarItemDO.objecttype,
                    ObjectKey = notificationBarItemDO.objectkey,
                    ObjectSubKey = notificationBarItemDO.objectsubkey,
                    CreatedDate = notificationBarItemDO.createddate,
                    FilterName = filterDO.rmfiltername,
                    UserName = userAccountDO.realname,
                    ApplicationID = notificationBarItemDO.applicationid
                };
            }
            else
            {
                // Deleting here means an offer that can no longer be placed on a bar is removed
                // the first time anyone reads it.
                DeleteNotificationBarItem(session.DataSourceName, notificationBarItemDO.nbiid);
                return null;
            }
        }

        /// <summary>
        /// Returns false when the offer is gone, the source filter was deleted, or the class lookup
        /// gives null for this session. Throws InsufficientRightsException when there is no
        /// user-defined filter bar. Returns true only after the copy is committed and placed on the
        /// bar.
        /// </summary>
        public bool CreateFilterFromCopyFilterNotificationBarItem(ISession session, long notificationBarItemId)
        {
            INotificationBarItem notificationBarItem = GetNotificationBarItem(session.DataSourceName, notificationBarItemId);
            if (notificationBarItem == null)
            {
                return false;
            }

            IApplication application = _applicationProvder.FromID(session.DataSourceName, notificationBarItem.ApplicationID);
            IFilterBar filterBar = null;

            if (application != null)
            {
                filterBar = application.GetUserDefinedFilterBar(session);
            }

            if (filterBar != null)
            {
                // The source ID is kept in its own variable because filter.ID is replaced below,
                // while the child queries still need the original.
                long filterID = notificationBarItem.ObjectKey;
                IFilter filter = _filterDataAccess.GetFilterByID(session.DataSourceName, filterID);
                if (filter == null)
                {
                    ErrorViewerWriter.WriteMessage("Cannot accept the filter, it was deleted by the owner.");
                    return false;
                }
                else if (_classProvider.FromID(session, filter.ClassID) == null)
                {
                    ErrorViewerWriter.WriteMessage("Cannot accept the filter, user does not have rights to the class.");
                    return false;
                }

                // The loaded source filter object becomes the new filter: it gets a fresh key from
                // the rmkey generator for the rmfilter table and the accepting user as owner.
                filter.ID = KeyGenerator.GenerateKey<Schema.rmkey>(session.DataSourceName, TableDefinitionManager.GetTableDefinition<Schema.rmfilter>().TableName);
                filter.UserNum = session.User.ID;

                ISecurityResolver securityResolver = _securityResolverFactory.CreateSecurityResolver(session.DataSourceName);
                DatabaseContext db = GetNewDatabaseContext(session.DataSourceName);
                // The filter insert, child row copies and offer deletion come before Commit, so
                // Commit is reached only if every step before it finished without an exception.
                using (DatabaseTransaction transaction = db.BeginTransaction())
                {
                    _filterService.InsertFilter(session, filter);

                    // Each child row is read from the source filter, given a new key and the new
                    // filter ID, then inserted as a new row. For example, a source with three view
                    // attributes, one pointing at an address the recipient cannot see, yields two
                    // copied attributes. The same pattern repeats for constraints, entries and
                    // sorts.
                    IEnumerable<Schema.rmfilterviewattribute> viewAttributes = db.Execute(_getViewAttributesQuery, filterID).Select(o => o.GetDataObject<Schema.rmfilterviewattribute>());
                    foreach (Schema.rmfilterviewattribute viewAttr in viewAttributes)
                    {
                        // The dotted address is built against the copied filter's class, so rights
                        // are checked for the accepting user, not the sender.
                        if (securityResolver.DoesUserHaveRightsToDottedAddress(session, _dottedAddressProvider.CreateDottedAddress(session, filter.Class, viewAttr.dataaddress)))
                        {
                            viewAttr.filterviewattributeid = KeyGenerator.GenerateKey<Schema.rmkey>(session.DataSourceName, TableDefinitionManager.GetTableDefinition<Schema.rmfilterviewattribute>().TableName);
                            viewAttr.filterid = filter.ID;
                            db.Insert<Schema.rmfilterviewattribute>(viewAttr, false);
                        }
                    }

                    IEnumerable<Schema.rmfilterconstraint> constraints = db.Execute(_getConstraintsQuery, filterID).Select(o => o.GetDataObject<Schema.rmfilterconstraint>());
                    foreach (Schema.rmfilterconstraint constraint in constraints)
                    {
                        if (securityResolver.DoesUserHaveRightsToDottedAddress(session, _dottedAddressProvider.CreateDottedAddress(session, filter.Class, constraint.dataaddress)))
                        {
                            constraint.filterconstraintid = KeyGenerator.GenerateKey<Schema.rmkey>(session.DataSourceName, TableDefinitionManager.GetTableDefinition<Schema.rmfilterconstraint>().TableName);
                            constraint.filterid = filter.ID;
                            db.Insert<Schema.rmfilterconstraint>(constraint, false);
                        }
                    }

                    IEnumerable<Schema.rmfilterentryattribute> entries = db.Execute(_getEntryQuery, filterID).Select(o => o.GetDataObject<Schema.rmfilterentryattribute>());
                    foreach (Schema.rmfilterentryattribute entry in entries)
                    {
                        if (securityResolver.DoesUserHaveRightsToDottedAddress(session, _dottedAddressProvider.CreateDottedAddress(session, filter.Class, entry.dataaddress)))
                        {
                            entry.filterentryid = KeyGenerator.GenerateKey<Schema.rmkey>(session.DataSourceName, TableDefinitionManager.GetTableDefinition<Schema.rmfilterentryattribute>().TableName);
                            entry.filterid = filter.ID;
                            db.Insert<Schema.rmfilterentryattribute>(entry, false);
                        }
                    }

                    IEnumerable<Schema.rmfiltersort> sorts = db.Execute(_getSortQuery, filterID).Select(o => o.GetDataObject<Schema.rmfiltersort>());
                    foreach (Schema.rmfiltersort sort in sorts)
                    {
                        if (securityResolver.DoesUserHaveRightsToDottedAddress(session, _dottedAddressProvider.CreateDottedAddress(session, filter.Class, sort.dataaddress)))
                        {
                            sort.filtersortid = KeyGenerator.GenerateKey<Schema.rmkey>(session.DataSourceName, TableDefinitionManager.GetTableDefinition<Schema.rmfiltersort>().TableName);
                            sort.filterid = filter.ID;
                            db.Insert<Schema.rmfiltersort>(sort, false);
                        }
                    }

                    // Removing the offer before Commit means that once the copy is committed the
                    // offer is gone and cannot be accepted a second time.
                    DeleteNotificationBarItem(session.DataSourceName, notificationBarItemId);
                    transaction.Commit();
                }
                // Runs after the transaction, and puts the filter at the end of the bar: with 4
                // existing items the new one gets position 5.
                _filterBarItemService.CreateAndInsert(session, filterBar.ID, filter, filter.Name, filterBar.GetFilterBarItems(session).Count + 1, true);
                // The cache is cleared last so the user-defined filter provider reloads and sees
                // the new filter.
                ClearCacheForNewCustomFilter(session);
                return true;
            }
            else
            {
                throw new InsufficientRightsException("The current user does not have rights to the user defined filter bar.");
            }
        }

        private void ClearCacheForNewCustomFilter(ISession session)
        {
            _providerAccess.FilterProvider.ClearUserDefinedCache(session);
        }

        /// <summary>
        /// Lists users the current user may share the filter with, in query order, each user once,
        /// flagged when this user already sent them an offer for this filter.
        /// </summary>
        public IList<UnassignedUser> GetUnassignedUsers(ISession session, IFilter filter)
        {
            DatabaseContext db = GetNewDatabaseContext(session.DataSourceName);

            // The user's group IDs become the IN list of the query, so only users found through
            // one of these groups are returned.
            List<long> userGroups = new List<long>();
            foreach (Meldanix.IUserGroup ug in session.User.UserGroups)
            {
                userGroups.Add(ug.ID);
            }

            IEnumerable<AggregateDataObject> data = db.Execute(_getUnAssignedUserQuery, session.User.ID, filter.ClassID, new InClauseList(userGroups));
            List<Schema.rmnotificationbaritem> notifications = db.Execute(_getNotificationByFilterIDQuery, filter.ID).Select(o => o.GetDataObject<Schema.rmnotificationbaritem>()).ToList();
            List<UnassignedUser> unassignedUsers = new List<UnassignedUser>();
            List<long> addedUsers = new List<long>();

            // The joins can give one row per matching group, so addedUsers keeps only the first
            // row for each user number.
            foreach (AggregateDataObject o in data)
            {
                Schema.useraccount ua = o.GetDataObject<Schema.useraccount>();

                if (!addedUsers.Contains(ua.usernum))
                {
                    // Only offers sent by the current user count. An offer from someone else to
                    // the same user leaves IsFilterShared false.
                    if (notifications.Where(p => p.fromusernum == session.User.ID && p.tousernum == ua.usernum).Count() == 0)
                    {
                        unassignedUsers.Add(new UnassignedUser()
                        {
                            ID = ua.usernum,
                            Name = string.IsNullOrEmpty(ua.realname) ? ua.username : ua.realname,
                            IsFilterShared = false
                        });
                    }
                    else
                    {
                        unassignedUsers.Add(new UnassignedUser()
                        {
                            ID = ua.usernum,
                            Name = string.IsNullOrEmpty(ua.realname) ? ua.username : ua.realname,
                            IsFilterShared = true
                        });
                    }
                    addedUsers.Add(ua.usernum);
                }
            }
            return unassignedUsers;
        }

        #endregion

        /// <summary>
        /// Adds the filter name and the sender's real name to the base item; getNotificationBarItem
        /// fills both from the joined rmfilter and useraccount rows.
        /// </summary>
        public class CopyFilterNotificationBarItem : NotificationBarItem, ICopyFilterNotificationBarItem
        {
            #region Public Properties
            public string FilterName
            {
                get;
                set;
            }

            public string UserName
            {
                get;
                set;
            }
            #endregion
        }
    } 
}
