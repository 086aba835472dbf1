/*
 * Locates, registers and marks platters in the disk ID file that sits under a platter's mount
 * path. The file name is read once from system properties at construction. Lookup, registration
 * and status changes all build the ID file path the same way and then hand the file work to the
 * file-access implementation from the session factory. Foreign platters are checked only by
 * whether their own disk ID file name exists. Platters that a licensed foreign storage device
 * reports as managed count as handled without touching any ID file. Status changes first resolve
 * the platter's last used drive through the alias list and DDS path mapping.
 */
using Meldanix.PlatterManagement.DataObjects;
using System;
using System.Text.RegularExpressions;
using Meldanix.PlatterManagement.Core.Utility;

namespace Meldanix.PlatterManagement.Core.IDFile
{
    internal class IDFileAccess : IIDFileAccess
    {
        private IPMSessionContext _context;
        private string _diskIdName;
        /// <summary>
        /// Matches a path that either begins with two backslashes and contains a colon, or contains
        /// two backslashes with at least one character between them. For example,
        /// "\\server\share\diskid" and "C:\dir\diskid" both match, while a bare file name does not.
        /// </summary>
        static readonly Regex IDFileRegex = new Regex(@"(^\\\\.*:)|(\\.+\\)");

        internal IDFileAccess(IPMSessionContext context)
        {
            _context = context;
            // Cached once; every ID file path this instance builds appends this name to a mount
            // path.
            _diskIdName = context.Factory.GetSystemProperties().DiskIdName;
        }
        
        public bool FindInIdFile(PhysicalPlatter platter, string mountPath)
        {
            IFileAccessImpl fileAccessImpl = _context.Factory.GetFileAccessImpl();            

            // Foreign platters are not looked up inside an ID file: success only means the
            // platter's own disk ID file name exists under the mount path, and the outcome is
            // logged either way.
            if (platter.IsForeign)
            {
                var pathToNetStorDirectory = Paths.Combine(mountPath, platter.DiskIDFileName);

                var foreignDeviceIsMounted = fileAccessImpl.Exists(_context.Logger, pathToNetStorDirectory);

                _context.Logger.SetData(pathToNetStorDirectory, platter.DiskgroupId, platter.LogicalPlatterId, platter.ID);
                _context.Logger.LogMessage("Mount foreign disk group: {0}", 
                                                foreignDeviceIsMounted ? "Success" : "Failed");

                return foreignDeviceIsMounted;
            }

            string strDiskID = null;

            // Imported platters are matched by their disk ID alias; for all other platters a null
            // disk ID is passed along with the platter.
            if (platter.IsImport)
            {
                strDiskID = platter.DiskIdAlias;
            }

            string idFile = GetIdFilePathForPlatter(mountPath);

            // find the DiskID in IDFile
            return fileAccessImpl.FindInIdFile(_context, idFile, platter, strDiskID);
        }
                
        public bool AddToIdFile(PhysicalPlatter platter, String mountPath)
        {
            string idFile = GetIdFilePathForPlatter(mountPath);
            IFileAccessImpl fileAccessImpl = _context.Factory.GetFileAccessImpl();

            // The path is checked against IDFileRegex before anything is written; a path that does
            // not match raises PlatterManagementException instead of returning false.
            if (!ValidateIDFilePath(idFile))
            {
                // This is a case that should never happen.
                throw new PlatterManagementException("Invalid ID file path: " + idFile);
            }

            // Check for a managed platter
            if (fileAccessImpl.IsAnyForeignStorageDeviceLicensed && platter.IsAnyForeignStorageDevice &&
                fileAccessImpl.ForeignDevice_IsManagedPlatter(_context.Logger, platter.DiskgroupId, platter.LogicalPlatterId, platter.ID, false))
            {
                // A platter under a licensed foreign storage device that the device reports as
                // managed counts as registered, and no ID file entry is written.
                return true;
            }

            return fileAccessImpl.AddToIdFile(_context, idFile, platter);
        }

        public bool SetPlatterCreationAborted(PhysicalPlatter platter)
        {
            // Marks a platter whose creation did not complete; the status text is passed through
            // unchanged to the file-access implementation.
            return SetNewPlatterStatusInIdFile(platter, "*->CREATION ABORTED");
        }

        public bool SetPlatterDeleted(PhysicalPlatter platter)
        {
            // Marks a deleted platter; the status text, including its trailing space, is passed
            // through unchanged.
            return SetNewPlatterStatusInIdFile(platter, "*->DELETED ");
        }

        /// <summary>
        /// Managed foreign platters return true with no change. Otherwise the ID file is found from
        /// the platter's last used drive. That drive is replaced by the alias path when the alias
        /// list has an entry for it, and then by the source path when DDS mapping succeeds. Because
        /// the alias is applied first, the mapping works on the aliased path.
        /// </summary>
        private bool SetNewPlatterStatusInIdFile(PhysicalPlatter platter, string newStatus)
        {
            IFileAccessImpl fileAccessImpl = _context.Factory.GetFileAccessImpl();

            // Check for a managed platter
            if (fileAccessImpl.IsAnyForeignStorageDeviceLicensed && platter.IsAnyForeignStorageDevice &&
                fileAccessImpl.ForeignDevice_IsManagedPlatter(_context.Logger, platter.DiskgroupId, platter.LogicalPlatterId, 
                                                                platter.ID, false))
            {
                return true;
            }

            string driveMount = platter.LastUsedDrive;

            var sysConfigSettings = _context.Factory.GetConfigurationSettings();
            // AliasList may be null, in which case no alias is applied.
            var aliasedDrive = sysConfigSettings.AliasList?.Find(driveMount);

            if (aliasedDrive != null)
            {
                driveMount = aliasedDrive.AliasPath;
            }

            if (fileAccessImpl.MapDDSPath(driveMount, out string sourceFile, true))
            {
                driveMount = sourceFile;
            }

            string idFile = GetIdFilePathForPlatter(driveMount);
            return fileAccessImpl.RemoveFromIdFileNewStatus(_context.Logger, idFile, platter, newStatus);
        }

        /// <summary>
        /// Joins the cached disk ID file name to a mount path; lookup, registration and status
        /// changes all use it.
        /// </summary>
        private string GetIdFilePathForPlatter(string platterPath)
        {
            return Paths.Combine(platterPath, _diskIdName);
        }

        internal static bool ValidateIDFilePath(string path)
        {
            return IDFileRegex.IsMatch(path);
        }
    }
}
