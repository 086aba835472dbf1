/*
 * Reads and changes per-user item list entries in the rmitemlistentry table, such as favorites.
 * Each query is built once per instance as a field. Its positional values must be passed in the
 * order of the query's columns: Set first, then Where. Reads go through the command data access,
 * which builds an ItemListEntry for each row via CreateBusinessObject. Counts, deletes and the
 * class update each run on a new database context, and the Boolean deletes return true when
 * Execute reports more than zero.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView.InterfaceServices.Enumerations;
using Meldanix.WorkView.InterfaceServices.Interfaces;
using Meldanix.Common;
using Meldanix.Data.Database;
using Meldanix.WorkView.Data;
using IItemListEntryDataAccess = Meldanix.WorkView.InterfaceServices.Interfaces.IItemListEntryDataAccess;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.InterfaceServices.Data
{
    internal class ItemListEntryDataAccess : DataAccessBase<rmitemlistentry>, IItemListEntryDataAccess
    {
		#region Fields

        /// <summary>
        /// This is the same instance the base class keeps, which the base's DBCommandDataAccess
        /// property would also return.
        /// </summary>
        private readonly Meldanix.WorkView.Data.IDBCommandDataAccess _dbCommandDataAccess;

        #endregion


        #region Constructors

        public ItemListEntryDataAccess(Meldanix.WorkView.Data.IDBCommandDataAccess dbCommandDataAccess) :
            base(dbCommandDataAccess)
        {
            _dbCommandDataAccess = dbCommandDataAccess;
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Filters by user only and sorts by SEQUENCEID ascending. Within equal sequence values,
        /// entries are ordered by ENTRYDATE with the newest first.
        /// </summary>
        private IQuery _getItemListEntries = Select.From<rmitemlistentry>().Where.Column(rmitemlistentry.Columns.USERNUM).Equals.Value
            .OrderAscendingBy.Column(rmitemlistentry.Columns.SEQUENCEID).OrderDescendingBy.Column(rmitemlistentry.Columns.ENTRYDATE).EndQuery;
        public ICoreObjectList<IItemListEntry> GetItemListEntries(ISession session)
        {
            // Binds session.UserID, while the other session-based methods here bind
            // session.User.ID.
            return _dbCommandDataAccess.GetDataObjects<IItemListEntry>(session.DataSourceName, _getItemListEntries, aggObj => CreateBusinessObject(session.DataSourceName, aggObj), session.UserID);
        }

        /// <summary>
        /// The placeholders, in order, are APPID, USERNUM, RMITEMTYPE and RMLISTTYPE.
        /// </summary>
        private IQuery _getObjectListEntriesForType = Select.From<rmitemlistentry>().Where.Column(rmitemlistentry.Columns.APPID).Equals.Value.And.Column(rmitemlistentry.Columns.USERNUM).Equals.Value.And.Column(rmitemlistentry.Columns.RMITEMTYPE).Equals.Value.And.Column(rmitemlistentry.Columns.RMLISTTYPE).Equals.Value
            .OrderAscendingBy.Column(rmitemlistentry.Columns.SEQUENCEID).OrderDescendingBy.Column(rmitemlistentry.Columns.ENTRYDATE).EndQuery;
        public ICoreObjectList<IItemListEntry> GetObjectListEntriesForType(ISession session, long applicationID, Meldanix.WorkView.InterfaceServices.Enumerations.ItemListType listType)
        {
            // The item type is fixed at 0L, and listType is cast to long. Both fill the RMITEMTYPE
            // and RMLISTTYPE placeholders in that order.
            return _dbCommandDataAccess.GetDataObjects<IItemListEntry>(session.DataSourceName, _getObjectListEntriesForType, aggObj => CreateBusinessObject(session.DataSourceName, aggObj), applicationID, session.User.ID, 0L, (long)listType);
        }

        /// <summary>
        /// Counts ENTRYID values instead of loading the rows.
        /// </summary>
        private IQuery _isObjectAFavorite = Select.Columns(rmitemlistentry.Columns.ENTRYID.SQLCountOf()).From<rmitemlistentry>().Where.Column(rmitemlistentry.Columns.ITEMID).Equals.Value.And.Column(rmitemlistentry.Columns.USERNUM).Equals.Value.And.Column(rmitemlistentry.Columns.RMITEMTYPE).Equals.Value.And.Column(rmitemlistentry.Columns.RMLISTTYPE).Equals.Value.EndQuery;
        public bool IsObjectAFavorite(ISession session, long objectID)
        {
            // A count of one or more means the object is a favorite. The values bind in order to
            // ITEMID, USERNUM, RMITEMTYPE and RMLISTTYPE.
            return GetNewDatabaseContext(session.DataSourceName).ExecuteCount(_isObjectAFavorite, objectID, session.User.ID, ItemListEntryType.Object, ItemListType.Favorites) > 0;
        }


        #endregion


        #region Private Methods

        private IItemListEntry CreateBusinessObject(string dataSourceName, AggregateDataObject aggObj)
        {
            // Checked once per row, because this runs inside the per-row factory callback.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            return new ItemListEntry(dataSourceName, aggObj.GetDataObject<rmitemlistentry>());
        }

        #endregion

        /// <summary>
        /// There is no USERNUM condition, so matching entries are removed for every user of the
        /// application.
        /// </summary>
        private IModifierQuery<rmitemlistentry> _deleteHistoryItemsForApplication = Meldanix.Data.Delete<rmitemlistentry>.Where.Column(rmitemlistentry.Columns.APPID).Equals.Value.And.Column(rmitemlistentry.Columns.RMLISTTYPE).Equals.Value.EndQuery;
        public void DeleteHistoryItemsForApplication(string dataSourceName, long appId)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            // The second value, 0, fills the RMLISTTYPE placeholder. Only rows of this application
            // with list type 0 are deleted.
            GetNewDatabaseContext(dataSourceName).Execute(_deleteHistoryItemsForApplication, appId, 0);
        }

        /// <summary>
        /// Matches on item and item type only, across all users and all list types.
        /// </summary>
        private IModifierQuery<rmitemlistentry> _deleteAllEntriesForItem = Meldanix.Data.Delete<rmitemlistentry>.Where.Column(rmitemlistentry.Columns.ITEMID).Equals.Value.And.Column(rmitemlistentry.Columns.RMITEMTYPE).Equals.Value.EndQuery;
        public bool DeleteAllEntriesForItem(string dataSourceName, ItemListEntryType entryType, long itemId)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            // For example, if an item appears on three users' lists, Execute reports 3 and the
            // method returns true. If no rows match, it returns false.
            return GetNewDatabaseContext(dataSourceName).Execute(_deleteAllEntriesForItem, itemId, (long)entryType) > 0;
        }

        private IModifierQuery<rmitemlistentry> _deleteFavoritesForObject = Meldanix.Data.Delete<rmitemlistentry>.Where.Column(rmitemlistentry.Columns.CLASSID).Equals.Value.And.Column(rmitemlistentry.Columns.ITEMID).Equals.Value.And.Column(rmitemlistentry.Columns.USERNUM).Equals.Value.And.Column(rmitemlistentry.Columns.RMITEMTYPE).Equals.Value.And.Column(rmitemlistentry.Columns.RMLISTTYPE).Equals.Value.EndQuery;
        /// <summary>
        /// The values are bound as classId, objectId, userId, which matches the CLASSID, ITEMID,
        /// USERNUM column order. This differs from the order of the method's own parameters.
        /// </summary>
        public bool DeleteFavoritesForObject(string dataSourceName, long userId, long classId, long objectId)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            ItemListType listType = ItemListType.Favorites;
            ItemListEntryType entryType = ItemListEntryType.Object;
            return GetNewDatabaseContext(dataSourceName).Execute(_deleteFavoritesForObject, classId, objectId, userId, entryType, listType) > 0;
        }

        /// <summary>
        /// The object item type is written into the SQL as a constant, so only two values are
        /// bound: the new CLASSID, then the ITEMID.
        /// </summary>
        private IModifierQuery<rmitemlistentry> _updateObjectsClass = Meldanix.Data.Update<rmitemlistentry>.Set.Column(rmitemlistentry.Columns.CLASSID).Equals.Value.Where.Column(rmitemlistentry.Columns.ITEMID).Equals.Value.And.Column(rmitemlistentry.Columns.RMITEMTYPE).Equals.ConstantValue(ItemListEntryType.Object).EndQuery;
        public long UpdateObjectsClass(string dataSourceName, IObject wvObject)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            DatabaseContext dc = GetNewDatabaseContext(dataSourceName);
            // A null object returns 0 without running the update.
            return wvObject != null ? dc.Execute(_updateObjectsClass, wvObject.ClassID, wvObject.ID) : 0;
        }
    }
}
