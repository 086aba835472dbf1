/*
 * Changes item list entries in a named data source through two prebuilt modifier queries. One
 * deletes the entries for an item of a given entry type; the other rewrites the class ID on an
 * object's DataWindow entries. Each call runs on a new database context and works from the
 * affected row count.
 */
using Schema = FenteLor;
using Meldanix.Common;
using Meldanix.WorkView.Data;
using Meldanix.Data;
using Guard = Meldanix.Common.Guard;
using static FenteLor.rmitemlistentry;

namespace Meldanix.WorkView.Core.DataAccess
{
	/// <summary>
	/// Provides data access for <see cref="IItemListEntry"/>.
	/// </summary>
	internal class ItemListEntryDataAccess : DataAccessBase<Schema.rmitemlistentry>, IItemListEntryDataAccess
	{
		private IModifierQuery _deleteAnItemListEntry = Delete<Schema.rmitemlistentry>.Where.Column(Columns.ITEMID)
		                                                                              .Equals.Value
		                                                                              .And.Column(Columns.RMITEMTYPE)
		                                                                              .Equals.Value
		                                                                              .EndQuery;

		/// <summary>
		/// The entry type is fixed to DataWindow inside the query, so entries of other types for
		/// the same item ID are left unchanged by UpdateObjectsClass.
		/// </summary>
		private IModifierQuery _updateClassId = Update<Schema.rmitemlistentry>.Set
		                                                                      .Column(Columns.CLASSID)
		                                                                      .Equals.Value
		                                                                      .Where.Column(Columns.ITEMID)
		                                                                      .Equals.Value
		                                                                      .And.Column(Columns.RMITEMTYPE)
		                                                                      .Equals.ConstantValue(ItemListEntryType.DataWindow)
		                                                                      .EndQuery;

		///<summary>
		///Creates and instance of ItemListEntryDataAccess.
		///</summary>
		public ItemListEntryDataAccess(IDBCommandDataAccess dbCommandDataAccess)
			: base(dbCommandDataAccess)
		{ }

    /// <summary>
    /// Deletes all occurrences of an item in the ItemListEntry table of the specified type.
    /// </summary>
    public bool DeleteAllEntriesForItem(string dataSourceName, ItemListEntryType entryType, long itemId)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
      // Arguments follow the order of the query's value slots: the item ID for ITEMID, then the
      // enum converted to long for RMITEMTYPE.
      long rowsAffected = GetNewDatabaseContext(dataSourceName).Execute(_deleteAnItemListEntry,itemId, (long) entryType);
      
      // Reports whether anything was removed; zero rows, such as an item with no entries of that
      // type, yields false.
      return (rowsAffected > 0);
    }

		public long UpdateObjectsClass(string dataSourceName, IObject wvObject)
		{
      Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
      // The object's ClassID fills the Set value and its ID the ITEMID condition; the raw count is
      // returned, so 0 means no DataWindow entry matched that item.
      var rowsAffected = GetNewDatabaseContext(dataSourceName)
															    .Execute(_updateClassId, wvObject.ClassID, wvObject.ID);
			return rowsAffected;
		}
	}
}
