/*
 * Mutable result row that the adapter builds per document and the provider sorts; the comparer
 * reads its type ID, type name, relevant date and ID.
 */
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
    /// <summary>
    /// A document row for the analysis tab with its deficiencies.
    /// </summary>
    public sealed class DeficiencyPopDocument
    {
        public long DocumentID { get; set; }

        public long DocumentTypeID { get; set; }

        public string DocumentTypeName { get; set; }

        public bool CanCreateDeficiency { get; set; }

        public DateTime ClinicallyRelevantDate { get; set; }

        /// <summary>
        /// Holds the adapter's list as given; it is empty when no deficiency kept a resolved
        /// physician.
        /// </summary>
        public IEnumerable<DeficiencyPopAnalystDeficiency> Deficiencies { get; set; }
    }
}
