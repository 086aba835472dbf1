using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Data;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Disconnected.Core.Data.Obsolete;

namespace Meldanix.Disconnected.Core.Providers
{
    /// <summary>
    /// Both enumerations return DataContext.DocumentTypes directly, with no filtering by user
    /// rights.
    /// </summary>
    internal sealed class DocumentTypeProviderDataAccessImpl : BaseDataAccess, IDocumentTypeProviderDataAccess
    {
        public DocumentTypeProviderDataAccessImpl(OnBaseDataContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Gets DocumentTypeDataObjects.
        /// </summary>
        public IEnumerable<IDocumentTypeDataObject> DocumentTypeDataObjects => DataContext.DocumentTypes;

        public IEnumerable<IDocumentTypeDataObject> GetAllDocumentTypeDataObjects()
        {
            return DataContext.DocumentTypes;
        }

        /// <summary>
        /// Gets the IconID for the specified DocumentType ID
        /// </summary>
        /// <param name="id">The ID of the DocumentType to get the IconID for</param>
        /// <returns>The IconID for the specified DocumentType</returns>
        public long GetIconIDForDocumentTypeID(long id)
        {
            // IconID is read straight from FromID's result, so the ID must exist in the local
            // store.
            return DataContext.FromID<DocumentTypeDataObject>(id).IconID;
        }
    }
}
