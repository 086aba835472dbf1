/*
 * Provides document type groups by wrapping the data access's group data objects in
 * DocumentTypeGroupImpl instances. DocumentTypeGroups and GetAllDocumentTypeGroups draw on two
 * different data access members. Enumeration and lookup by ID both go through DocumentTypeGroups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.API;
using Meldanix.Common.Core.Data;

namespace Meldanix.Disconnected.Core.Providers.Internal
{
    internal sealed class DocumentTypeGroupProviderImpl : BaseCoreObjectProvider<IDocumentTypeGroupProviderDataAccess, IDocumentTypeGroup, IDocumentTypeGroupDataObject>, IDocumentTypeGroupProvider
    {
        /// <summary>
        /// The data access is taken from the context's data context once, at construction.
        /// </summary>
        internal DocumentTypeGroupProviderImpl(ICommonCoreContext context) : base(context, context.DataContext.DocumentTypeGroupProviderDataAccess)
        {
        }

        public IEnumerable<IDocumentTypeGroup> DocumentTypeGroups
        {
            get
            {
                return GenerateObjectsFromDataObjects(DataAccess.DocumentTypeGroupDataObjects);
            }
        }

        public IEnumerable<IDocumentTypeGroup> GetAllDocumentTypeGroups()
        {
            return GenerateObjectsFromDataObjects(DataAccess.GetAllDocumentTypeGroupDataObjects());
        }

        public IDocumentTypeGroup Find(long ID)
        {
            // This is a linear scan over DocumentTypeGroups only, so a group that appears only in
            // GetAllDocumentTypeGroups yields null. When IDs are duplicated, the first match wins;
            // the document type provider's SingleOrDefault throws instead.
            return DocumentTypeGroups.FirstOrDefault(dtg => dtg.ID == ID);
        }

        protected override IDocumentTypeGroup CreateCoreObject(IDocumentTypeGroupDataObject dataObject)
        {
            return new DocumentTypeGroupImpl(CoreContext, dataObject);
        }

        public override IEnumerator<IDocumentTypeGroup> GetEnumerator()
        {
            return DocumentTypeGroups.GetEnumerator();
        }

        public IDocumentTypeGroup Find(string name)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<IDocumentType> GetDocumentTypes(IDocumentTypeGroup documentTypeGroup)
        {
            throw new NotImplementedException();
        }
    }
}
