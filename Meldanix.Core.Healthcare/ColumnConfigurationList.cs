/*
 * A typed list of column settings that converts itself into sort columns, one per entry, in list
 * order.
 */
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Healthcare
{
    public class ColumnConfigurationList : DataObjectList<ColumnConfiguration>
    {
        public SortColumnList AsSortColumnList()
        {
            var sortColumnList = new SortColumnList();
            // Order is kept, so a list from GetColumnConfigurationForDefaultSort gives sort keys
            // in ascending DefaultSortSequence.
            foreach (var columnConfiguration in this)
            {
                SortColumn sortColumn;
                // Keyword columns sort by KeywordTypeID and the others by chart metadata field;
                // both take their direction from the default sort direction flag.
                if (columnConfiguration.IsKeyword)
                {
                    sortColumn = new SortColumn
                                     {
                                         KeywordTypeID = columnConfiguration.KeywordTypeID,
                                         IsAscending = columnConfiguration.IsDefaultSortSequenceAscending
                                     };
                }
                else
                {
                    sortColumn = new SortColumn
                    {
                        Field = columnConfiguration.ChartMetaDataType,
                        IsAscending = columnConfiguration.IsDefaultSortSequenceAscending
                    };
                }
                sortColumnList.Add(sortColumn);
            }
            return sortColumnList;
        }
    }
}
