/*
 * Maps one LINQ to SQL table row that links a document type ID to a file type ID, indexed on both
 * columns. DocumentType.FileType reads these rows: it matches DocumentTypeID to its own ID, joins
 * to file types by FileTypeID and takes the first match, throwing if none exists.
 */
using System.ComponentModel;
using System.Data.Linq.Mapping;
using Meldanix.Disconnected.Core.Data;

namespace Meldanix.Disconnected.Core
{
    [Table]
    [Index("DocumentTypeID")]
    [Index("FileTypeID")]
    [DisplayName("Document Type / File Type Relation")]
    [TypeConverter(typeof (DocumentTypeFileTypeConverter))]
    public sealed class DocumentTypeFileType : GenericDisconnectedObject<DocumentTypeFileType>, ICacheable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentTypeFileType"/> class.
        /// </summary>
        public DocumentTypeFileType()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentTypeFileType"/> class.
        /// </summary>
        /// <param name="documentTypeID">The document type ID</param>
        /// <param name="fileTypeID">The file type ID.</param>
        public DocumentTypeFileType(long documentTypeID, long fileTypeID)
        {
            DocumentTypeID = documentTypeID;
            FileTypeID = fileTypeID;
        }

        /// <summary>
        /// DocumentTypeID is the only primary key column, so rows are keyed by document type alone
        /// and each document type can hold just one file type row.
        /// </summary>
        [Column(
            DbType = "bigint NOT NULL", IsPrimaryKey = true,
            UpdateCheck = UpdateCheck.Never), Category("DocumentType-FileType Relation Information")]
        public long DocumentTypeID
        {
            get { return GetValue<long>(); }

            set { SetValue("DocumentTypeID", value); }
        }

        [Column(
            DbType = "bigint NOT NULL",
            UpdateCheck = UpdateCheck.Never), Category("DocumentType-FileType Relation Information")]
        public long FileTypeID
        {
            get { return GetValue<long>(); }

            set { SetValue("FileTypeID", value); }
        }

        /// <summary>
        /// The database generates this rowversion value and it is refreshed after every insert or
        /// update. Because it is marked IsVersion, LINQ to SQL compares it on submit to detect
        /// conflicting changes.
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
    }
}
