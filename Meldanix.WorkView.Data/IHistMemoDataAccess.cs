/*
 * Declares a history memo read by id and two inserts: one through a container, one with a data
 * source name and a row.
 */
using FenteLor;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Data
{
    internal interface IHistMemoDataAccess
    {
        IHistMemo GetHistoryMemo(string dataSourceName, long histMemoId);
        void Insert(IDataObjectContainer<rmhistmemo> memoContainer);
        void Insert(string dataSourceName, rmhistmemo memo);
    }
}
