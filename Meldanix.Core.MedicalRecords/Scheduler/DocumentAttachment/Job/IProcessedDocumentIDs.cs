using System;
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
namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job
{
    #region Using Directives

    using System.Collections.Generic;

    #endregion

    /// <summary>
    /// Result of one load pass: the IDs written to staging and where the next pass begins.
    /// </summary>
    internal interface IProcessedDocumentIDs
    {
        /// <summary>
        /// Gets the document ids loaded into the staging table during loading.
        /// </summary>
        IEnumerable<long> LoadedDocumentIDs { get; }

        /// <summary>
        /// Gets the next minimum document ID to start loading towards based on the loaded records.
        /// </summary>
        long NextMinimumDocumentID { get; }
    }
}
