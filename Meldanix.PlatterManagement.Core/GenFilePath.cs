/*
 * Builds the relative path for a new file in a disk group as
 * \V{platter}\{directory}\{number}[.ext], taking the number from the session's file-name number
 * provider. When that path is longer than the configured limit and the current directory number is
 * above 9, it locks the disk group, reloads it, calls ResetSubfolder if the directory is still
 * above 9, logs a warning and rebuilds the path. A path that is still too long is cut to the limit
 * and logged as a failure. The disk group data-access object is fetched once in the constructor
 * and reused for every call.
 */
using System;
using System.Globalization;
using System.Text;
using Meldanix.PlatterManagement.Dependencies;


namespace Meldanix.PlatterManagement.Core
{
    /// <summary>
    /// Generates a partial path for a new file to be stored on a disk group
    /// </summary>
    internal class GenFilePath : IGenFilePath
    {
        private IPMSessionContext _context;
        private DataAccess.Interfaces.IDiskgroupDataAccess _diskgroupDataAccess;

        public GenFilePath(IPMSessionContext context)
        {
            _context = context;
            _diskgroupDataAccess = _context.Factory.GetDiskgroupDataAccess();
        }

        /// <summary>
        /// Gets the partial path of the file on the platter where this file is stored to be constructed later
        /// </summary>
        /// <param name="diskgroup"></param>
        /// <param name="defaultExtension"></param>
        /// <returns>The constructed partial path</returns>
        public string GeneratePartialPath(DataObjects.Diskgroup diskgroup, string defaultExtension)
        {
            // Invariant culture keeps the number free of culture-specific formatting, so 12345
            // always becomes "12345".
            string fileNameNumber = _context.Factory.GetFileNameNumProvider().GetFileNameNum().ToString(CultureInfo.InvariantCulture);
            return BuildPartialPath(diskgroup, fileNameNumber, defaultExtension);
        }

        private string BuildPartialPath(DataObjects.Diskgroup diskgroup, string baseFilename, string defaultExtension)
        {
            if (StringUtils.IsNotNullOrEmpty(defaultExtension))
            {
                // Leading dots are removed so ".tif", "..tif" and "tif" all produce a single dot
                // in the path. A null or empty extension skips this, and the path then ends at the
                // number.
                defaultExtension = defaultExtension.TrimStart('.');
            }
            string relativeFilePath = FormatRelativeFilePath(diskgroup.LastLogicalPlatter, diskgroup.CurrentDirectory, baseFilename, defaultExtension);
            ISystemPropertiesPM props = _context.Factory.GetSystemProperties();

            if (relativeFilePath.Length > props.LongRelativeFilePathLength)
            {
                // Only a directory number of two or more digits triggers the reset attempt; a
                // single-digit directory goes straight to the truncation check.
                if (diskgroup.CurrentDirectory > 9)
                {
                    using (_context.Factory.GetDiskGroupLock().LockDiskGroup(diskgroup.ID))
                    {
                        // The test is repeated after taking the lock because the values read
                        // before the lock may be stale. The refresh replaces diskgroup through
                        // ref, so the checks and the rebuilt path below use the reloaded values.
                        _diskgroupDataAccess.RefreshDiskgroup(ref diskgroup);

                        if (diskgroup.CurrentDirectory > 9)
                        {
                            _diskgroupDataAccess.ResetSubfolder(diskgroup);
                            _context.Logger.LogDatabaseWarning(new DGVolumeID(diskgroup.ID, diskgroup.LastLogicalPlatter),
                                Localization.Strings.GetString("STR_RC_LOGX_PM_SUBFOLDERRESET", diskgroup.ID, diskgroup.LastLogicalPlatter));
                        }
                        
                        // The path is rebuilt even when no reset happened, because the refresh may
                        // have changed the platter or directory numbers.
                        relativeFilePath = FormatRelativeFilePath(diskgroup.LastLogicalPlatter, diskgroup.CurrentDirectory, baseFilename, defaultExtension);
                    }
                }

                if (relativeFilePath.Length > props.LongRelativeFilePathLength)
                {
                    string originalPath = relativeFilePath;
                    // Example: with a limit of 20, "\V123\15\1234567890.tif" (23 characters)
                    // becomes "\V123\15\1234567890.", which loses the extension.
                    relativeFilePath = relativeFilePath.Substring(0, Meldanix.Common.OnBaseUtility.ConvertToInt32(props.LongRelativeFilePathLength));

                    _context.Logger.LogDatabaseFailure(new DGVolumeID(diskgroup.ID, diskgroup.LastLogicalPlatter),
                        Localization.Strings.GetString("STR_RC_LOGX_PM_FILEPATHTRUNCATED", originalPath, relativeFilePath, props.LongRelativeFilePathLength));
                }
            }
            return relativeFilePath;
        }

        private string FormatRelativeFilePath(long lastLogicalPlatter, long currentDirectory, string baseFilename, string extension)
        {
            if (StringUtils.IsNotNullOrEmpty(extension))
            {
                // Example: platter 7, directory 3, number "1001" and extension "tif" give
                // "\V7\3\1001.tif".
                return string.Format("\\V{0}\\{1}\\{2}.{3}", lastLogicalPlatter, currentDirectory, baseFilename, extension);
            }
            else
            {
                return string.Format("\\V{0}\\{1}\\{2}", lastLogicalPlatter, currentDirectory, baseFilename);
            }
        }
    }
}
