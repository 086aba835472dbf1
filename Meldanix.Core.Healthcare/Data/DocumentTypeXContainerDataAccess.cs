/*
 * Returns the DocumentTypeXContainer rows of this data source through one SelectList call on a new
 * data operation, with no filter or ordering given.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Healthcare.Data
{
    internal class DocumentTypeXContainerDataAccess : DataAccessBase
    {
        internal DocumentTypeXContainerDataAccess(string dataSourceName) : base(dataSourceName) { }

        public DocumentTypeXContainerList GetDocumentTypeXContainers()
        {
            return NewDataOperation().SelectList<DocumentTypeXContainerList>();
        }
    }
}
