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
using Meldanix.Core.MedicalRecords.MedicalIdentifiers;

namespace Meldanix.Core.MedicalRecords.MedicalDocumentAttachment
{
    /// <summary>
    /// Implements a no-op success class. Used to prevent a null object exception when the user doesn't supply one.
    /// </summary>
    internal class NoOpSuccess : IDocAttachSuccess
    {
        /// <summary>
        /// "Handle's" an attachment success by doing nothing
        /// </summary>
        /// <param name="doc">Part of the interface's API, and isn't used</param>
        /// <param name="mpi">Part of the interface's API, and isn't used</param>
        /// <param name="medicalRecord">Part of the interface's API, and isn't used</param>
        /// <param name="chart">Part of the interface's API, and isn't used</param>
        /// <returns></returns>
        public bool OnAttachmentSuccess(IDocumentKeywordUpdate doc, IMasterPatientIndex mpi, IMedicalRecord medicalRecord, IChart chart)
        {
            // Returning false reports that no keyset expansion took place, the same as an
            // expansion that was skipped.
            return false;
        }
    }
}
