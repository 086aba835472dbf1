/*
 * Supplies a load job with a factory that builds ILoadJobComponents for a given attachment job,
 * and with a load job core exposed as a property.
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
using BRARENEX.Interop.LeaseLocks.LeaseLock;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment
{
    internal interface ILoadItemsProperties
    {
        /// <summary>
        /// The components are built once for each job passed in, while LoadJobCore below does not
        /// depend on any job.
        /// </summary>
        ILoadJobComponents CreateRequiredComponents(Meldanix.Common.Core.MedicalRecords.DocumentAttachment.IDocumentAttachmentJob job);

        ILoadInsertJobCore LoadJobCore { get; }
    }
}
