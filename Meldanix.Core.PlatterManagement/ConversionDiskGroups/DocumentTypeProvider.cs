/*
 * Resolves document types by ID for one data source.
 */
namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class DocumentTypeProvider
    {
        private string _dataSourceName;

        public DocumentTypeProvider(string dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }

        public virtual DocumentType GetDocumentTypeById(long documentTypeId)
        {
            // ID 0 returns null without a lookup, so callers must handle a null document type.
            if (documentTypeId == 0)
            {
                return null;
            }

            return DocumentType.FromID(_dataSourceName, documentTypeId);
        }
    }
}
