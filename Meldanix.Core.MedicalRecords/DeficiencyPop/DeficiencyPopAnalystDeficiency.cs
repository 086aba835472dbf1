/*
 * Settable data holder with no behaviour; the core-deficiency adapter fills it and the document
 * adapter attaches it to a document row.
 */
using System.Collections.Generic;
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

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
    /// <summary>
    /// Analyst-facing view of one deficiency with its assigned physician.
    /// </summary>
    public sealed class DeficiencyPopAnalystDeficiency
    {
        public long DeficiencyID { get; set; }

        /// <summary>
        /// Always set on instances the adapter returns, since deficiencies without a resolved
        /// physician are skipped.
        /// </summary>
        public Physician PhysicianAssigned { get; set; }

        public string DeficiencyMessage { get; set; }

        /// <summary>
        /// Integer enum codes, widened to long here.
        /// </summary>
        public long DeficiencyTypeID { get; set; }

        public long DeficiencyStatus { get; set; }

        public long DisplayStatus { get; set; }

        public DateTime DateAdded { get; set; }

        public long DocumentID { get; set; }
    }
}
