/*
 * The batch executor passes this set of components along as one unit. RunJob reads BatchJobPair to
 * log the pair and wrap its processing job. BatchJobCore reads Batch to decide whether loading is
 * still needed and to flag it loaded afterwards.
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
using Meldanix.Common.Core.MedicalRecords.DocumentAttachment;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.DocumentIDLoad;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job
{
    /// <summary>
    /// Load components extended with the parsed-queue batch and its job pair. Both are required, in
    /// addition to what the base class checks.
    /// </summary>
    internal sealed class BatchLoadJobComponents : LoadJobComponents, IBatchLoadJobComponents
    {
        public BatchLoadJobComponents( IParsedQueue batch,
                                        IJobContainer jobContainer,
                                        IDocumentIDLoader documentIDLoader,
                                        IBatchJobPair batchJobPair )
            : base( jobContainer,
                    documentIDLoader )
        {
            // The base constructor runs before these two checks, so its own argument handling
            // comes first.
            Guard.VerifyArgumentNotNull( batch, nameof( batch ) );
            Guard.VerifyArgumentNotNull( batchJobPair, nameof( batchJobPair ) );
            Batch = batch;
            BatchJobPair = batchJobPair;
        }

        /// <summary>
        /// Both properties are read-only, so one component set stays tied to one batch and one pair
        /// for its whole life.
        /// </summary>
        public IParsedQueue Batch { get; }

        public IBatchJobPair BatchJobPair { get; }
    }
}
