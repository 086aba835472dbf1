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
namespace Meldanix.Core.MedicalRecords.Scheduler.Processing.Interfaces
{
    using System.Collections.Generic;

    /// <summary>
    /// Reads the ID boundaries used to split work into chunks.
    /// </summary>
    internal interface IProcessingChunkDataAccessor
    {
        /// <summary>
        /// Returns a collection of chunks whose sizes are determined by <paramref name="chunkSize"/>.
        /// </summary>
        /// <param name="primaryID">The ID that the chunk will be returned for.</param>
        /// <param name="minID">The minimum ID to return.</param>
        /// <param name="chunkSize">The size of the chunks to return.</param>
        /// <returns>Returns an instance of <see cref="IList{T}"/>.</returns>
        IList<long> GetIDRanges(long primaryID, long minID, long chunkSize);
    }
}
