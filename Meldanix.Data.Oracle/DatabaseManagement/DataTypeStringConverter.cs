/*
 * Declares the contract for mapping column definitions to Oracle type strings and back, plus a
 * shared text-length threshold.
 */
#nullable enable
namespace Meldanix.Data.Oracle.DatabaseManagement
{
    internal abstract class DataTypeStringConverter
    {
        internal abstract string? ConvertToString(ColumnDefinition columnDefinition);
        
        internal abstract DataType GetDataType(string dataTypeAsString, int precision, int scale);
        internal const int MIN_TEXT_LENGTH = 64000;
    }
}
