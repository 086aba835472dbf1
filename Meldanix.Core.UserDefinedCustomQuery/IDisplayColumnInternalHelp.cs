/*
 * Declares helpers for custom query columns: the available document properties, a query's current
 * display and sort columns, and the column name for a display attribute.
 */
using System.Collections.Generic;
using Meldanix.UserDefinedCustomQuery;

namespace Meldanix.Core.UserDefinedCustomQuery
{
    public interface IDisplayColumnInternalHelp
    {
        IEnumerable<IQueryPropertyWrapper> GetDocumentProperties();

        IEnumerable<IQueryDisplayItem> GetCurrentDisplayColumns(ICustomQuery query);

        IEnumerable<IQueryDisplayItem> GetCurrentSortColumns(ICustomQuery query);

        string GetColumnNameFromAttribute(DisplayItemAttribute attribute);
    }
}
