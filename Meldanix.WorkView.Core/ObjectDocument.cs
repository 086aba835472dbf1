/*
 * Links one document to one WorkView object through a row of the rmobjectdocuments table. The item
 * number, name and date, the object ID and the row key all live in that row. A universal document
 * ID and a document source are kept only in fields. Each constructor chains to the first one,
 * which sets the data source and requires a document provider. The others fill the row from a
 * document or from raw values. GetDocument loads the document by item number only on first use and
 * caches it, and Initialize gives the row a new key.
 */
namespace Meldanix.WorkView.Core
{
    using Meldanix;
    using Meldanix.Common;
    using Meldanix.Data;
    using Meldanix.Providers;
    using IDocumentProvider = Meldanix.Providers.IDocumentProvider;
    using FenteLor;
    using Meldanix.WorkView.Attributes;
    using System;
    using Guard = Meldanix.Common.Guard;

    internal class ObjectDocument : BasicDataObjectContainer<rmobjectdocuments>, IObjectDocument
    {
        private IDocumentProvider _documentProvider;
        private IDocument _document;
        /// <summary>
        /// Starts as an empty string, not null, and is never copied into the row.
        /// </summary>
        private string _universalDocumentID = string.Empty;
        private DocumentSourceType _documentSource;

        internal ObjectDocument(string dataSourceName, rmobjectdocuments dataObject, IDocumentProvider documentProvider)
            : base(dataObject)
        {
            Guard.VerifyArgumentNotNull(documentProvider);

            this._documentProvider = documentProvider;
            this.DataSourceName = dataSourceName;
        }

        /// <summary>
        /// The given document is cached, so GetDocument returns it without calling the provider. ID
        /// stays unset until Initialize runs.
        /// </summary>
        internal ObjectDocument(string dataSourceName, IDocument document, long objectId, IDocumentProvider documentProvider)
            : this(dataSourceName, new rmobjectdocuments(), documentProvider)
        {
            Guard.VerifyArgumentNotNull(document, nameof(document));
            Guard.VerifyArgumentNotNull(documentProvider);

            this._documentProvider = documentProvider;
            this.ItemNum = document.ID;
            this.ItemName = document.Name;
            this.ItemDate = document.DocumentDate;
            this.ObjectID = objectId;
            this._document = document;
        }

        /// <summary>
        /// itemNum must be above zero because GetDocument later uses it to load the document from
        /// the provider.
        /// </summary>
        internal ObjectDocument(string dataSourceName, long itemNum, string itemName, DateTime dateTime, long objectId, IDocumentProvider documentProvider)
            : this(dataSourceName, new rmobjectdocuments(), documentProvider)
        {
            Guard.VerifyArgumentGreaterThanZero(itemNum, nameof(itemNum));
            Guard.VerifyArgumentNotNull(itemName, nameof(itemName));
            Guard.VerifyArgumentNotNull(documentProvider);

            this._documentProvider = documentProvider;
            this.ItemNum = itemNum;
            this.ItemName = itemName;
            this.ItemDate = dateTime;
            this.ObjectID = objectId;
        }

        /// <summary>
        /// ItemNum is not set here, so a later GetDocument call looks up whatever item number the
        /// new row holds.
        /// </summary>
        internal ObjectDocument(string dataSourceName, string universalID, string itemName, DateTime dateTime, long objectId, IDocumentProvider documentProvider)
            : this(dataSourceName, new rmobjectdocuments(), documentProvider)
        {
            Guard.VerifyArgumentNotNull(itemName, nameof(itemName));
            Guard.VerifyArgumentNotNull(documentProvider);

            this._documentProvider = documentProvider;
            this.UniversalDocumentID = universalID;
            this.ItemName = itemName;
            this.ItemDate = dateTime;
            this.ObjectID = objectId;
        }

        public string DataSourceName { get; private set; }

        /// <summary>
        /// The DatabaseColumn attributes map each row-backed property to its column name; the
        /// setters write straight into the row.
        /// </summary>
        [DatabaseColumn("itemdate")]
        public DateTime ItemDate
        {
            get
            {
                return this.DataObject.itemdate;
            }
            set
            {
                this.DataObject.itemdate = value;
            }
        }

        [DatabaseColumn("itemname")]
        public string ItemName
        {
            get
            {
                return this.DataObject.itemname;
            }
            set
            {
                this.DataObject.itemname = value;
            }
        }

        [DatabaseColumn("itemnum")]
        public long ItemNum
        {
            get
            {
                return this.DataObject.itemnum;
            }
            set
            {
                this.DataObject.itemnum = value;
            }
        }

        [DatabaseColumn("objectid")]
        public long ObjectID
        {
            get
            {
                return this.DataObject.objectid;
            }
            set
            {
                this.DataObject.objectid = value;
            }
        }

        [DatabaseColumn("objectdocumentid")]
        public long ID
        {
            get
            {
                return this.DataObject.objectdocumentid;
            }
            set
            {
                this.DataObject.objectdocumentid = value;
            }
        }

        public string UniversalDocumentID
        {
            get
            {
                return this._universalDocumentID;
            }
            set
            {
                this._universalDocumentID = value;
            }
        }

        public DocumentSourceType DocumentSource
        {
            get
            {
                return this._documentSource;
            }
            set
            {
                this._documentSource = value;
            }
        }

        /// <summary>
        /// Lazy load: the provider is called only while no document is cached, so the session
        /// matters only on that first call. If the provider returns null, the next call tries
        /// again.
        /// </summary>
        public IDocument GetDocument(
            ISession session)
        {
            if (this._document == null)
            {
                this._document = this._documentProvider.GetDocument(session, this.ItemNum);
            }
            return this._document;
        }

        /// <summary>
        /// Uses the dataSourceName argument, not the DataSourceName property, to draw the next key
        /// for this table; call it before saving a new row.
        /// </summary>
        public void Initialize(string dataSourceName)
        {
            this.DataObject.objectdocumentid =
                KeyGenerator.GenerateKey<rmkey>(
                    dataSourceName,
                    TableDefinitionManager.GetTableDefinition<rmobjectdocuments>().TableName);
        }

        /// <summary>
        /// Replaces the cached document; passing null makes the next GetDocument fetch it again by
        /// ItemNum.
        /// </summary>
        public void SetDocument(IDocument document)
        {
            this._document = document;
        }
    }
}
