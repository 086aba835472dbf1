/*
 * Holds a sequence of loaded document IDs and the next minimum document ID taken from them; the
 * parameterless constructor gives an empty sequence.
 */
using System;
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
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job
{
    internal sealed class ProcessedDocumentIDs : IProcessedDocumentIDs
    {
        public ProcessedDocumentIDs(): this(Enumerable.Empty<long>()) 
        {
        }

        public ProcessedDocumentIDs(IEnumerable<long> documentIDs)
        {
            Guard.VerifyArgumentNotNull(documentIDs, nameof(documentIDs));
            LoadedDocumentIDs = documentIDs;

            // For an empty sequence the lookup is skipped and NextMinimumDocumentID stays 0. The
            // sequence is kept as given, so Count() and every later read of LoadedDocumentIDs each
            // enumerate it.
            if (LoadedDocumentIDs.Count() != 0)
            {
                NextMinimumDocumentID =
                    EnumerableUtils.FindMax(documentIDs, ID => ID);
            }
        }

        public IEnumerable<long> LoadedDocumentIDs { get; }

        public long NextMinimumDocumentID { get; }
    }
}
