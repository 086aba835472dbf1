using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;

namespace Meldanix.WorkView.Core.DataAccess
{
    /// <summary>
    /// Data access for the Notification Bar
    /// </summary>
    internal class NotificationBarItemDataAccess : DataAccessBase
    {
        #region Private members

        private readonly Meldanix.WorkView.Data.IDBCommandDataAccess _dbCommandDataAccess;
        private IQuery _notificationBarItemsQuery;
        private IModifierQuery _deleteNotificationBarItemQuery;

        #endregion
        #region Protected/Internal members

        /// <summary>
        /// Gets the db command
        /// </summary>
        protected Meldanix.WorkView.Data.IDBCommandDataAccess IDBCommandDataAccess
        {
            get { return _dbCommandDataAccess; }
        }

        #endregion

        /// <summary>
        /// Normal ctor
        /// </summary>
        public NotificationBarItemDataAccess(Meldanix.WorkView.Data.IDBCommandDataAccess dbCommandDataAccess)
        {
            // The left outer joins keep items that have no matching sender or filter. The where
            // clause on the joined user type drops rows whose sender is a System user, and keeps
            // rows with no matching sender, whose user type is null.
            _notificationBarItemsQuery = Select.Columns(rmnotificationbaritem.Columns.All, useraccount.Columns.All, rmfilter.Columns.All)
                .From<rmnotificationbaritem>().LeftOuterJoin<useraccount>()
                .On.Column(rmnotificationbaritem.Columns.FROMUSERNUM).Equals.Column(useraccount.Columns.USERNUM)
                .LeftOuterJoin<rmfilter>()
                .On.Column(rmnotificationbaritem.Columns.OBJECTKEY).Equals.Column(rmfilter.Columns.FILTERID)
                .Where.Column(rmnotificationbaritem.Columns.TOUSERNUM).Equals.Value
                .And.BeginScope.Column(useraccount.Columns.USERTYPE).NotEquals.ConstantValue(UserType.System)
                .Or.Column(useraccount.Columns.USERTYPE).Is.Null.EndScope
                .EndQuery;

            // Removes at most the one row whose NBIID equals the supplied value.
            _deleteNotificationBarItemQuery = Delete<rmnotificationbaritem>.Where.Column(rmnotificationbaritem.Columns.NBIID).Equals.Value.EndQuery;
            _dbCommandDataAccess = dbCommandDataAccess;
        }

        /// <summary>
        /// Delete the Notification Bar Item that matches the input parameter
        /// </summary>
        public void DeleteNotificationBarItem(string dataSourceName, long id)
        {
            var context = GetNewDatabaseContext(dataSourceName);
            // A missing id deletes no rows.
            context.Execute(_deleteNotificationBarItemQuery, id);
        }

        public void Insert(string dataSourceName, System.Collections.Generic.IEnumerable<INotificationBarItem> list)
        {
            var context = GetNewDatabaseContext(dataSourceName);
            // All inserts share one transaction, so the batch is committed together. If an
            // exception escapes before Commit, disposing the transaction leaves the batch
            // uncommitted.
            using (var trans = context.BeginTransaction())
            {
                foreach (var item in list)
                {
                    // A new key is generated for every item and written back onto it, which
                    // overwrites any ID the caller had set. Keys drawn before a failure stay
                    // assigned to the items.
                    item.ID = KeyGenerator.GenerateKey<rmkey>(dataSourceName, TableDefinitionManager.GetTableDefinition<rmnotificationbaritem>().TableName);

                    // What gets inserted is a copy of the item's data object, taken after its ID
                    // is set so the row carries the new key.
                    context.Insert(item.GetDataObjectCopy());
                }
                // Reached only when every item has been inserted; an empty list commits an empty
                // transaction.
                trans.Commit();
            }
        }

        /// <summary>
        /// Gets the List of INotificationBarItems for the given user
        /// </summary>
        public ICoreObjectList<INotificationBarItem> GetNotificationBarItems(ISession session, long userId)
        {
            // Row mapping goes through the virtual getNotificationBarItem, so a subclass can
            // change how items are built.
            Func<AggregateDataObject, INotificationBarItem> func = (aggObj) => this.getNotificationBarItem(session, aggObj);
            // userId fills the TOUSERNUM placeholder, so this returns items addressed to that
            // user.
            return _dbCommandDataAccess.GetDataObjects<INotificationBarItem>(session.DataSourceName, _notificationBarItemsQuery, func, userId);
        }

        /// <summary>
        /// Get a NotificationBarItem by Id
        /// </summary>
        public INotificationBarItem GetNotificationBarItem(string dataSourceName, long id)
        {
            // Unlike the list query, this lookup by id has no joins and no filter on the sender's
            // user type.
            Func<rmnotificationbaritem, INotificationBarItem> func = (dObj) => new NotificationBarItem(dObj);
            return _dbCommandDataAccess.FromID<INotificationBarItem, rmnotificationbaritem>(dataSourceName, id, func);
        }

        #region Protected methods

        /// <summary>
        /// Gets a new NotificationBarItem
        /// </summary>
        protected virtual NotificationBarItem getNotificationBarItem(ISession session, AggregateDataObject ado)
        {
            // Only the rmnotificationbaritem part of the aggregate row is used; the joined user
            // account and filter columns are ignored here.
            var dObj = ado.GetDataObject<rmnotificationbaritem>();
            return new NotificationBarItem()
            {
                ID = dObj.nbiid,
                FromUserNum = dObj.fromusernum,
                ToUserNum = dObj.tousernum,
                Description = dObj.rmdescription,
                ObjectType = (ObjectType)dObj.objecttype,
                ObjectKey = dObj.objectkey,
                ObjectSubKey = dObj.objectsubkey,
                CreatedDate = dObj.createddate,
                ApplicationID = dObj.applicationid
            };
        }
        #endregion
    }
}
