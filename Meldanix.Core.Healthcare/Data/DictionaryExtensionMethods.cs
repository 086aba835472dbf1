/*
 * Merges where clauses into a dictionary keyed by chart metadata type, either extending an
 * existing list or storing the caller's list as a new entry.
 */
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data.DynamicQuery;
using System.Collections.Generic;

namespace Meldanix.Core.Healthcare.Data
{
    public static class DictionaryExtensionMethods
    {
        public static void AddRange(
            this Dictionary<ChartMetaDataType, List<Where>> dictionary,
            ChartMetaDataType chartMetaDataType,
            List<Where> whereClauses
        )
        {
            if (dictionary.ContainsKey(chartMetaDataType))
            {
                dictionary[chartMetaDataType].AddRange(whereClauses);
            }
            else
            {
                // The list is stored by reference, so a later AddRange for this key also grows the
                // caller's list.
                dictionary.Add(chartMetaDataType, whereClauses);
            }
        }
    }
}
