/*
 * Reads a column's declared length from a data object type's table definition and returns it as an
 * integer width.
 */
using Meldanix.Data;
using FenteLor;

namespace Meldanix.Core.Media;

/// <summary>
/// Helper methods for media
/// </summary>
public static class MediaUtilities
{
    internal static int GetColumnWidthFromTableDefinition<T>(string columnName) where T : DataObject
    {
        // Passes false to the table definition lookup, then casts the column's length to int.
        return (int)TableDefinitionManager.GetTableDefinition<T>(false).GetColumnDefinition(columnName).ColumnLength;
    }
}
