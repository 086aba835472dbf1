/*
 * Declares a formatted text read by id, insert and update through an rmformattedtext container,
 * and delete by id within a data source.
 */
using FenteLor;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Data
{
    internal interface IFormattedTextDataAccess
    {
        IFormattedText GetFormattedTextByID(string dataSourceName, long memoID);
        void InsertFormattedText(IDataObjectContainer<rmformattedtext> formattedTextContainer);
        void UpdateFormattedText(IDataObjectContainer<rmformattedtext> formattedTextContainer);
        void DeleteFormattedText(string dataSourceName, long id);
    }
}
