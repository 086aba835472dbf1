/*
 * Reads the HL7 table-map rows joined to their HL7 table and returns them as value objects grouped
 * by ID, using the DatabaseContext handed in by DataAccessRoot.
 */
using System;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.API;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.API.Interfaces;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Meldanix.Core.MedicalRecords.IHE.Data
{
    /// <inheritdoc/>
    internal class HL7TableMapDataAccess : IHL7TableMapDataAccess
    {
        private readonly DatabaseContext _databaseContext;

        /// <summary/>
        public HL7TableMapDataAccess(DatabaseContext context)
        {
            _databaseContext = context;
        }

        /// <inheritdoc/>
        public ILookup<long, IHL7TableMapValue> GetTableMapValuesByID()
        {
            // Runs the static join; each result row carries both a hl7tablemap and a hl7table data
            // object, which the loop unpacks.
            IEnumerable<AggregateDataObject> results = _databaseContext.Execute(_joinHl7Table);
            ICollection<IHL7TableMapValue> tableMapValues = new Collection<IHL7TableMapValue>();
            foreach (AggregateDataObject obj in results)
            {
                var table = obj.GetDataObject<hl7table>();
                var tableMap = obj.GetDataObject<hl7tablemap>();
                tableMapValues.Add(new HL7TableMapValue(tableMap, table));
            }
            // ToLookup allows repeated keys, so several map values with the same ID sit under one
            // key; indexing the lookup with a missing ID yields an empty sequence, not an
            // exception.
            return tableMapValues.ToLookup(h => h.ID);
        }

        /// <summary>
        /// Built once for the type and reused. It selects all map columns plus only the table name
        /// from hl7table, matched on HL7TABLENUM; the inner join drops map rows whose table number
        /// has no hl7table row.
        /// </summary>
        private static readonly IQuery _joinHl7Table = Select.Columns(hl7tablemap.Columns.All, hl7table.Columns.HL7TABLENAME)
                                              .From<hl7tablemap>()
                                              .InnerJoin<hl7table>()
                                              .On.Column(hl7tablemap.Columns.HL7TABLENUM).Equals.Column(hl7table.Columns.HL7TABLENUM)
                                              .EndQuery;
    }
}
