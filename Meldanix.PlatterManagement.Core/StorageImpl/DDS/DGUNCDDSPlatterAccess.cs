using Meldanix.PlatterManagement.Core.PlatterAccess;
using Meldanix.PlatterManagement.DataObjects;
using System;
using Meldanix.PlatterManagement.Core.Utility;

namespace Meldanix.PlatterManagement.Core.StorageImpl.DDS
{
    /// <summary>
    /// Context for UNC file server, handle mounting via path and via DDS
    /// </summary>
    internal class DGUNCDDSPlatterAccess : DGPlatterAccess
    {
        /// <summary>
        /// Taken from the DDS licence when constructed; decides whether any DDS lookup is tried
        /// during mount.
        /// </summary>
        bool _canUseDDS;
        /// <summary>
        /// True when the DDS server manager forces DDS for this mount path; the plain path is then
        /// never checked while mounting.
        /// </summary>
        bool _mustUseDDS;

        /// <summary>
        /// Every instance registers its file server with the DDS server manager, so the manager
        /// knows about it before any mount attempt.
        /// </summary>
        internal DGUNCDDSPlatterAccess(IPMSessionContext context, PhysicalPlatter platter, IDGVolumeAccess volume) :
            base(platter, volume)
        {
            _canUseDDS = context.Factory.GetDDSServerManager().IsDDSLicensed;
            _mustUseDDS = context.Factory.GetDDSServerManager().IsForcedDDSServer(MountPath);

            context.Factory.GetDDSServerManager().RegisterDDSFileServer(GetFileServerName(), false, true);

            // Forced DDS is logged once per instance so the skipped path check can be traced.
            if (_mustUseDDS)
            {
                context.Logger.SetData(GetFileServerName(), platter.DiskgroupId, platter.LogicalPlatterId, platter.ID);
                context.Logger.LogMessage("Forcing DDS access for file server");
            }
        }

        public override bool CanUseDDS => true;

        /// <summary>
        /// Only an unmount is passed to the DDS server manager; a mount changes nothing here.
        /// </summary>
        public override void OnMountedStatusChanged(IPMSessionContext context, bool mounted)
        {
            if (!mounted)
            {
                context.Factory.GetDDSServerManager().RegisterDDSFileServer(GetFileServerName(), mounted, false);
            }
        }

        public override MountInfo MountPlatter(IPMSessionContext context)
        {
            // If the server is forced to use DDS, then we can't check or mount the regular path (it's up to the KTA to 
            // figure that one out -- what we actually _don't_ want is the server accessing the path on these servers
            // because the whole reason for forcing DDS is to get the server to stop mounting the drive.)
            bool roundOnePathCheckAllowed = !_mustUseDDS;

            // Basic flow specifies that we check `this.MountPath` first, then see if we can/should use DDS;
            //
            // However, the primary use case for DDS is exclusion of files from the DG file server which is being used 
            // by multiple DG instances concurrently.
            // If we're sharing, the DDS setup will have access to the path, and we'll get a positive hit on `this.MountPath`;
            // we then fail over to the DDS process that sees the file locally.
            //
            // This is a time-consuming thing that we can do our best to avoid:
            // We should _first_ check DDS -- this is a few network hops away, as opposed to many more network hops, issues,
            // and retries with plain UNC.
            // The downside of this is that it can't be cached _that_ aggressively given we want to consider the "free disk
            // space" category and this might have been a mount of last resort;
            // this caching is probably fine for normal use *if* this *is* a shared file server (encryption migration,
            // however, probably doesn't want to behave this way and we need to treat that as more of a special case.)
            bool roundTwoNetworkCheckAllowed = _canUseDDS;

            // DDS is tried first only when it is licensed and the manager reports this file server
            // as already in use through DDS.
            if (_canUseDDS && context.Factory.GetDDSServerManager().IsDDSFileServerInUse(GetFileServerName()))
            {
                string ddsPath;
                if (context.Factory.GetFileAccessImpl().MapDDSPath(MountPath, out ddsPath, true))
                {
                    // A hit needs the volume's ID file to be found at the DDS path; otherwise the
                    // mount falls through to the plain path.
                    if (context.Factory.GetIDFileAccess().FindInIdFile(Platter, ddsPath))
                    {
                        return new MountInfo(_platter.GetDGPlatterID(), ddsPath, true);
                    }
                    // DDS mapped but did not hold the ID file, so the later DDS attempt would
                    // repeat the same lookup and is skipped.
                    roundTwoNetworkCheckAllowed = false;
                }
            }

            // Skipped when DDS is forced, so the server never touches the plain path.
            if (roundOnePathCheckAllowed && context.Factory.GetIDFileAccess().FindInIdFile(Platter, MountPath))
            {
                return new MountInfo(_platter.GetDGPlatterID(), MountPath, false);
            }

            // Last resort: a DDS mapping with a different flag from the first try; null comes back
            // when every route fails.
            if (roundTwoNetworkCheckAllowed)
            {
                MountInfo ddsMountInfo = MountViaDDS(context);
                if (ddsMountInfo != null)
                {
                    return ddsMountInfo;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns null when the path cannot be mapped or the volume's ID file is not found there.
        /// </summary>
        private MountInfo MountViaDDS(IPMSessionContext context)
        {
            string ddsPath;
            if (context.Factory.GetFileAccessImpl().MapDDSPath(MountPath, out ddsPath, false))
            {
                if (context.Factory.GetIDFileAccess().FindInIdFile(Platter, ddsPath))
                {
                    return new MountInfo(_platter.GetDGPlatterID(), ddsPath, true);
                }
            }

            return null;
        }

        /// <summary>
        /// Paths reached through DDS always count as whole, non-UNC files.
        /// </summary>
        internal class DDSAccessPath : AccessPath
        {
            internal DDSAccessPath(IDGPlatterAccess platterAccess, string filePath, DGFileInfo fileInfo) :
                base(platterAccess, filePath, fileInfo)
            {
            }
            internal override bool IsDDS()
            {
                return true;
            }
            internal override bool IsNonUNC()
            {
                return true;
            }
            internal override bool IsFullFile()
            {
                return true;
            }

            public override PMUrl CreateUrl(IPMSessionContext context, DGPageInfo page, long offset, long length, long physicalplatternum)
            {
                return new DDSUrl(context, page, _platterAccess, this, offset, length, physicalplatternum);
            }
        }
        /// <summary>
        /// A DDS mount is mapped again here to build the file path; if the mapping fails, the base
        /// class formats it as a plain path.
        /// </summary>
        public override AccessPath FormatPath(IPMSessionContext context, MountInfo mountInfo, DGFileInfo fileInfo)
        {
            string filePathPrefix = MountPath;
            if (mountInfo.IsUsingDDS)
            {
                string ddsprefix = null;
                if (context.Factory.GetFileAccessImpl().MapDDSPath(filePathPrefix, out ddsprefix, false))
                {
                    filePathPrefix = ddsprefix;
                    string formattedPath = Paths.Combine(ddsprefix, fileInfo.FilePath);
                    return new DDSAccessPath(this, formattedPath, fileInfo);
                }
            }

            return base.FormatPath(context, mountInfo, fileInfo);
        }

        /// <summary>
        /// On a DDS fallback, mountInfo and filePath are both replaced, so the caller receives the
        /// mount that actually found the file.
        /// </summary>
        public override bool Exists(IPMSessionContext context, DGFileInfo fileInfo, ref MountInfo mountInfo, out AccessPath filePath, bool cachedAllowed = true)
        {
            // Delegate exists check to the formatted path instead, which knows how to handle DDS.
            filePath = FormatPath(context, mountInfo, fileInfo);
            if (filePath != null)
            {
                if (context.Factory.GetFileAccessImpl().Exists(context.Logger, filePath))
                {
                    return true;
                }

                // Only a non-DDS path that missed is retried through DDS; a DDS path that missed
                // is reported as absent.
                if (!filePath.IsDDS() && _canUseDDS)
                {
                    MountInfo ddsMountInfo = MountViaDDS(context);
                    if (ddsMountInfo != null)
                    {
                        AccessPath ddsFilePath = new DDSAccessPath(this, Paths.Combine(ddsMountInfo.MountPath, fileInfo.FilePath), fileInfo);
                        if (ddsFilePath != null && context.Factory.GetFileAccessImpl().Exists(context.Logger, ddsFilePath))
                        {
                            mountInfo = ddsMountInfo;
                            filePath = ddsFilePath;
                            return true;
                        }
                    }
                }
            }

            return false;
        }
    }
}
