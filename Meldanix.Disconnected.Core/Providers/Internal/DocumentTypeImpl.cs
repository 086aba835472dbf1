/*
 * Wraps a document type data object. The ID and name come straight from itemtypenum and
 * itemtypename. The icon, group, keyword types and keyword record types are looked up on every
 * read through the context's providers, the session and the KeywordRecordType helper. Each access
 * may therefore query again and build new provider objects.
 */
using System;
using Meldanix.Common.Core.API;
using Meldanix.Common.Core.Data;
using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;

namespace Meldanix.Disconnected.Core.Providers.Internal
{
    internal sealed class DocumentTypeImpl : BaseCoreObject<IDocumentTypeDataObject>, IDocumentType
    {
        /// <summary>
        /// This is the same context the base holds, but typed as ICommonCoreContext; IconID reaches
        /// the document type provider through it.
        /// </summary>
        private readonly ICommonCoreContext _briefcaseContext;

        public DocumentTypeImpl(ICommonCoreContext context, IDocumentTypeDataObject dataObject) : base(context, dataObject)
        {
            _briefcaseContext = context;
        }

        public override long ID
        {
            get { return DataObject.itemtypenum; }
        }

        public string Name
        {
            get { return DataObject.itemtypename; }
        }

        public long IconID
        {
            // Asks the context's document type provider for the icon of this type's ID. With
            // CoreContext, each read builds a new provider, which forwards to its data access.
            get { return _briefcaseContext.DocumentTypeProvider.GetIconIDForDocumentTypeID(ID); }
        }

        public string NameLocalized
        {
            // Returns Name unchanged; no localization is applied here.
            get { return Name; }
        }

        public long AutofillKeysetID
        {
            get { throw new NotImplementedException(); }
        }

        public long DocumentTypeGroupID
        {
            get 
            {
                // Confirms the group through the group provider instead of returning
                // itemtypegroupnum directly. For example, itemtypegroupnum 7 with group 7 present
                // in DocumentTypeGroups gives 7; if no group 7 is listed there, the result is 0.
                IDocumentTypeGroup documentTypeGroup = CoreContext.DocumentTypeGroupProvider.Find(DataObject.itemtypegroupnum);
                if(documentTypeGroup != null)
                {
                    return documentTypeGroup.ID;
                }

                return 0;
            }
        }

        public bool AutoExpandMIKG
        {
            get { throw new NotImplementedException(); }
        }

        public string AutoNameTemplate
        {
            get { throw new NotImplementedException(); }
        }

        public bool IsRenditionable
        {
            get { throw new NotImplementedException(); }
        }

        public bool IsRevisable
        {
            get { throw new NotImplementedException(); }
        }

        public long FileTypeID
        {
            get { throw new NotImplementedException(); }
        }

        [Obsolete]
        public long KeysetID
        {
            get { throw new NotImplementedException(); }
        }

        public ICoreObjectList<IKeywordType> KeywordTypes
        {
            // Passes this document type as the container, so the data source's keyword type
            // provider returns its keyword types. Nothing is cached, so each read asks again.
            get { return CoreContext.Session.DataSource.KeywordTypeProvider.GetKeywordTypesForContainer(this); }
        }

        public ICoreObjectList<IKeywordType> AutoDisplayKeywordTypes
        {
            get { throw new NotImplementedException(); }
        }

        public KeyQueryType KeywordQueryType
        {
            get { throw new NotImplementedException(); }
        }

        public ICoreObjectList<IKeywordType> ReadOnlyKeywordTypes
        {
            get { throw new NotImplementedException(); }
        }

        public ICoreObjectList<IKeywordType> HiddenKeywordTypes
        {
            get { throw new NotImplementedException(); }
        }

        public ICoreObjectList<IKeywordType> SecurityMaskedKeywordTypes
        {
            get { throw new NotImplementedException(); }
        }

        public string AutoNameString
        {
            get { throw new NotImplementedException(); }
        }

        public ICoreObjectList<IKeywordType> GetHiddenKeywordTypes(ISession session)
        {
            throw new NotImplementedException();
        }

        public ICoreObjectList<IKeywordType> GetReadOnlyKeywordTypes(ISession session)
        {
            throw new NotImplementedException();
        }

        public ICoreObjectList<IKeywordType> GetSecurityMaskedKeywordTypes(ISession session)
        {
            throw new NotImplementedException();
        }

        public bool IsKeywordTypeHiddenForSession(ISession session, IKeywordType keywordType)
        {
            throw new NotImplementedException();
        }

        public bool IsKeywordTypeReadOnlyForSession(ISession session, IKeywordType keywordType)
        {
            throw new NotImplementedException();
        }

        public bool IsKeywordTypeSecurityMaskedForSession(ISession session, IKeywordType keywordType)
        {
            throw new NotImplementedException();
        }

        public bool GetKeywordRecordTypeForKeywordType(IKeywordType keywordType, out IKeywordRecordType keywordGroupType)
        {
            // The result and out value come from the KeywordRecordType helper, which searches the
            // list that KeywordRecordTypes builds afresh for this call.
            return KeywordRecordType.GetKeywordRecordTypeForKeywordType(KeywordRecordTypes, keywordType, out keywordGroupType);
        }

        public ICoreObjectList<IKeywordRecordType> KeywordRecordTypes
        {
            get
            {
                // The as-cast cannot produce null, because this class implements IDocumentType; it
                // only fixes the argument's static type. The list is keyed by the session's data
                // source name and rebuilt on each read.
                return KeywordRecordType.GetKeywordRecordTypes(CoreContext.Session.DataSourceName, (this as IDocumentType));
            }
        }

        public IDocumentTypeOptions Options
        {
            get { throw new NotImplementedException(); }
        }

        public long RawRevisionFlags
        {
            get { throw new NotImplementedException(); }
        }

        public long UIFlags
        {
            get { throw new NotImplementedException(); }
        }

        public ICoreObjectList<IImageMask> ImageMasks
        {
            get { throw new NotImplementedException(); }
        }

        public long DiskgroupID
        {
            get { throw new NotImplementedException(); }
        }

        public string DocumentDateDisplayName
        {
            get { throw new NotImplementedException(); }
        }

        public bool DoIApplyImageMasks(ISession session)
        {
            throw new NotImplementedException();
        }
    }
}
