/*
 * Default factory that gives each caller a new MergeItemsDataAccess bound to the named data
 * source.
 */
namespace Meldanix.Core
{
    internal class MergeItemDataAccessFactory : IMergeItemDataAccessFactory
    {
        public IMergeItemDataAccess Create(string dataSourceName)
        {
            return new MergeItemsDataAccess(dataSourceName);
        }
    }
}
