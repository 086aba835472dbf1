/*
 * Declares object history reads: per object ID, optionally narrowed by class ID.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IObjectHistoryProvider
    {
        ICoreObjectList<IObjectHistory> GetHistoryFor(string dataSourceName, long objectId);
        ICoreObjectList<IObjectHistory> GetHistoryFor(string dataSourceName, long objectId, long classId);
        /// <summary>
        /// Returns one item, located by both a transaction ID and an attribute ID.
        /// </summary>
        IObjectHistory GetHistoryItemFor(string dataSourceName, long transactionId, long attributeId);
    }
}
