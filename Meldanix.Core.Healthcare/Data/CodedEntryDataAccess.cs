/*
 * Reads and writes HL7 coded entry map rows through three prebuilt static queries and a bulk
 * insert. Every method opens its own DatabaseContext from the stored data source name, so no
 * connection or state carries over between calls. Rows come back as CodedEntry objects, each
 * wrapping one hl7codedentrymap row.
 */
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common.Core;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor; // Required for the query strings.

using static Meldanix.Data.StaticQuery.Select;




namespace Meldanix.Core.Healthcare.Data
{
    internal class CodedEntryDataAccess : ICodedEntryDataAccess
    {
        private readonly string _dataSourceName;

        private static readonly IQuery _getCodedEntriesByID = From<hl7codedentrymap>().Where.Column(hl7codedentrymap.Columns.HL7CENTRYMAPNUM).Equals.Value.EndQuery;
        private static readonly IQuery _getCodedEntries = From<hl7codedentrymap>().EndQuery;
        /// <summary>
        /// Filters on HL7CODEDENTRYNUM, which GetCodedEntriesByType fills with the integer value of
        /// the CodedEntryType it receives.
        /// </summary>
        private static readonly IQuery _getCodedEntriesByType = From<hl7codedentrymap>().Where.Column(hl7codedentrymap.Columns.HL7CODEDENTRYNUM).Equals.Value.EndQuery;

        public CodedEntryDataAccess(string dataSourceName) { _dataSourceName = dataSourceName; }

        public IEnumerable<CodedEntry> GetCodedEntries()
        {
            DatabaseContext chartTrackContext = new DatabaseContext(_dataSourceName);
            IEnumerable<AggregateDataObject> results = chartTrackContext.Execute(_getCodedEntries);

            List<CodedEntry> codedEntries = new List<CodedEntry>();

            foreach (AggregateDataObject codedEntryDataObject in results)
            {
                codedEntries.Add(new CodedEntry(codedEntryDataObject.GetDataObject<hl7codedentrymap>()));
            }

            return codedEntries;
        }

        public IEnumerable<CodedEntry> GetCodedEntriesByType(CodedEntryType type)
        {
            DatabaseContext chartTrackContext = new DatabaseContext(_dataSourceName);
            IEnumerable<AggregateDataObject> results = chartTrackContext.Execute(_getCodedEntriesByType, (int)type);

            List<CodedEntry> codedEntries = new List<CodedEntry>();

            foreach (AggregateDataObject codedEntryDataObject in results)
            {
                codedEntries.Add(new CodedEntry(codedEntryDataObject.GetDataObject<hl7codedentrymap>()));
            }

            return codedEntries;
        }

        /// <summary>
        /// The raw hl7codedentrymap rows are handed to the context in a single call, with no
        /// conversion through CodedEntry.
        /// </summary>
        public void BulkInsert(IEnumerable<hl7codedentrymap> hl7codedentrymaps)
        {
            DatabaseContext chartTrackContext = new DatabaseContext(_dataSourceName);
            chartTrackContext.BulkInsert<hl7codedentrymap>(hl7codedentrymaps, false);
        }

        public CodedEntry GetCodedEntriesByID(long ID)
        {
            DatabaseContext chartTrackContext = new DatabaseContext(_dataSourceName);
            IEnumerable<AggregateDataObject> results = chartTrackContext.Execute(_getCodedEntriesByID, ID);

            // Only an exact single match yields an entry: no row, or two rows sharing the same map
            // number, both lead to null.
            if (results.Count() == 1)
            {
                return new CodedEntry(results.First().GetDataObject<hl7codedentrymap>());
            }
            
            return null;
        }
    }
}
