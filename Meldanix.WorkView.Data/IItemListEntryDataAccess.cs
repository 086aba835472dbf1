using FenteLor;

namespace Meldanix.WorkView.Data
{
    /// <summary>
    /// CRUD access for item list entries.
    /// </summary>
    public interface IItemListEntryDataAccess
    {
        void Insert(IDataObjectContainer<rmitemlistentry> objectContainer);
        void Update(IDataObjectContainer<rmitemlistentry> objectContainer);
        void Delete(string dataSourceName, long id);
        /// <summary>
        /// Deletes all entries in RMItemListEntry associated with given item id and type.
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <param name="entryType">ex. ItemListEntryType.Visibility, ItemListEntryType.Exclude, etc.</param>
        /// <param name="itemId">Id of the item (view, filter, label, etc).</param>
        /// <returns>true if delete succeeds, false if delete fails</returns>
        bool DeleteAllEntriesForItem(string dataSourceName, ItemListEntryType entryType, long itemId);
        /// <summary>
        /// Updates the stored class of the given object and returns a long result.
        /// </summary>
        long UpdateObjectsClass(string dataSourceName, IObject wvObject);
    }
}
