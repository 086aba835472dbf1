/*
 * Stores a lower and an upper document number as longs; the constructor keeps both as given, and
 * either one can be overwritten later through its public setter.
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
namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.DocumentIDLoad
{
    /// <summary>
    /// Mutable holder for a span of document numbers.
    /// </summary>
    internal sealed class DocumentIDRange : IDocumentIDRange
    {
        public DocumentIDRange(long minID, long maxID)
        {
            MinID = minID;
            MaxID = maxID;
        }

        /// <summary>
        /// No check keeps MaxID at or above MinID, either at construction or after a setter call.
        /// </summary>
        public long MaxID { get; set; }
        
        public long MinID { get; set; }
    }
}
