/*
 * Reads all merge items of one data source as a MergeItemList, through a data operation from
 * DataAccessBase set up with that data source name.
 */
using Meldanix.Data.Legacy;
namespace Meldanix.Core
{
    internal class MergeItemsDataAccess : DataAccessBase, IMergeItemDataAccess
    {
        string _datasourceName = string.Empty;
        public MergeItemsDataAccess(string datasourceName) : base(datasourceName)
        {
            _datasourceName = datasourceName;
        }

        public MergeItemList GetAllMergeItems()
        {
            return NewDataOperation().SelectList<MergeItemList>();
        }
        
    }
}
