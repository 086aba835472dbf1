/*
 * Declares a text read by id, insert and update through an rmtext container, and delete by id.
 */
using FenteLor;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Data
{
    internal interface ITextDataAccess
    {
        IText GetTextByID(string dataSourceName, long textId);
        void Insert(IDataObjectContainer<rmtext> textContainer);
        void Update(IDataObjectContainer<rmtext> textContainer);
        void Delete(string dataSourceName, long id);
    }
}
