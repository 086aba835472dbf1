/*
 * Repairs the listed copies of a file by finding another created copy of the same volume that
 * holds it and copying the file from there onto each listed copy. A file whose batch is
 * uncommitted is skipped and reported as not repaired.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

using Meldanix.PlatterManagement.Core.PlatterAccess;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.Core.Processors.Analysis
{
    /// <summary>
    /// Repairs the copies of a file that lack it by copying the file from another created copy
    /// of the volume that holds it. A file of an uncommitted batch is left alone.
    /// </summary>
    internal class FileRepairer : IFileRepairer
    {
        public bool RepairFile(IPMSessionContext context, IDGVolumeAccess volumeAccess, DGFileID fileID,
            IReadOnlyCollection<long> uncommittedBatches, ConcurrentBag<PlatterAndFullFilePath> copiesToRepair)
        {
            IAnalysisDataAccess dataAccess = context.Factory.GetAnalysisDataAccess();
            // A null batch number skips the uncommitted check, so the repair goes ahead.
            long? batchNum = dataAccess.GetBatchNumForFile(fileID.DiskGroupNum, fileID.LogicalPlatterNum, fileID.FilePath);
            if (batchNum.HasValue && uncommittedBatches.Contains(batchNum.Value))
            {
                return false;
            }

            // The copies being repaired are excluded so that none of them is used as the source.
            IEnumerable<long> platters = copiesToRepair.Select(copy => copy.Platter.PlatterNum);
            foreach (PhysicalPlatter platter in dataAccess.GetCreatedPlattersExcludingIDs(fileID.DiskGroupNum, fileID.LogicalPlatterNum, platters))
            {
                IDGPlatterAccess source = volumeAccess.GetPlatterAccess(platter.ID);
                MountInfo mountInfo = null;
                AccessPath sourcePath;
                if (source != null && source.Exists(context, new DGFileInfo(fileID, 0, -1, 0, 0), ref mountInfo, out sourcePath))
                {
                    IFileAccessImpl fileAccess = context.Factory.GetFileAccessImpl();
                    // Only the first copy that holds the file is used as the source. All stops at
                    // the first failed copy, so later copies are not attempted.
                    return copiesToRepair.All(copy => fileAccess.CopyFile(context, (string)sourcePath, copy.FullFilePath, false));
                }
            }
            // Reached when no other created copy holds the file.
            return false;
        }
    }
}
