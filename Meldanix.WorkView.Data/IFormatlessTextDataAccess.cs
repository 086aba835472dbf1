/*
 * Declares a formatless text read by id, insert and update through an rmformatlesstext container,
 * and delete by id within a data source.
 */
using FenteLor;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Data
{
    internal interface IFormatlessTextDataAccess
    {
        IFormatlessText GetFormatlessTextByID(string dataSourceName, long memoID);
        void Insert(IDataObjectContainer<rmformatlesstext> formatlessTextContainer);
        void Update(IDataObjectContainer<rmformatlesstext> formatlessTextContainer);
        void Delete(string dataSourceName, long id);
    }
}
