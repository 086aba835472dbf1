/*
 * Checks one stored file on its platter by existence and then size, returning a bad-file type with
 * a localized message. When both match it returns None with a null message.
 */
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.PlatterManagement.Core.PlatterAccess;
using Meldanix.Localization;

namespace Meldanix.PlatterManagement.Core.Processors.S3DGAnalysis
{
    internal class S3FileMetadataAnalyzer : IS3FileAnalyzer
    {
        public (S3BadFileType, string) AnalyzeFile(IPMSessionContext context, FileObject2 file, IDGPlatterAccess platterAccess, S3Provider provider)
        {
            // The platter file info comes from the platter access for this file.
            var platterFileInfo = platterAccess.GetFileInfo(context, file);
            if (!platterFileInfo.Exists)
            {
                return (S3BadFileType.Missing, Strings.GetString("STR_S3DGA_FILENOTFOUND"));
            }

            // The sizes must match exactly: a platter copy either larger or smaller than the
            // recorded FileSize is reported as a mismatch. A missing file returns earlier, so its
            // size is never compared.
            if (platterFileInfo.Size != file.FileSize)
            {
                return (S3BadFileType.FileSizeDoesNotMatch, Strings.GetString("STR_S3DGA_FILESIZEDOESNOTMATCH"));
            }

            return (S3BadFileType.None, null);
        }
    }
}
