/*
 * Exposes document type groups from the context handed to the constructor. The property and the
 * method both return the context's DocumentTypeGroups sequence, so they give the same results.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Data;
using Meldanix.Disconnected.Core.DataContexts;

namespace Meldanix.Disconnected.Core.Providers
{
    internal sealed class DocumentTypeGroupProviderDataAccess : BaseDataAccess, IDocumentTypeGroupProviderDataAccess
    {
        internal DocumentTypeGroupProviderDataAccess(OnBaseDataContext context)
            : base(context)
        {
        }

        public IEnumerable<IDocumentTypeGroupDataObject> DocumentTypeGroupDataObjects => DataContext.DocumentTypeGroups;

        public IEnumerable<IDocumentTypeGroupDataObject> GetAllDocumentTypeGroupDataObjects()
        {
            return DataContext.DocumentTypeGroups;
        }
    }
}
