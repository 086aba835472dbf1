/*
 * Declares object history reads: by object id, by object id and class id, every item, or one item
 * by transaction id and attribute id. It also declares insert through an rmobjecthistory
 * container.
 */
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Data
{
    internal interface IObjectHistoryDataAccess
    {
        ICoreObjectList<IObjectHistory> GetHistoryFor(string dataSourceName,long objectId);
        ICoreObjectList<IObjectHistory> GetHistoryFor(string dataSourceName, long objectId, long classId);
        ICoreObjectList<IObjectHistory> GetAllHistoryItems(string dataSourceName);
        IObjectHistory GetHistoryItemFor(string dataSourceName, long transactionId, long attributeId);
        void Insert(IDataObjectContainer<rmobjecthistory> dataObjectContainer);       
    }
}
