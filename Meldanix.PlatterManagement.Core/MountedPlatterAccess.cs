/*
 * Pairs a platter access object with the MountInfo from a successful mount. Callers can then
 * format and check file paths against that mount without passing the MountInfo themselves. The
 * identity properties read through to the platter access, and path calls forward the stored
 * MountInfo.
 */
using Meldanix.PlatterManagement.Core.PlatterAccess;
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.Core
{
    class MountedPlatterAccess : IMountedPlatterAccess
    {
        internal MountedPlatterAccess(IDGPlatterAccess platterAccess, MountInfo mountInfo)
        {
            this.PlatterAccess = platterAccess;
            this.MountInfo = mountInfo;
        }

        public long DiskgroupNum
        {
            get
            {
                return this.PlatterAccess.DiskgroupNum;
            }
        }

        public long VolumeNum
        {
            get
            {
                return this.PlatterAccess.VolumeNum;
            }
        }

        public long PlatterNum
        {
            get
            {
                return this.PlatterAccess.PlatterNum;
            }
        }

        public Diskgroup DiskGroup
        {
            get
            {
                return this.PlatterAccess.DiskGroup;
            }
        }

        public PhysicalPlatter Platter
        {
            get
            {
                return this.PlatterAccess.Platter;
            }
        }

        public IDGPlatterAccess PlatterAccess { get; private set; }

        public MountInfo MountInfo { get; private set; }

        public AccessPath FormatPath(IPMSessionContext context, DGFileInfo fileInfo)
        {
            return this.PlatterAccess.FormatPath(context, this.MountInfo, fileInfo);
        }

        public bool Exists(IPMSessionContext context, AccessPath filePath)
        {
            // Forwards a fixed true flag; unlike the DGFileInfo overload, exceptions from this
            // call are not caught.
            return this.PlatterAccess.Exists(context, filePath, true);
        }

        public bool Exists(IPMSessionContext context, DGFileInfo fileInfo)
        {
            try
            {
                // Formatting happens inside the try block, so an alias failure while building the
                // path also yields false.
                AccessPath accessPath = this.PlatterAccess.FormatPath(context, this.MountInfo, fileInfo);
                if (accessPath != null)
                {
                    if (this.PlatterAccess.Exists(context, accessPath, true))
                    {
                        // A null formatted path and a missing file both end in false below.
                        return true;
                    }
                }
            }
            catch (DgPathAliasException)
            {
            }
            // Reached after a DgPathAliasException as well; other exception types propagate to the
            // caller.
            return false;
        }
    }
}
