using Meldanix.PlatterManagement.Core.PlatterAccess;
using Meldanix.PlatterManagement.Core.StorageImpl;
using Meldanix.PlatterManagement.Core.StorageImpl.DDS;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;
using FenteLor;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Scheduler;

namespace Meldanix.PlatterManagement.Core.Processors.IncompleteDeleteQueue
{
    /// <summary>
    /// Implementation of IIncompleteDeletePlatterProcessor
    /// </summary>
    internal class IncompleteDeletePlatterProcessor : IIncompleteDeletePlatterProcessor
    {
        /// <summary>Disk group encryption type for AES 256 CFB.</summary>
        private const long EncryptionTypeAes256Cfb = 8;

        private IPMSessionContext _context;

        /// <summary>Constructor</summary>
        /// <param name="ctx">Context to use.</param>
        internal IncompleteDeletePlatterProcessor(IPMSessionContext ctx)
        {
            _context = ctx;
        }

        /// <inheritdoc />
        public ProcessPlatterResult ProcessPlatter(PhysicalPlatter platter, CancellationToken cancelToken)
        {
            var dataAccess = _context.Factory.GetDiskgroupDataAccess();
            var diskgroup = dataAccess.GetDiskgroup(platter.DiskgroupId);
            if (diskgroup == null)
            {
                // Without a disk group row the platter is skipped and counts as zero attempted and
                // zero failed.
                return new ProcessPlatterResult(0, 0);
            }

            var idda = _context.Factory.GetIncompleteDeleteDataAccess();

            // This only logs a warning; the items are still processed below.
            if (diskgroup.EncryptionType == EncryptionTypeAes256Cfb && !idda.PlatterHasPendingEncryptionMigrationJob(platter.DiskgroupId, platter.LogicalPlatterId, platter.ID))
            {
                _context.Logger.FileTab.SetData(string.Empty, platter.DiskgroupId, platter.LogicalPlatterId, platter.ID);
                // This warning will be coming up a lot for third party ECMs. While it's not *wrong* it is not a great thing to be happening a ton.
                _context.Logger.FileTab.Write("Platter is AES 256 CFB encrypted. Files stored on it will not be scrubbed.");
            }

            if (diskgroup.IsS3())
            {
                _context.Logger.FileTab.SetData(string.Empty, platter.DiskgroupId, platter.LogicalPlatterId, platter.ID);
                _context.Logger.FileTab.Write("Disk Group is an S3 Disk Group. Files stored on it will not be scrubbed.");
            }

            // Track work
            long attemptedItems = 0, failedItems = 0;
            using (IDisposableResults<incompletedelete> items = idda.GetIncompleteDeleteItemsForPlatter(platter))
            {
                // Volume access for the platter's logical platter
                var pool = _context.Factory.GetAccessProvider().GetVolumeAccessLatestPlatterPaths(platter.DiskgroupId, platter.LogicalPlatterId);
                // Create a platter access object that will be shared between all per-thread mini processors (better be careful this is threadsafe!)
                IMountedPlatterAccess platterAccess = PseudoMountPlatter(_context, pool, platter);

                // Each worker borrows a resource set and gives it back, so at most as many sets
                // are built as run at the same time, and a set is never used by two threads at
                // once.
                var resourcePool = new ObjectPool<IncompleteDeletePerThreadResources>(
                    () => new IncompleteDeletePerThreadResources(_context, platterAccess));

                var parallelOptions = new ParallelOptions();
                // At most 10 items on this platter are deleted at the same time.
                parallelOptions.MaxDegreeOfParallelism = 10;
                ParallelWithImpersonation.ForEach(items.Results, parallelOptions, (dataObject, loopState) =>
                {
                    if (cancelToken.IsCancellationRequested)
                    {
                        loopState.Stop();
                        return;
                    }

                    // The counters are written from several threads at once, so Interlocked keeps
                    // the increments from being lost.
                    Interlocked.Increment(ref attemptedItems);
                    var perThreadResource = resourcePool.GetObject();
                    IncompleteDelete deleteEntry = new IncompleteDelete(dataObject);

                    if (!perThreadResource.FileProcessor.ProcessFile(deleteEntry))
                    {
                        perThreadResource.Logger.FileTab.SetData(deleteEntry.FilePath, deleteEntry.DiskGroupNum, deleteEntry.LogicalPlatterNum, deleteEntry.PhysicalPlatterNum);
                        perThreadResource.Logger.FileTab.Write("Failed to delete file " + deleteEntry.FilePath);
                        Interlocked.Increment(ref failedItems);
                    }
                    // A set is only returned when ProcessFile returns normally; if it throws, the
                    // set is not put back in the pool.
                    resourcePool.PutObject(perThreadResource);
                    return;
                });
            }

            return new ProcessPlatterResult(attemptedItems, failedItems);
        }

        /// <summary>
        /// Create an IMountedPlatterAccess instance using the <see cref="IDGPlatterAccess"/> path, having a fallback plan if platter is not
        /// available via that path.
        /// </summary>
        /// <param name="context">Session context.</param>
        /// <param name="volumeAccess">volume access for disk group.</param>
        /// <param name="platter">Platter to mount.</param>
        /// <returns>Usable IMountedPlatterAccess object.</returns>
        internal static IMountedPlatterAccess PseudoMountPlatter(IPMSessionContext context, IDGVolumeAccess volumeAccess, PhysicalPlatter platter)
        {
            // The DDS paths are tried in order: a forced DDS mapping, then the plain mount path if
            // it exists, then a mapped DDS path if that exists, and finally the plain path without
            // checking it.
            var platterAccess = volumeAccess.GetPlatterAccess(platter.ID);
            if (platterAccess.CanUseDDS)
            {
                IDDSServerManager ddsServerManager = context.Factory.GetDDSServerManager();
                if (ddsServerManager.IsDDSLicensed)
                {
                    if (ddsServerManager.IsForcedDDSServer(platterAccess.MountPath))
                    {
                        string forcedDdsMappedPath = null;
                        // This platter has a forced DDS server in the MountPath
                        if (context.Factory.GetFileAccessImpl().MapDDSPath(platterAccess.MountPath, out forcedDdsMappedPath, false))
                        {
                            return new MountedPlatterAccess(platterAccess, new MountInfo(platterAccess.GetPlatterID(), forcedDdsMappedPath, true));
                        }
                    }

                    if (context.Factory.GetFileAccessImpl().Exists(context.Logger, platterAccess.MountPath, null, true))
                    {
                        return new MountedPlatterAccess(platterAccess, new MountInfo(platterAccess.GetPlatterID(), platterAccess.MountPath, false));
                    }

                    // Mount using the DDS path
                    string ddsMappedPath = null;
                    if (context.Factory.GetFileAccessImpl().MapDDSPath(platterAccess.MountPath, out ddsMappedPath, false)
                        && context.Factory.GetFileAccessImpl().Exists(context.Logger, ddsMappedPath, null, true))
                    {
                        return new MountedPlatterAccess(platterAccess, new MountInfo(platterAccess.GetPlatterID(), ddsMappedPath, true));
                    }
                }
            }

            // Didn't succeed with any DDS paths, put back to using the regular path
            return new MountedPlatterAccess(platterAccess, new MountInfo(platterAccess.GetPlatterID(), platterAccess.MountPath, false));
        }
    }
}
