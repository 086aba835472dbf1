/*
 * Loads the HL7 keyset and keyword-type blacklists from a named data source and converts each
 * returned row into a blacklist item. Each call opens a new DatabaseContext and runs one of two
 * static queries. Only the keyset query filters on an enabled flag; the keyword-type query returns
 * every row.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using hl7keysetblacklist = FenteLor.hl7keysetblacklist;
using hl7keytypeblacklist = FenteLor.hl7keytypeblacklist;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal sealed class BlacklistDataAccess
    {
        /// <summary>
        /// These are the flag values tested against the FLAGS column, and Enabled is the bit the
        /// keyset query checks.
        /// </summary>
        [System.Flags]
        private enum BlacklistFlags
        {
            Disabled = 0,
            Enabled = 1
        }

        private readonly string _dataSourceName;

        internal BlacklistDataAccess(string dataSource)
        {
            // Null, empty or whitespace names are rejected here, so both query methods can assume
            // a usable data source name.
            Meldanix.Common.Guard.StringIsNotNullOrWhitespace(dataSource, nameof(dataSource));
            _dataSourceName = dataSource;
        }

        internal IEnumerable<IKeysetBlacklistItem> GetKeysetBlacklist()
        {
            IEnumerable<AggregateDataObject> aggregates = new DatabaseContext(_dataSourceName).Execute(_getKeySetBlacklist);

            List<KeysetBlacklistItem> keysetBlacklist = new List<KeysetBlacklistItem>();
            foreach (AggregateDataObject aggregate in aggregates)
            {
                // Only the keyset table number is copied from the row, and the other columns are
                // dropped.
                KeysetBlacklistItem keysetBlacklistItem = new KeysetBlacklistItem(aggregate.GetDataObject<hl7keysetblacklist>().keysettablenum);

                keysetBlacklist.Add(keysetBlacklistItem);
            }

            return keysetBlacklist;
        }
        
        internal IEnumerable<IKeywordTypeBlacklistItem> GetKeywordTypeBlacklist()
        {
            IEnumerable<AggregateDataObject> aggregates = new DatabaseContext(_dataSourceName).Execute(_getKeyTypeBlacklist);

            List<KeywordTypeBlacklistItem> keywordTypeBlacklist = new List<KeywordTypeBlacklistItem>();
            foreach (AggregateDataObject aggregate in aggregates)
            {
                hl7keytypeblacklist hl7keytypeblacklist = aggregate.GetDataObject<hl7keytypeblacklist>();
                // Each item pairs the keyset table number with the key type number from the same
                // row.
                KeywordTypeBlacklistItem keywordTypebBlacklistItem = new KeywordTypeBlacklistItem(hl7keytypeblacklist.keysettablenum, hl7keytypeblacklist.keytypenum);

                keywordTypeBlacklist.Add(keywordTypebBlacklistItem);
            }

            return keywordTypeBlacklist;
        }

        /// <summary>
        /// HasFlagSet matches rows whose FLAGS value includes the Enabled bit, so rows without that
        /// bit are never returned.
        /// </summary>
        private static IQuery _getKeySetBlacklist = Select
           .From<hl7keysetblacklist>()
           .Where
           .Column(hl7keysetblacklist.Columns.FLAGS).HasFlagSet.ConstantValue(BlacklistFlags.Enabled)
           .EndQuery;

        /// <summary>
        /// Unlike the keyset query, this query has no flag filter and returns all rows of the
        /// table.
        /// </summary>
        private static IQuery _getKeyTypeBlacklist = Select
   .From<hl7keytypeblacklist>()
   .EndQuery;
    }
}
