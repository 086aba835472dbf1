/*
 * Bundles the two objects that one load run reads together: LoadInsertJobCore asks
 * DocumentIDLoader for the document ID range, then inserts each block and saves progress through
 * JobContainer.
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
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.DocumentIDLoad;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job
{
    /// <summary>
    /// Holds the job container and the document ID loader used together by one load run. Both are
    /// required to be non-null.
    /// </summary>
    internal class LoadJobComponents : ILoadJobComponents
    {
        public LoadJobComponents(
            IJobContainer jobContainer,
            IDocumentIDLoader documentIDLoader)
        {
            // Both checks run before either property is assigned.
            Guard.VerifyArgumentNotNull(jobContainer, nameof(jobContainer));
            Guard.VerifyArgumentNotNull(documentIDLoader, nameof(documentIDLoader));

            JobContainer = jobContainer;
            DocumentIDLoader = documentIDLoader;
        }

        /// <summary>
        /// Get-only, so both references stay fixed for the life of the instance; the provider
        /// builds a new instance for each job, around a new container.
        /// </summary>
        public IJobContainer JobContainer { get; }
        public IDocumentIDLoader DocumentIDLoader { get; }
    }
}
