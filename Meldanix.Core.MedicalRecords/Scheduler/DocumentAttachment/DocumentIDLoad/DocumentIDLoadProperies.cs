/*
 * Holds two independent boolean settings with public setters; both start as false, and nothing in
 * this class checks how they are combined.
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
using Meldanix.Common;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.DocumentIDLoad
{
    /// <summary>
    /// Two flags that pick how document numbers are loaded.
    /// </summary>
    internal sealed class DocumentIDLoadProperies : IDocumentIDLoadProperties
    {
        public bool LoadIDsUsingDocumentType { get; set; }

        /// <summary>
        /// Set separately from the flag above, so both can be true, or both false, at the same
        /// time.
        /// </summary>
        public bool LoadIDsForOrphanedDocuments { get; set; }
    }
}
