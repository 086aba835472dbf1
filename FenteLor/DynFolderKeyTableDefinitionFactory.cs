/*
 * Builds the table definition for one numbered folder key table. The key type's datatype code
 * picks a template record type, and the template's registered definition is copied under the name
 * "folderkey" or "folderxkey" followed by the instance id. Some types then get Char columns of the
 * key length, or a fixed precision. If the copied definition has indexes, they are renamed from
 * the new table name and the digits of their old names.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Meldanix.Data;

namespace FenteLor
{
    static class DynFolderKeyTableDefinitionFactory
    {
        /// <summary>
        /// Codes compared against keytypetable.datatype. Currency2 and Decimal2 share one template
        /// and the "folderxkey" name root. Codes not listed here match no case.
        /// </summary>
        private enum KeywordDataType : long
        {
            LargeInt = 1,
            Currency2 = 2,
            Currency = 3,
            Date = 4,
            Float = 5,
            ShortInt = 6,
            DateTime = 9,
            Text = 10,
            Decimal = 11,
            Decimal2 = 12,
            Char = 13
        }

        /// <summary>
        /// Builds the table and columns first, because index renaming needs the final table name.
        /// Renaming is skipped when the copied template has no indexes.
        /// </summary>
        internal static TableDefinition Create(keytypetable keyTypeTable, long instanceId)
        {
            var tableDefinition = createTableAndColumns(keyTypeTable.datatype, keyTypeTable.keytypelen, instanceId);
            // folderkey have no indexes - dranerelEngine expects folderkeyN to have no indexes as it doesn't create them
            var shouldUpdateIndexes = tableDefinition.Indexes.Length > 0;
            if (shouldUpdateIndexes)
            {
                updateIndexNames(keyTypeTable.datatype, tableDefinition);
            }
            return tableDefinition;
        }

        /// <summary>
        /// Returns null for any datatype code that no case matches. Column positions 1 and 3 are
        /// replaced by index, so these cases rely on the template's column order.
        /// </summary>
        static Meldanix.Data.TableDefinition createTableAndColumns(long dataType, long length, long instanceId)
        {
            Meldanix.Data.TableDefinition tableDefinition = null;
            var folderKeyTableNameRoot = "folderkey";
            switch (dataType)
            {
                case (long)KeywordDataType.LargeInt:
                    tableDefinition = create<folderkeyitembig>(folderKeyTableNameRoot, instanceId);
                    break;
                case (long)KeywordDataType.Currency:
                    tableDefinition = create<folderkeyitemcurr>(folderKeyTableNameRoot, instanceId);
                    break;
                case (long)KeywordDataType.Date:
                    tableDefinition = create<folderkeyitemdate>(folderKeyTableNameRoot, instanceId);
                    break;
                case (long)KeywordDataType.Float:
                    tableDefinition = create<folderkeyitemfloat>(folderKeyTableNameRoot, instanceId);
                    break;
                case (long)KeywordDataType.ShortInt:
                    tableDefinition = create<folderkeyitemsmall>(folderKeyTableNameRoot, instanceId);
                    break;
                case (long)KeywordDataType.DateTime:
                    tableDefinition = create<folderkeyitemtod>(folderKeyTableNameRoot, instanceId);
                    break;
                case (long)KeywordDataType.Text:
                    tableDefinition = create<folderkeyitemchar2>(folderKeyTableNameRoot, instanceId);
                    // The template's column 1 is replaced by a Char column whose length comes from
                    // the key type's keytypelen.
                    var columnShouldBeCaseSensitive = createColumn("keyvaluechar", "_keyvaluechar", length);
                    tableDefinition.Columns[1] = columnShouldBeCaseSensitive;
                    break;
                case (long)KeywordDataType.Decimal:
                    tableDefinition = create<folderkeyitemcurr2>(folderKeyTableNameRoot, instanceId);
                    // Fixes column 1 at precision 20 and scale 2.
                    tableDefinition.Columns[1].SetPrecisionAndScale(20, 2);
                    break;
                case (long)KeywordDataType.Char:
                    tableDefinition = create<folderkeyitemcharcs>(folderKeyTableNameRoot, instanceId);
                    // Both key value columns are rebuilt at the same key length: position 1 as
                    // keyvaluechar and position 3 as keyvaluecharcs.
                    var caseSensitiveColumn = createColumn("keyvaluechar", "_keyvaluechar", length);
                    tableDefinition.Columns[1] = caseSensitiveColumn;
                    var columnShouldNotBeCaseSensitive = createColumn("keyvaluecharcs", "_keyvaluecharcs", length);
                    tableDefinition.Columns[3] = columnShouldNotBeCaseSensitive;
                    break;
                case (long)KeywordDataType.Currency2:
                case (long)KeywordDataType.Decimal2:
                    tableDefinition = create<folderkeyitemchar>("folderxkey", instanceId);
                    break;
            }

            return tableDefinition;
        }

        /// <summary>
        /// Makes a plain, non-key Char column of the given length, mapped to the given property
        /// name.
        /// </summary>
        static ColumnDefinition createColumn(string columnName, string @field, long length)
        {
            ColumnDefinition columnDefinition = new ColumnDefinition(columnName, DataType.Char, length);
            columnDefinition.Property = @field;
            columnDefinition.IsPrimary = false;
            columnDefinition.IsIdentity = false;
            columnDefinition.MaxNumKey = 0;
            return columnDefinition;
        }

        /// <summary>
        /// For example, root "folderkey" with instanceId 42 gives "folderkey42". The name is
        /// formatted with the invariant culture, so it has no culture-specific digits or
        /// separators. Columns, indexes, space, object type and schema are passed straight from T's
        /// registered definition.
        /// </summary>
        static Meldanix.Data.TableDefinition create<T>(string tableNameRoot, long instanceId) where T : class
        {
            var baseTableDefinition = TableDefinitionManager.GetTableDefinition<T>();
            return new Meldanix.Data.TableDefinition(
                tableNameRoot + instanceId.ToString(CultureInfo.InvariantCulture),
                baseTableDefinition.Columns,
                baseTableDefinition.Indexes,
				baseTableDefinition.DbSpace, baseTableDefinition.DataObjectType,
				baseTableDefinition.SchemaName);
		}

        static void updateIndexNames(long dataType, TableDefinition tableDefinition)
        {
            var removeNonNumericCharsRegex = new System.Text.RegularExpressions.Regex("[^0-9]");
            foreach (var index in tableDefinition.Indexes)
            {
                // Keeps only the digits of the old name: a name containing "12" yields "12".
                var numberFromExistingName = removeNonNumericCharsRegex.Replace(index.IndexName, System.String.Empty);
                if (dataType == (long)KeywordDataType.Decimal || dataType == (long)KeywordDataType.Text)
                {
                    // For Decimal and Text the first digit is dropped, so "12" becomes "2". This
                    // needs at least one digit in the name, or Remove throws. Table "folderkey42"
                    // then gives index "folderkey422" here, and "folderkey4212" for other types.
                    numberFromExistingName = numberFromExistingName.Remove(0, 1); // remove 2
                }
                index.IndexName = tableDefinition.TableName + numberFromExistingName;
            }
        }
    }
}
