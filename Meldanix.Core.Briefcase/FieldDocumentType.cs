using System;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Briefcase
{
    /// <summary>
    /// This class holds all the data for a Field Application document type
    /// </summary>
    public class FieldDocumentType : DataObjectContainer<fappdoctypes>, IDataIndexedById
    {
        private DocumentType _doctype;
        private KeywordType _keywordtype;

        /// <summary>
        /// Initializes a new instance of Field Document Type
        /// </summary>
        public FieldDocumentType()
        {
        }
        
        /// <summary>
        /// Initializes a new instance of Field Document Type
        /// </summary>
        /// <param name="fieldappid">Field Application ID</param>
        /// <param name="doctypeID">Document Type ID</param>
        /// <param name="keywordtypeID">Keyword Type ID</param>
        /// <param name="includeCrossRef">Include Cross References</param>
        /// <param name="maximumAgeInSeconds">Maximum Age in Seconds</param>
        public FieldDocumentType(long fieldappid, long doctypeID, long keywordtypeID, bool includeCrossRef,
                                 long maximumAgeInSeconds)
        {
            this.FieldApplicationID = fieldappid;
            this.DocumentTypeID = doctypeID;
            this.KeywordTypeID = keywordtypeID;
            this.IncludeCrossReferences = includeCrossRef;
            this.MaximumAgeInSeconds = maximumAgeInSeconds;
        }

        /// <summary>
        /// Gets or Sets Field Application ID
        /// </summary>
        private long FieldApplicationID
        {
            get { return dataObject.fieldappid; }
            set { dataObject.fieldappid = value; }
        }

        /// <summary>
        /// Gets or Sets Document Type ID
        /// </summary>
        private long DocumentTypeID
        {
            get { return dataObject.itemtypenum; }
            set { dataObject.itemtypenum = value; }
        }

        /// <summary>
        /// Gets or Sets Keyword Type ID
        /// </summary>
        private long KeywordTypeID
        {
            get { return dataObject.keytypenum; }
            set { dataObject.keytypenum = value; }
        }

        /// <summary>
        /// Gets or Sets whether Cross References Should be Used
        /// </summary>
        public bool IncludeCrossReferences
        {
            get { return dataObject.getcrossrefs != 0; }
            private set { dataObject.getcrossrefs = value ? 1 : 0; }
        }

        /// <summary>
        /// Gets or Sets Maximum Age in Seconds
        /// </summary>
        /// <remarks>Prevents Documents which are newer than the given value from being included in queries</remarks>
        public long MaximumAgeInSeconds
        {
            get { return dataObject.asofdate; }
            set { dataObject.asofdate = value; }
        }

        /// <summary>
        /// Gets Document Type
        /// </summary>
        public DocumentType DocumentType
        {
            get { return _doctype; }
        }

        /// <summary>
        /// Gets Keyword Type
        /// </summary>
        public KeywordType KeywordType
        {
            get { return _keywordtype; }
        }

        /// <summary>
        /// Loads Data Object
        /// </summary>
        /// <param name="loader">Data Object Loader</param>
        public override void Load(IDataObjectLoader loader)
        {
            Session session = loader.Tag as Session;
            Guard.VerifyArgumentNotNull(session, "Session");
            base.Load(loader);
            // Users with the ManageDatabaseElements right look up from the full data source list.
            // Other users look up through the session-filtered list, so _doctype may be null when
            // they cannot see the type.
            if (User.AccessPermissions(session, ConfigurationRight.ManageDatabaseElements))
            {
                _doctype = DocumentType.GetDocumentTypes(session.DataSourceName).Find(this.DocumentTypeID);
            }
            else
            {
                _doctype = DocumentType.GetDocumentTypes(session).Find(this.DocumentTypeID);
            }
            _keywordtype = KeywordType.GetKeywordTypes(session.DataSourceName).Find(this.KeywordTypeID);
        }
        
        /// <summary>
        /// Gets ID value of this data item
        /// </summary>
        /// <value></value>
        /// <remarks>
        /// This property is used by the DataObjectList.IndexBy method.
        /// </remarks>
        public long ID
        {
            // Indexing by ID uses the document type, so a list should hold at most one entry per
            // document type.
            get { return DocumentTypeID; }
        }

        /// <summary>
        /// Gets whether this particular Field Document Type has a Maximum Age (in seconds) defined
        /// </summary>
        public bool HasDocumentMaximumAgeDefined
        {
            // Zero or a negative value means no age limit applies.
            get { return MaximumAgeInSeconds > 0; }
        }
    }

    /// <summary>
    /// Represents a List of Field Document Types
    /// </summary>
    public class FieldDocumentTypeList : DataObjectList<FieldDocumentType>
    {
    }
}
