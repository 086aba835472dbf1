/*
 * Describes one chunk of an ID range: its size, its minimum and maximum IDs, and a flag marking
 * the end of the chunk.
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
namespace Meldanix.Core.MedicalRecords.Scheduler.Processing.Interfaces
{
    public interface IProcessingChunk
    {
        long ChunkSize { get; }

        long MinimumID { get; }

        long MaximumID { get; }

        bool EndOfChunk { get; }
    }
}
