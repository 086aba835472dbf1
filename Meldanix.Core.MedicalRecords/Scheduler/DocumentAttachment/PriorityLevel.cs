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
namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment
{
    /// <summary>
    ///     The priority with which a document attachment queue is processed
    /// </summary>
    public enum PriorityLevel : long
    {
        /// <summary>
        /// Lower numbers mean higher priority: High is 0 and is processed immediately, while Normal
        /// and Low are processed in batches.
        /// </summary>
        High = 0,
        Normal = 1,
        Low = 2
    }
}
