/*
 * Declares a memo read by id, insert and update through an rmmemo container, and delete by id.
 */
using FenteLor;

namespace Meldanix.WorkView.Data
{
    internal interface IMemoDataAccess
    {
        IMemo GetMemoByID(string dataSourceName, long memoID);
        void Insert(IDataObjectContainer<rmmemo> memoContainer);
        void Update(IDataObjectContainer<rmmemo> memoContainer);
        void Delete(string dataSourceName, long id);
    }
}
