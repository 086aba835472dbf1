using System.Collections.Concurrent;
using System.Collections.Generic;

using Meldanix.PlatterManagement.Core.PlatterAccess;

namespace Meldanix.PlatterManagement.Core.Processors.Analysis
{
    /// <summary>
    /// Provides the functions required for repairing stores on a file
    /// </summary>
    internal interface IFileRepairer
    {
        /// <summary>
        /// Attempts to repair a file's store. Returns true if the file was repaired or if
        /// a repaired version of the file was found, false otherwise.
        /// </summary>
        /// <param name="context">The context represented for the request</param>
        /// <param name="volumeAccess">The access that contains the file</param>
        /// <param name="fileID">The ID of the file to repair</param>
        /// <param name="uncommittedBatches">The list of uncomitted batches to exclude from checks</param>
        /// <param name="copiesToRepair">List of file occurrences that are missing store data</param>
        bool RepairFile(IPMSessionContext context, IDGVolumeAccess volumeAccess, DGFileID fileID,
            IReadOnlyCollection<long> uncommittedBatches, ConcurrentBag<PlatterAndFullFilePath> copiesToRepair);
    }
}
