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
namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.JobItemInsert
{
    #region Using Directives

    using Meldanix.Common.Core.MedicalRecords.DocumentAttachment;
    using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.DocumentIDLoad;

    #endregion

    /// <summary>
    /// Writes a job's items for one document ID range.
    /// </summary>
    internal interface IJobItemInserter
    {
        /// <summary>
        /// Inserts the job item entries into the dbo.FOLDERNOTES. 
        /// </summary>
        /// <param name="job">The <see cref="IDocumentAttachmentJob"/>.</param>
        /// <returns>The number of document items inserted and handled.</returns>
        long InsertJobItemEntries(IDocumentAttachmentJob job, IDocumentIDRange range);
    }
}
