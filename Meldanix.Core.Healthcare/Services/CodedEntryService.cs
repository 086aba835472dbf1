/*
 * Looks up coded entries in a per-data-source CodedEntryCache that
 * CoreUtility.GetDatasourceCollection keeps under CacheKey.HealthcareCodedEntries. Lookups go by
 * ID or by type and code. When an entry is missing, the string lookups return a localized
 * not-found text followed by the ID or code instead of null, while GetCodedEntry returns the
 * cache's result unchanged.
 */
using System;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Core.Healthcare.Caching;
using Meldanix.Core.Healthcare.Data;
using Meldanix.Localization;

namespace Meldanix.Core.Healthcare.Services
{
    public class CodedEntryService : ICodedEntryService
    {
        public string GetCodedEntryDescription(string dataSourceName, long codedEntryID)
        {
            CodedEntry codedEntry = GetCodedEntries(dataSourceName).GetItemByID(codedEntryID);
            // Example: when ID 42 is not in the cache, the result is the
            // STR_RC_CODED_ENTRY_NOT_FOUND text, a colon and 42.
            return codedEntry != null
                       ? codedEntry.Description
                       : string.Format("{0}: {1}", Strings.GetString("STR_RC_CODED_ENTRY_NOT_FOUND"), codedEntryID);
        }

        public CodedEntryList GetCodedEntriesByType(string dataSourceName, CodedEntryType codedEntryType)
        {
            // The filtered entries are wrapped in a new CodedEntryList on every call.
            return new CodedEntryList(GetCodedEntries(dataSourceName).GetCodedEntriesByType(codedEntryType));
        }

        public string GetCodedEntryCode(string dataSourceName, long codedEntryID)
        {
            CodedEntry codedEntry = GetCodedEntries(dataSourceName).GetItemByID(codedEntryID);
            return codedEntry != null
                       ? codedEntry.Code
                       : string.Format("{0}: {1}", Strings.GetString("STR_RC_CODED_ENTRY_NOT_FOUND"), codedEntryID);
        }

        public CodedEntry GetCodedEntry(string dataSourceName, long codedEntryID)
        {
            return GetCodedEntries(dataSourceName).GetItemByID(codedEntryID);
        }

        public string GetCodedEntryDescription(string dataSourceName, CodedEntryType codedEntryType, string codedEntryCode)
        {
            // The code match ignores case under the current culture, and the first match wins if
            // several entries share a code.
            CodedEntry entry = GetCodedEntries(dataSourceName).GetCodedEntriesByType(codedEntryType).FirstOrDefault(
                delegate(CodedEntry codedEntry) { return String.Equals(codedEntry.Code, codedEntryCode, StringComparison.CurrentCultureIgnoreCase); });
            if(entry != null)
            {
                // An entry with an empty description falls back to the code that was asked for.
                return entry.Description.IsNotNullOrEmpty() ? entry.Description : codedEntryCode;
            }

            return string.Format("{0}: {1}", Strings.GetString("STR_RC_CODED_ENTRY_NOT_FOUND"), codedEntryCode);
        }

        private static CodedEntryCache GetCodedEntries(string dataSourceName)
        {
            return CoreUtility.GetDatasourceCollection<CodedEntryCache>(dataSourceName, (dsn) =>
            {
                return new CodedEntryCache(new CodedEntryDataAccess(dataSourceName));
            }, CacheKey.HealthcareCodedEntries);
        }
    }
}
