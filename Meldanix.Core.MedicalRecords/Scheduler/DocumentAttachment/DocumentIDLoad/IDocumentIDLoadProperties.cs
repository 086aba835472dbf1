using System;
using System.Collections.Generic;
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
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Data;
using System.Linq;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.DocumentIDLoad
{
    /// <summary>
    ///     Defines what the behavior/attachment mode should be of a Attachment Task
    /// </summary>
    internal interface IDocumentIDLoadProperties
    {
        /// <summary>
        ///     Specifies whether or not the ID range should be loaded from the document type of the passed
        ///     document attachment
        /// </summary>
        bool LoadIDsUsingDocumentType { get; }

        /// <summary>
        ///     Specifies whether or not the ID range should be loaded from the min/max document ID of the orphaned documents
        ///     within starmedical
        /// </summary>
        bool LoadIDsForOrphanedDocuments { get; }
    }

}
