/*
 * Wraps one hl7codedentrymap record as a coded entry whose properties read and write that record's
 * fields directly. Its static lookups each create a new CodedEntryService and return that
 * service's result unchanged. Two assigning authority helpers build on these lookups within the
 * ADM_ASSIGNING type: one resolves user text to an entry code, and the other appends that type's
 * description to a value for display.
 */
using System;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Core.Healthcare.Services;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using FenteLor;

namespace Meldanix.Core.Healthcare
{
    public class CodedEntry : CoreDataObjectContainerDataSourceBased<hl7codedentrymap>, IDataIndexedById
    {
        public CodedEntry(hl7codedentrymap codedEntry) : base(codedEntry)
        {
        }

        public CodedEntry()
        {
        }

        public string Code
        {
            get { return dataObject.hl7code; }
            set { dataObject.hl7code = value; }
        }

        /// <summary>
        /// Casts between the stored long and CodedEntryType, so the enum's numeric values must
        /// match the stored hl7codedentrynum values.
        /// </summary>
        public CodedEntryType CodedEntryID
        {
            get { return (CodedEntryType) dataObject.hl7codedentrynum; }
            set { dataObject.hl7codedentrynum = (long) value; }
        }

        public string Description
        {
            get { return dataObject.description; }
            set { dataObject.description = value; }
        }

        public long Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }

        public long ID
        {
            get { return dataObject.hl7centrymapnum; }
            set { dataObject.hl7centrymapnum = value; }
        }

        public long OnBaseCodedEntryID
        {
            get { return dataObject.hl7obcodedentrynum; }
            set { dataObject.hl7obcodedentrynum = value; }
        }

        public string Root
        {
            get { return dataObject.hl7root; }
            set { dataObject.hl7root = value; }
        }

        /// <summary>
        /// With a non-empty code, the description is looked up among ADM_ASSIGNING entries and
        /// placed in brackets after the value, so value 12345 with an entry described as North
        /// gives "12345 [North]". A null or empty code returns the value unchanged.
        /// </summary>
        internal static string FormatValueWithAssigningAuthorityDescription(
            string dataSourceName,
            string value,
            string assigningAuthorityCode)
        {
            if (StringUtils.IsNotNullOrEmpty(assigningAuthorityCode))
            {
                return string.Format(
                    "{0} [{1}]",
                    value,
                    GetCodedEntryDescription(dataSourceName, CodedEntryType.ADM_ASSIGNING, assigningAuthorityCode));
            }
            return value;
        }

        /// <summary>
        /// Accepts either the code or the description of an ADM_ASSIGNING entry and returns that
        /// entry's code, so callers get the code form whichever form the user typed.
        /// </summary>
        public static string GetAssigningAuthorityCode(
            string dataSourceName,
            string assigningAuthorityCodeOrDescription)
        {
            // Empty input returns empty at once, without querying the service or throwing.
            if (assigningAuthorityCodeOrDescription == string.Empty) {
                return string.Empty;
            }
            
            // Matching ignores case under the current culture and checks description, then code,
            // for each entry. The first entry in list order that matches either one wins, so later
            // duplicates are never reached.
            CodedEntry assigningAuthority = GetCodedEntriesByType(dataSourceName, CodedEntryType.ADM_ASSIGNING).FirstOrDefault(
                codedEntry => string.Equals(
                                  codedEntry.Description,
                                  assigningAuthorityCodeOrDescription,
                                  StringComparison.CurrentCultureIgnoreCase)
                              || string.Equals(
                                  codedEntry.Code,
                                  assigningAuthorityCodeOrDescription,
                                  StringComparison.CurrentCultureIgnoreCase));

            // Unknown text is treated as an error rather than returning an empty result, and the
            // message comes from the localized string table.
            if (assigningAuthority == null)
            {
                throw new InvalidOperationException(
                    Strings.GetString("STR_RC_FAILED_TO_IDENTIFY_ASSIGNING_AUTHORITY"));
            }

            return assigningAuthority.Code;
        }

        /// <summary>
        /// Returns the whole list for one type, which GetAssigningAuthorityCode then searches in
        /// memory.
        /// </summary>
        public static CodedEntryList GetCodedEntriesByType(
            string dataSourceName,
            CodedEntryType codedEntryType)
        {
            return (new CodedEntryService().GetCodedEntriesByType(dataSourceName, codedEntryType));
        }

        public static string GetCodedEntryCode(string dataSourceName, long codedEntryID)
        {
            return (new CodedEntryService().GetCodedEntryCode(dataSourceName, codedEntryID));
        }

        public static CodedEntry GetCodedEntry(string dataSourceName, long codedEntryID)
        {
            return (new CodedEntryService().GetCodedEntry(dataSourceName, codedEntryID));
        }

        public static string GetCodedEntryDescription(string dataSourceName, long codedEntryID)
        {
            return (new CodedEntryService().GetCodedEntryDescription(dataSourceName, codedEntryID));
        }

        /// <summary>
        /// Looks up an entry by type and code together, unlike the overload above that takes an ID.
        /// </summary>
        public static string GetCodedEntryDescription(
            string dataSourceName,
            CodedEntryType codedEntryType,
            string codedEntryCode)
        {
            return
                (new CodedEntryService().GetCodedEntryDescription(dataSourceName, codedEntryType, codedEntryCode));
        }
    }
}
