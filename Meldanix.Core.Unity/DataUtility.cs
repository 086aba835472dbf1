/*
 * Looks up the stored lengths of text columns in several tables and splits long strings into
 * chunks for storage. SplitLargeString checks its arguments and returns nothing for empty text.
 * Otherwise it picks a splitting strategy from the cached properties of the named datasource:
 * Unicode databases are split by character count in splitLargeStringForUnicodeDB, and others go to
 * StringUtils.SliceByBytes. No state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.Database;
using FenteLor;

namespace Meldanix.Core.Unity
{
    public static class DataUtility
    {
        /// <summary>
        /// Each out value is the ColumnLength of one column's definition from
        /// TableDefinitionManager, so callers get the limits the table definitions declare; a table
        /// is looked up again for every column read from it.
        /// </summary>
        public static void GetTextFieldLengths(out long fileName, out long projVerComments, out long projName, out long projDescription, out long operationName, out long connStrName, out long connStrValue, out long connStrDesc, out long configItemName, out long configItemValue, out long configItemDesc, out long clientDisplayName, out long clientDisplayHelpText)
        {
            fileName = TableDefinitionManager.GetTableDefinition<unitysourceinfo>().GetColumnDefinition(unitysourceinfo.Columns.UNITYSOURCENAME).ColumnLength;
            projVerComments = TableDefinitionManager.GetTableDefinition<unityprojectver>().GetColumnDefinition(unityprojectver.Columns.OBJECTCOMMENT).ColumnLength;
            projName = TableDefinitionManager.GetTableDefinition<unityprojectinfo>().GetColumnDefinition(unityprojectinfo.Columns.UNITYPROJECTNAME).ColumnLength;
            projDescription = TableDefinitionManager.GetTableDefinition<unityprojectinfo>().GetColumnDefinition(unityprojectinfo.Columns.UNITYPROJECTDESC).ColumnLength;
            operationName = TableDefinitionManager.GetTableDefinition<unityscriptedoper>().GetColumnDefinition(unityscriptedoper.Columns.UNITYOPERNAME).ColumnLength;
            connStrName = TableDefinitionManager.GetTableDefinition<unityconninfo>().GetColumnDefinition(unityconninfo.Columns.UNITYCONNNAME).ColumnLength;
            connStrValue = TableDefinitionManager.GetTableDefinition<unityconninfo>().GetColumnDefinition(unityconninfo.Columns.UNITYCONNSTRING).ColumnLength;
            connStrDesc = TableDefinitionManager.GetTableDefinition<unityconninfo>().GetColumnDefinition(unityconninfo.Columns.UNITYCONNDESC).ColumnLength;
            configItemName = TableDefinitionManager.GetTableDefinition<unityconfigitem>().GetColumnDefinition(unityconfigitem.Columns.UNITYCONFIGNAME).ColumnLength;
            configItemValue = TableDefinitionManager.GetTableDefinition<unityconfigitem>().GetColumnDefinition(unityconfigitem.Columns.UNITYCONFIGVALUE).ColumnLength;
            configItemDesc = TableDefinitionManager.GetTableDefinition<unityconfigitem>().GetColumnDefinition(unityconfigitem.Columns.UNITYCONFIGDESC).ColumnLength;
            clientDisplayName = TableDefinitionManager.GetTableDefinition<usercmddisplayinfo>().GetColumnDefinition(usercmddisplayinfo.Columns.USERCMDNAME).ColumnLength;
            clientDisplayHelpText = TableDefinitionManager.GetTableDefinition<usercmddisplayinfo>().GetColumnDefinition(usercmddisplayinfo.Columns.HELPTEXT).ColumnLength;
        }

        public static IEnumerable<string> SplitLargeString(string datasourceName, string data, int maxLength)
        {
            Meldanix.Common.Guard.StringIsNotNullOrWhitespace(datasourceName, "datasourceName");
            Meldanix.Common.Guard.VerifyArgumentNotNull(data, "data", null);
            Meldanix.Common.Guard.VerifyArgumentGreaterThanZero((long)maxLength, "maxLength");

            // Empty text returns an empty sequence before the datasource is consulted, so no
            // database properties are loaded for it; the guards above still run first.
            if (data.Length == 0)
            {
                return Enumerable.Empty<string>();
            }

            var props = DatabasePropertiesCache.GetDatabaseProperties(datasourceName);
            if (props == null)
            {
                throw new InvalidOperationException($"Could not load database properties for datasource '{datasourceName}'.");
            }

            // The chunking choice depends only on whether the datasource supports Unicode, and
            // maxLength is passed unchanged to both paths.
            if (props.SupportsUnicode)
            {
                return splitLargeStringForUnicodeDB(data, maxLength);
            }
            else
            {
                return StringUtils.SliceByBytes(data, maxLength, true);
            }
        }

        private static List<string> splitLargeStringForUnicodeDB(string data, int maxLength)
        {
            var result = new List<string>();
            var startPosition = 0;
            // Each pass takes up to maxLength characters from startPosition and advances by the
            // length actually kept, so whitespace removed by the trim is not lost but starts the
            // next chunk.
            while (startPosition < data.Length)
            {
                int charLength = Math.Min(maxLength, data.Length - startPosition);
                var splitData = data.Substring(startPosition, charLength);
                // Only full-length chunks are trimmed, and the final, shorter chunk keeps its
                // trailing whitespace. For example, with "abc   def" and maxLength 4, "abc "
                // becomes "abc", the next chunk is "   d", and the last is "ef".
                if (charLength == maxLength)
                {
                    var trimmedData = splitData.TrimEnd();
                    // A chunk made only of whitespace would trim to nothing and stop startPosition
                    // from moving, so it is kept whole.
                    if (trimmedData.Length > 0)
                    {
                        splitData = trimmedData;
                    }
                }

                result.Add(splitData);
                startPosition += splitData.Length;
            }

            return result;
        }
    }
}
