/*
 * Looks up file types and extension-to-MIME mappings for the data source named at construction.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class FileTypeProvider
    {
        private string _dataSourceName;
        public FileTypeProvider(string dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }
        public virtual IFileType GetFileTypeById(long fileTypeId)
        {
            // The import file type list is fetched on each call and then searched by id.
            return FileType.GetFileTypesForImport(_dataSourceName).Find(fileTypeId);
        }

        internal virtual Common.Core.ExtensionToFileTypeMimeType GetFileTypeToExtensionMimeType(string extension)
        {
            return ExtensionToFileTypeMimeTypeMap.GetFileTypeToExtensionMimeType(_dataSourceName, extension);
        }
    }
}
