/*
 * Packs a client filter query result into a "ScriptResultElement" that holds two lists. The first
 * lists the columns the client added, each with its display name and attribute type. The second
 * lists every cell whose value was modified, addressed by row position and column name, so only
 * changed cells are sent, not whole rows.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Serializers
{
    using Meldanix.Public;
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    internal class ClientFilterQueryResultItemListSerializer : IElementSerializer<ClientFilterQueryResultItemList>
    {
        public Element Serialize(ClientFilterQueryResultItemList item)
        {
            var addedColumns = item.GetAddedColumns();
            var serializedList = new Element("ScriptResultElement");

            // serialize the column names
            var columnList = new ElementList("Columns");
            foreach (var column in addedColumns)
            {
                var serializedCustomColumn = new Element("Column");
                serializedCustomColumn.SetProperty("displayName", column.Key);
                serializedCustomColumn.SetProperty("type", column.Value);

                columnList.Add(serializedCustomColumn);
            }

            serializedList.SetProperty("AddedColumns", columnList);

            // Rows are counted in enumeration order from 0, and the count advances even for rows
            // with no changes, so a change in the third row is reported as row 2.
            var rowIndex = 0;
            var modifiedCells = new ElementList("ModifiedCells");
            foreach (var row in item)
            {
                foreach (var column in row.GetModifiedColumnValues())
                {
                    var columnValue = new Element("Cell");
                    columnValue.SetProperty("row", rowIndex);
                    columnValue.SetProperty("columnName", column.ColumnName);

                    object newColumnValue;
                    // The column's type is looked up in the added-column map by its name. Date and
                    // DateTime cells must hold a DateTime, which is cast and sent as an epoch
                    // number.
                    if (addedColumns[column.ColumnName] == AttributeType.DateTime ||
                        addedColumns[column.ColumnName] == AttributeType.Date)
                    {
                        newColumnValue = Utility.DateTimeToEpoch((System.DateTime)column.ColumnValue);
                    }
                    else
                    {
                        newColumnValue = column.ColumnValue;
                    }

                    columnValue.SetProperty("columnValue", newColumnValue);

                    modifiedCells.Add(columnValue);
                }

                rowIndex++;
            }

            serializedList.SetProperty("ModifiedCells", modifiedCells);

            return serializedList;
        }
    }
}
