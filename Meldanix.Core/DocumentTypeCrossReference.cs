namespace Meldanix.Core
{
    using System;
    using System.Collections.Generic;

    using Meldanix.Core.Data;
    using Meldanix.Common;
    using Meldanix.Data.Legacy;
    using FenteLor;

    /// <summary>
    /// Represents the data structure that contains the links for a document type cross references
    /// </summary>
    public class DocumentTypeCrossReference : CoreDataObjectContainerDataSourceBased<itemtypexref>, INameLocalized
    {
        private DocumentType _targetDocumentType;

        /// <summary>
        /// Loads cross reference data based on the saved links to document types between the given
        /// document types and creates objects
        /// </summary>
        public static DocumentTypeCrossReferenceList GetDocumentTypeCrossReferences(string datasourceName)
        {
            // Cached per datasource; the session overload below builds on this cached list.
            return CoreUtility.GetDatasourceCollection<DocumentTypeCrossReferenceList>(datasourceName, new DatasourceLoader<DocumentTypeCrossReferenceList>((dsn) => { return loadCrossReferenceInfo(dsn); }), CacheKey.DocumentTypeCrossReferenceList);
        }

        /// <summary>
        /// Loads cross reference data based on the saved links to document types between the given
        /// document types and creates objects
        /// </summary>
        private static DocumentTypeCrossReferenceList loadCrossReferenceInfo(string datasourceName)
        {
            ICrossReferenceDataAccess dataAccess = CrossReferenceDataAccessRegistry.Instance.GetService().Create(datasourceName);
            return dataAccess.GetDocumentTypeCrossReferences();
        }

        /// <summary>
        /// Gets the document type cross references for the given <see cref="Session"/>.
        /// </summary>
        /// <param name="session">The session to get the data for.</param>
        public static DocumentTypeCrossReferenceList GetDocumentTypeCrossReferences(Session session)
        {
            // Cached per session under its own key, separate from the datasource cache.
            return CoreUtility.GetSessionCollection<DocumentTypeCrossReferenceList>(session, new SessionLoader<DocumentTypeCrossReferenceList>((s) => { return loadCrossReferenceInfo(s); }), CacheKey.DocTypeCrossReferenceList);
        }

        /// <summary>
        /// Loads all document type cross references for the given session and returns the complete list.
        /// </summary>
        /// <param name="session">The session to query.</param>
        private static DocumentTypeCrossReferenceList loadCrossReferenceInfo(Session session)
        {
            // Builds a new list and copies the cached datasource entries into it, so changes to
            // the session list do not reach the shared cache.
            DocumentTypeCrossReferenceList docTypeCrossReferences = new DocumentTypeCrossReferenceList();
            // Each add goes through the list's Add override, which updates
            // CanRunKeywordCrossReference for this new list.
            docTypeCrossReferences.AddRange(GetDocumentTypeCrossReferences(session.DataSourceName));
            return docTypeCrossReferences;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentTypeCrossReference"/> class.
        /// </summary>
        public DocumentTypeCrossReference()
            : base()
        {
        }

        /// <summary>
        /// This is the source document type id of the cross-reference
        /// </summary>
        internal Int64 SourceDocumentTypeID
        {
            get { return this.dataObject.itemtypenum; }
        }
        
        /// <summary>
        /// This is the target document type id of the cross-reference
        /// </summary>
        public Int64 TargetDocumentTypeID
        {
            get { return this.dataObject.xrefitemtypenum; }
        }

        /// <summary>
        /// Gets the type of the cross reference.
        /// </summary>
        internal XRefType CrossReferenceType
        {
            get
            {
                return (XRefType)this.dataObject.xreftype; 
            }
        }

        /// <summary>
        /// Provides the document type name formatted for display.
        /// </summary>
        public string NameLocalized
        {
            get
            {
                if (_targetDocumentType == null)
                {
                    // Double-checked lock so the target type is looked up only once; a target that
                    // is not found is looked up again on each call.
                    lock (_lock)
                    {
                        if (_targetDocumentType == null)
                        {
                            // Uses the datasource-wide list, so names come out even for types the
                            // session cannot see.
                            _targetDocumentType = DocumentType.GetDocumentTypes(this.DataSourceName)
                                .Find(this.TargetDocumentTypeID);
                        }
                    }
                }

                if (_targetDocumentType != null)
                {
                    return _targetDocumentType.NameLocalized;
                }
                else
                {
                    // An unknown target type shows as an empty name rather than null.
                    return string.Empty;
                }
            }
        }
        /// <summary>
        /// _lock is set up by its initializer before the constructor body runs, so it is never null
        /// when used.
        /// </summary>
        private object _lock = new object();

        /// <summary>
        /// The values for the type of CrossReference
        /// </summary>
        internal enum XRefType : long
        {
            /// <summary>
            /// Standard=0 and Template=1 come from declaration order and must match the stored
            /// xreftype values.
            /// </summary>
            Standard,
            Template
        }
    }
}
