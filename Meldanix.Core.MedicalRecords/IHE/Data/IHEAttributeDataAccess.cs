/*
 * Loads the whole iheattribute table and returns it as a fully built list of IHEAttribute
 * wrappers.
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
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.IHE.Data
{
    /// <summary>
    /// IHE Attribute Data Access
    /// </summary>
    internal class IHEAttributeDataAccess : IAttributeDataAccess
    {
        /// <summary>
        /// This query has no WHERE clause, so every attribute row is returned.
        /// </summary>
        private static IQuery _getAttributes = Select
            .From<iheattribute>()
            .EndQuery;

        private readonly DatabaseContext _databaseContext;
        /// <summary>
        /// IHE Attribute Data Access Constructor
        /// </summary>
        /// <param name="context">Database Context</param>
        public IHEAttributeDataAccess(DatabaseContext context)
        {
            _databaseContext = context;
        }

        /// <inheritdoc />
        public IEnumerable<IHEAttribute> GetAttributes()
        {
            // The list is filled eagerly, so the caller gets a complete collection that does not
            // depend on the query result after return.
            var attributes = new List<IHEAttribute>();

            var results = _databaseContext.Execute(_getAttributes);
            foreach (AggregateDataObject row in results)
            {
                var attribute = row.GetDataObject<iheattribute>();
                attributes.Add(new IHEAttribute(attribute));
            }

            // An empty table gives an empty list rather than null.
            return attributes;
        }
    }
}
