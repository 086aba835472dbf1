using System;
using System.ComponentModel;
using System.Data.Linq.Mapping;
using Meldanix.Common.Core.Data;
using Meldanix.Data;
using Meldanix.Disconnected.Core.Data;
using FenteLor;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// Provides information on the keyword types associated with a document type.
    /// </summary>
    [Table]
    [DisplayName("Document Type / Keyword Type Relation")]
    [TypeConverter(typeof (DocumentTypeKeywordTypeConverter))]
    public sealed class DocumentTypeKeywordType : GenericDisconnectedObject<DocumentTypeKeywordType>, IDataObject, ICacheable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentTypeKeywordType"/> class.
        /// </summary>
        public DocumentTypeKeywordType()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentTypeKeywordType"/> class.
        /// </summary>
        /// <param name="documentTypeID">The document type ID.</param>
        /// <param name="keywordTypeID">The keyword type ID.</param>
        public DocumentTypeKeywordType(long documentTypeID, long keywordTypeID)
        {
            // DocumentTypeID and KeywordTypeID together form the key, so a keyword type appears at
            // most once per document type.
            DocumentTypeID = documentTypeID;
            KeywordTypeID = keywordTypeID;
        }

        /// <summary>
        /// Gets or sets the document type ID
        /// </summary>
        /// <value>
        /// The local ID of the document type.
        /// </value>
        [Column(
            DbType = "bigint NOT NULL", IsPrimaryKey = true,
            UpdateCheck = UpdateCheck.Never), Category("DocumentType-KeywordType Relation Information")]
        public long DocumentTypeID
        {
            get { return GetValue<long>(); }
            set { SetValue("DocumentTypeID", value); }
        }

        /// <summary>
        /// Gets or sets the keyword type ID
        /// </summary>
        /// <value>
        /// The keyword type ID.
        /// </value>
        [Column(
            DbType = "bigint NOT NULL", IsPrimaryKey = true,
            UpdateCheck = UpdateCheck.Never), Category("DocumentType-KeywordType Relation Information")]
        public long KeywordTypeID
        {
            get { return GetValue<long>(); }
            set { SetValue("KeywordTypeID", value); }
        }

        /// <summary>
        /// Gets or sets if uniquess is required for a new document
        /// </summary>
        /// <value>
        /// True if uniquess is required for a new document; otherwise false.
        /// </value>
        [Column(
            DbType = "bit NULL",
            UpdateCheck = UpdateCheck.Never), Category("DocumentType-KeywordType Relation Information")]
        public bool NewDocUnique
        {
            get { return GetValue<bool>(); }
            set { SetValue("NewDocUnique", value); }
        }

        /// <summary>
        /// Rowversion column with the same concurrency behaviour as the other relation tables:
        /// database generated, checked on every update, and re-read after writes.
        /// </summary>
        [Browsable(false)]
        [Column(
            Name = "Timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false,
            IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always)]
        protected override System.Data.Linq.Binary Timestamp
        {
            get { return GetTimestamp(); }

            set { SetTimestamp(value); }
        }

        /// <summary>
        /// In the legacy-named members every setter throws NotImplementedException. Only
        /// keytypenum, itemtypenum and makesdocunique read stored values. The rest return fixed 0
        /// or an empty string.
        /// </summary>
        public long keytypenum
        {
            get { return KeywordTypeID; }
            set { throw new NotImplementedException(); }
        }
        public long itemtypenum
        {
            get { return DocumentTypeID; }
            set { throw new NotImplementedException(); }
        }
        public long keyreq
        {
            get { return 0; }
            set { throw new NotImplementedException(); }
        }
        public long keysetnum
        {
            get { return 0; }
            set { throw new NotImplementedException(); }
        }
        public long seqnum
        {
            get { return 0; }
            set { throw new NotImplementedException(); }
        }
        public string defaultkeywordvalue
        {
            get { return string.Empty; }
            set { throw new NotImplementedException(); }
        }
        public long keyposx
        {
            get { return 0; }
            set { throw new NotImplementedException(); }
        }
        public long keyposy
        {
            get { return 0; }
            set { throw new NotImplementedException(); }
        }
        public long keysizex
        {
            get { return 0; }
            set { throw new NotImplementedException(); }
        }
        public long keysizey
        {
            get { return 0; }
            set { throw new NotImplementedException(); }
        }
        public long keymagnify
        {
            get { return 0; }
            set { throw new NotImplementedException(); }
        }

        public long makesdocunique
        {
            // Maps the stored flag to 1 for true and 0 for false.
            get { return NewDocUnique ? 1 : 0; }
            set { throw new NotImplementedException(); }
        }
        public long apikeytypenum
        {
            get { return 0; }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Always 0 here, whatever the relation row holds. The same holds for readonly and
        /// doubleblind.
        /// </summary>
        public long hidden
        {
            get { return 0; }
            set { throw new NotImplementedException(); }
        }

        public long @readonly
        {
            get { return 0; }
            set { throw new NotImplementedException(); }
        }

        public long doubleblind
        {
            get { return 0; }
            set { throw new NotImplementedException(); }
        }

        public long keyreqretrieval
        {
            get { return 0; }
            set { throw new NotImplementedException(); }
        }

        public long flags
        {
            get { return 0; }
            set { throw new NotImplementedException(); }
        }
        public long ignoreautoindex
        {
            get { return 0; }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Sets the values of the DataObject to the values of this instance.
        /// </summary>
        /// <param name="dataObject">The Data Object to set.</param>
        public void LoadDataObject(DataObject dataObject)
        {
            // dataObject must be an itemtypexkeyword. Any other type, and null, fails the is test
            // and throws a plain Exception.
            var itemtypexkeyword = dataObject as itemtypexkeyword;
            if (!(dataObject is itemtypexkeyword))
                throw new Exception();
            itemtypexkeyword.keytypenum = KeywordTypeID;
            itemtypexkeyword.itemtypenum = DocumentTypeID;
            // Only these fields are written. Every other field on the target keeps its previous
            // value.
            itemtypexkeyword.defaultkeywordvalue = string.Empty;
            itemtypexkeyword.makesdocunique = (NewDocUnique ? 1 : 0);
            itemtypexkeyword.hidden = 0;
            // Both flags are cleared, so the target reads as an existing, unmodified record.
            itemtypexkeyword.IsDirty = false;
            itemtypexkeyword.IsNew = false;
        }
    }
}
