/*
 * Gives analysis administrators a medical records context that overrides nothing, so chart
 * retrieval and access checks behave exactly as inherited from FullAccessContext.
 */
using System;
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

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// administrative analysis context for medical records security
    /// </summary>
    /// <seealso cref="Meldanix.Core.MedicalRecords.FullAccessContext" />
    internal class AnalysisAdministrationContext : FullAccessContext
    {
        /// <summary>
        /// Hands the session straight to the base constructor, since this class keeps no state of
        /// its own.
        /// </summary>
        public AnalysisAdministrationContext(Session session)
            : base(session)
        { }
    }
}
