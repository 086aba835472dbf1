using System;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core
{
    /// <summary> Contains information about what document types are used for what in workflow </summary>
    public sealed class DocumentTypeUsage : DataObjectContainer<doctypeinfo>
    {
        #region Static

        /// <summary>
        /// Loads every document type for the session and passes them to the data layer, which
        /// matches usages against the search text.
        /// </summary>
        public static DocumentTypeUsageList GetDocumentTypesUsages(Session session, string searchText)
        {
            DocumentTypeList documentTypes = DocumentType.GetDocumentTypes(session);
            DocumentTypeDataAccess dataAccess = new DocumentTypeDataAccess(session.DataSourceName);
            return dataAccess.GetDocumentTypeUsages(searchText, documentTypes);
        }

        #endregion

        private DocumentType _documentType;

        /// <summary>
        /// Marked obsolete with error set to true, so source code cannot call it. The constructor
        /// still exists for code that needs a parameterless one.
        /// </summary>
        [Obsolete("Do not use", true)]
        public DocumentTypeUsage()
            : base()
        { }

        /// <summary>
        /// The document type supplies the localized name. The usage row supplies every other
        /// property.
        /// </summary>
        internal DocumentTypeUsage(DocumentType documentType, doctypeinfo usage)
        {
            _documentType = documentType;
            this.dataObject = usage;
        }

        /// <summary> The document type ID</summary>
        public long ID
        {
            get
            {
                return dataObject.itemtypenum;
            }
        }
        /// <summary> The localized document type name </summary>
        public string NameLocalized
        {
            get
            {
                // Assumes a document type was given. With a null type this throws
                // NullReferenceException.
                return _documentType.NameLocalized;
            }
        }
        /// <summary> The business application categories for which this Document Type is used. </summary>
        public string BusinessUsage
        {
            get
            {
                return dataObject.businessapp;
            }
        }
        /// <summary> The departments for which the document is used. </summary>
        public string Departments
        {
            get
            {
                return dataObject.departmentuse;
            }
        }
        /// <summary> The document source where this Document Type is used </summary>
        public string DocumentSource
        {
            get
            {
                return dataObject.documentsource;
            }
        }
        /// <summary> What this Document Type is used for within workflow. </summary>
        public string WorkflowUse
        {
            get
            {
                return dataObject.workflowuse;
            }
        }

    }

    public sealed class DocumentTypeUsageList : DataObjectList<DocumentTypeUsage>
    {
        public DocumentTypeUsageList() : base() { }
    }
}
