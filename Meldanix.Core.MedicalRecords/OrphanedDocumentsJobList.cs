/*
 * A typed list of OrphanedDocumentsJob objects that can also carry the name of the data source it
 * belongs to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// An OrphanedDocumentsJobList
    /// </summary>
    internal class OrphanedDocumentsJobList 
        : DataObjectList<OrphanedDocumentsJob>
    {
        public OrphanedDocumentsJobList()
        {}

        /// <summary>
        /// Chains to the parameterless constructor, then stores the name. The private get-only
        /// DataSourceName is set only here, so lists built with the parameterless constructor keep
        /// it null.
        /// </summary>
        public OrphanedDocumentsJobList(string dataSourceName)
            : this()
        {
            DataSourceName = dataSourceName;
        }

        private string DataSourceName { get; }
    }
}
