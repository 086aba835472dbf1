using System.Globalization;

using Meldanix.PlatterManagement.Dependencies;

namespace Meldanix.PlatterManagement.Core
{
    /// <summary>
    /// Generates a partial path for a new file to be stored on a Amazon S3 disk group.
    /// </summary>
    internal class GenS3Path : IGenFilePath
    {
        private IPMSessionContext _context;

        public GenS3Path(IPMSessionContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Gets the partial path of the file on the platter where this file is stored to be constructed later
        /// </summary>
        /// <param name="diskgroup"></param>
        /// <param name="defaultExtension"></param>
        /// <returns>The constructed partial path</returns>
        public string GeneratePartialPath(DataObjects.Diskgroup diskgroup, string defaultExtension)
        {
            string fileNameNumber = _context.Factory.GetFileNameNumProvider().GetFileNameNum().ToString(CultureInfo.InvariantCulture);

            return BuildPartialPath(diskgroup, fileNameNumber, defaultExtension);
        }

        private string BuildPartialPath(DataObjects.Diskgroup diskgroup, string baseFilename, string defaultExtension)
        {
            // Unlike the file-share generator, the extension is not checked for null or empty
            // here, and a dot is always written before it.
            defaultExtension = defaultExtension.TrimStart('.');

            ISystemPropertiesPM props = _context.Factory.GetSystemProperties();

            string path;
            // When the configured limit is exactly 26, the shorter form without the "DG" and "V"
            // prefixes is used; for example disk group 5, volume 12 and number 4567 with "tif"
            // give "\5\12\4567.tif" instead of "\DG5\V12\4567.tif".
            if (26 == props.LongRelativeFilePathLength)
            {
                path = string.Format("\\{0}\\{1}\\{2}.{3}", diskgroup.ID, diskgroup.LastLogicalPlatter, baseFilename, defaultExtension);
            }
            else
            {
                path = string.Format("\\DG{0}\\V{1}\\{2}.{3}", diskgroup.ID, diskgroup.LastLogicalPlatter, baseFilename, defaultExtension);
            }

            // There is no subfolder to reset here, so too long a path is truncated at once and
            // logged as a failure.
            if (path.Length > props.LongRelativeFilePathLength)
            {
                string originalPath = path;
                path = path.Substring(0, Meldanix.Common.OnBaseUtility.ConvertToInt32(props.LongRelativeFilePathLength));

                _context.Logger.LogDatabaseFailure(new DGVolumeID(diskgroup.ID, diskgroup.LastLogicalPlatter),
                    Localization.Strings.GetString("STR_RC_LOGX_PM_FILEPATHTRUNCATED", originalPath, path, props.LongRelativeFilePathLength));
            }
            return path;
        }
    }
}
