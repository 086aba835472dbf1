/*
 * Provides document types by wrapping the data access's document type data objects in
 * DocumentTypeImpl instances. Lookup by ID and icon lookup are built on the same data access.
 * Enumeration and Find both go through DocumentTypes, not GetAllDocumentTypes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.API;
using Meldanix.Common.Core.Data;

namespace Meldanix.Disconnected.Core.Providers.Internal
{
    internal sealed class DocumentTypeProviderImpl : BaseCoreObjectProvider<IDocumentTypeProviderDataAccess, IDocumentType, IDocumentTypeDataObject>, IDocumentTypeProvider
    {
        /// <summary>
        /// DocumentTypeImpl needs an ICommonCoreContext, but the base exposes the context only as
        /// ICoreContext, so the constructor argument is kept here under its original type.
        /// </summary>
        private readonly ICommonCoreContext _briefcaseContext;
        public DocumentTypeProviderImpl(ICommonCoreContext context) : base(context, context.DataContext.DocumentTypeProviderDataAccess)
        {
            _briefcaseContext = context;
        }

        public IEnumerable<IDocumentType> DocumentTypes
        {
            get
            {
                return GenerateObjectsFromDataObjects(DataAccess.DocumentTypeDataObjects);
            }
        }

        public IEnumerable<IDocumentType> GetAllDocumentTypes()
        {
            return GenerateObjectsFromDataObjects(DataAccess.GetAllDocumentTypeDataObjects());
        }

        public IDocumentType Find(long ID)
        {
            // SingleOrDefault returns null when no type matches and throws
            // InvalidOperationException if two document types share the ID.
            return DocumentTypes.SingleOrDefault(dt => dt.ID == ID);
        }

        public long GetIconIDForDocumentTypeID(long ID)
        {
            // Goes straight to the data access without building a DocumentTypeImpl.
            return DataAccess.GetIconIDForDocumentTypeID(ID);
        }

        protected override IDocumentType CreateCoreObject(IDocumentTypeDataObject dataObject)
        {
            return new DocumentTypeImpl(_briefcaseContext, dataObject);
        }

        public override IEnumerator<IDocumentType> GetEnumerator()
        {
            return DocumentTypes.GetEnumerator();
        }

        public IDocumentType Find(string name)
        {
            throw new NotImplementedException();
        }
    }
}
