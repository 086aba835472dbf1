/*
 * Maps one row of the DocumentPage table to an entity whose primary key combines Page, DocumentID,
 * RenditionID and RevisionID. Most column properties read and write through the base class's
 * GetValue/SetValue store. Four string fields (content type, extension, command line, file
 * extension) are held encrypted in their columns. Each has a plain-text wrapper that checks the
 * unencrypted length, encrypts the value, and passes it to the encrypted property. The page's
 * bytes are opened on demand by FileID for the current user, and the add/modify update events
 * refuse a zero RenditionID.
 */
using System;
using System.Data.Linq.Mapping;
using System.ComponentModel;
using System.IO;
using Meldanix.Common.Forms;
using Meldanix.Disconnected.Core.Data;
using Guard = Meldanix.Common.Guard;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Disconnected.Core.DataContexts;

namespace Meldanix.Disconnected.Core
{
    [Table(Name = @"DocumentPage")]
    [Index(nameof(DocumentID))]
    [DisplayName(@"Document Page")]
    [TypeConverter(typeof(DocumentPageConverter))]
    public sealed class DocumentPageDataObject : GenericDisconnectedObject<DocumentPageDataObject>, IStreamable, IWithFileID, IWithDocumentID
    {
        /// <summary>
        /// Each ENCRYPTED… value is the storage length EncryptionManager computes for ciphertext of
        /// a plain string of the paired maximum. The encrypted setters pass it to SetStringValue,
        /// while the plain-text setters check against the unencrypted const. Referring to a const
        /// declared further down is fine because consts are compile-time values, not initialised in
        /// textual order.
        /// </summary>
        internal static readonly int ENCRYPTEDEXTENSIONMAXLEN = EncryptionManager.ComputeEncryptedStorageLength(4);
        internal const int EXTENSIONMAXLEN = 4;
        internal static readonly int ENCRYPTEDCOMMANDLINEMAXLEN = EncryptionManager.ComputeEncryptedStorageLength(COMMANDLINEMAXLEN);
        internal const int COMMANDLINEMAXLEN = 200;
        internal static readonly int ENCRYPTEDFILEEXTENSIONMAXLEN = EncryptionManager.ComputeEncryptedStorageLength(4);
        internal const int FILEEXTENSIONMAXLEN = 4;
        internal static readonly int ENCRYTPEDCONTENTTYPEMAXLEN = EncryptionManager.ComputeEncryptedStorageLength(CONTENTTYPEMAXLEN);
        internal const int CONTENTTYPEMAXLEN = 100;

        #region Constructor/Dispose

        public DocumentPageDataObject()
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Page is one of four primary-key columns, together with DocumentID, RenditionID and
        /// RevisionID. ToString adds 1 for display, so a stored 0 is shown as page #1.
        /// </summary>
        [Column(Name = @"Page", DbType = @"bigint NOT NULL", IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never)]
        [Category("Document Page Information")]
        public long Page
        {
            get { return GetValue<long>(); }
            set { SetValue("Page", value); }
        }

        /// <summary>
        /// Part of the composite key. The Index attribute on the class is over this column.
        /// </summary>
        [Column(Name = @"DocumentID", DbType = @"bigint NOT NULL", IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never)]
        [Resolve(typeof(DocumentDataObject))]
        [Category("Document Page Information")]
        public long DocumentID
        {
            get { return GetValue<long>(); }
            set { SetValue("DocumentID", value); }
        }

        [Column(DbType = @"bigint not null default '0'")]
        [Category("Document Page Information")]
        public long RemoteDocumentID
        {
            get { return GetValue<long>(); }
            set { SetValue("RemoteDocumentID", value); }
        }

        /// <summary>
        /// The database default is 0, but CreateNewEvent and CreateModifiedEvent throw when
        /// RenditionID is 0, so it must be set to a non-zero value before the page is added or
        /// modified.
        /// </summary>
        [Column(Name = @"RenditionID", DbType = @"bigint NOT NULL DEFAULT '0'", IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never)]
        [Category("Document Page Information")]
        public long RenditionID
        {
            get { return GetValue<long>(); }
            set { SetValue("RenditionID", value); }
        }

        [Column(Name = @"RevisionID", DbType = @"bigint NOT NULL DEFAULT '0'", IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never)]
        [Category("Document Page Information")]
        public long RevisionID
        {
            get { return GetValue<long>(); }
            set { SetValue("RevisionID", value); }
        }

        [Column(Name = @"FileID", DbType = @"bigint NOT NULL", UpdateCheck = UpdateCheck.Never)]
        [Category("Document Page Information")]
        public long FileID
        {
            get { return GetValue<long>(); }
            set { SetValue("FileID", value); }
        }

        /// <summary>
        /// The column holds ciphertext, hence nvarchar(312) against a 100-character plain limit.
        /// The stored value is keyed by the column name "ContentType", while SetStringValue also
        /// receives the encrypted length limit and the property name "EncryptedContentType" as
        /// separate arguments. ReadOnly keeps the ciphertext from being edited in a property grid.
        /// </summary>
        [Column(Name = @"ContentType", DbType = @"nvarchar(312)", UpdateCheck = UpdateCheck.Never)]
        [Category("Document Page Information")]
        [EncryptedStorage(@"ContentType", CONTENTTYPEMAXLEN)]
        [ReadOnly(true)]
        public string EncryptedContentType
        {
            get { return GetValue<string>(@"ContentType"); }
            set { SetStringValue(@"ContentType", value, ENCRYTPEDCONTENTTYPEMAXLEN, @"EncryptedContentType"); }
        }

        /// <summary>
        /// RefreshProperties.All makes a property grid re-read every property after an edit, so the
        /// encrypted counterpart shows its new value.
        /// </summary>
        [Category("Document Page Information")]
        [RefreshProperties(RefreshProperties.All)]
        public string ContentType
        {
            get
            {
                // Decrypts on every read; nothing is cached, so the plain value always reflects
                // the current stored ciphertext.
                return EncryptionManager.Instance.Decrypt(EncryptedContentType);
            }
            set
            {
                // The plain value is checked against CONTENTTYPEMAXLEN (100) before encryption.
                // The resulting ciphertext is then bounded by ENCRYTPEDCONTENTTYPEMAXLEN in
                // EncryptedContentType's setter.
                Guard.IsStringLengthUnderMaximum(value, CONTENTTYPEMAXLEN);
                EncryptedContentType = EncryptionManager.Instance.Encrypt(value);
            }
        }

        [Column(Name = @"Extension", DbType = @"nvarchar(24)", UpdateCheck = UpdateCheck.Never)]
        [Category("Document Page Information")]
        [EncryptedStorage(@"Extension", EXTENSIONMAXLEN)]
        [ReadOnly(true)]
        public string EncryptedExtension
        {
            get { return GetValue<string>(@"Extension"); }
            set { SetStringValue(@"Extension", value, ENCRYPTEDEXTENSIONMAXLEN, @"EncryptedExtension"); }
        }

        [Category("Document Page Information")]
        [RefreshProperties(RefreshProperties.All)]
        public string Extension
        {
            get { return EncryptionManager.Instance.Decrypt(EncryptedExtension); }
            set
            {
                // Same check-then-encrypt order as ContentType, with a plain limit of
                // EXTENSIONMAXLEN (4).
                Guard.IsStringLengthUnderMaximum(value, EXTENSIONMAXLEN);
                EncryptedExtension = EncryptionManager.Instance.Encrypt(value);
            }
        }

        [Column(Name = @"CommandLine", DbType = @"nvarchar(612)", UpdateCheck = UpdateCheck.Never)]
        [Category("Document Page Information")]
        [EncryptedStorage(@"CommandLine", COMMANDLINEMAXLEN)]
        [ReadOnly(true)]
        public string EncryptedCommandLine
        {
            get { return GetValue<string>(@"CommandLine"); }
            set { SetStringValue(@"CommandLine", value, ENCRYPTEDCOMMANDLINEMAXLEN, @"EncryptedCommandLine"); }
        }

        [Category("Document Page Information")]
        [RefreshProperties(RefreshProperties.All)]
        public string CommandLine
        {
            get { return EncryptionManager.Instance.Decrypt(EncryptedCommandLine); }
            set
            {
                // Plain limit is COMMANDLINEMAXLEN (200); the encrypted form is limited to
                // ENCRYPTEDCOMMANDLINEMAXLEN by EncryptedCommandLine's setter.
                Guard.IsStringLengthUnderMaximum(value, COMMANDLINEMAXLEN);
                EncryptedCommandLine = EncryptionManager.Instance.Encrypt(value);
            }
        }

        /// <summary>
        /// No DbType is given, so the mapped column type is taken from the long property.
        /// </summary>
        [Column(Name = @"PixelWidth")]
        [Category("Document Page Information")]
        public long PixelWidth
        {
            get { return GetValue<long>(); }
            set { SetValue("PixelWidth", value); }
        }

        [Column(Name = @"PixelHeight")]
        [Category("Document Page Information")]
        public long PixelHeight
        {
            get { return GetValue<long>(); }
            set { SetValue("PixelHeight", value); }
        }

        [Column(Name = @"Rotation")]
        [Category("Document Page Information")]
        public PageRotation Rotation
        {
            get { return GetValue<PageRotation>(); }
            set { SetValue("Rotation", value); }
        }

        [Column(Name = @"Flip")]
        [Category("Document Page Information")]
        public PageFlip Flip
        {
            get { return GetValue<PageFlip>(); }
            set { SetValue("Flip", value); }
        }

        [Column(Name = @"IsText")]
        [Category("Document Page Information")]
        public bool IsText
        {
            get { return GetValue<bool>(); }
            set { SetValue("IsText", value); }
        }

        [Column(Name = @"IsHtml")]
        [Category("Document Page Information")]
        public bool IsHtml
        {
            get { return GetValue<bool>(); }
            set { SetValue("IsHtml", value); }
        }

        [Column(Name = @"IsXml")]
        [Category("Document Page Information")]
        public bool IsXml
        {
            get { return GetValue<bool>(); }
            set { SetValue("IsXml", value); }
        }

        [Column(Name = @"IsVirtual")]
        [Category("Document Page Information")]
        public bool IsVirtual
        {
            get { return GetValue<bool>(); }
            set { SetValue("IsVirtual", value); }
        }

        [Column(Name = @"FormDisplayType")]
        [Category("Document Page Information")]
        public FormDisplayType FormDisplayType
        {
            get { return GetValue<FormDisplayType>(); }
            set { SetValue("FormDisplayType", value); }
        }

        [Column(Name = @"IsReadOnly")]
        [Category("Document Page Information")]
        public bool IsReadOnly
        {
            get { return GetValue<bool>(); }
            set { SetValue("IsReadOnly", value); }
        }

        [Column(Name = @"IsStaticHtml")]
        [Category("Document Page Information")]
        public bool IsStaticHtml
        {
            get { return GetValue<bool>(); }
            set { SetValue("IsStaticHtml", value); }
        }

        [Column(Name = @"FileExtension", DbType = @"nvarchar(24)")]
        [EncryptedStorage(@"FileExtension", FILEEXTENSIONMAXLEN)]
        [ReadOnly(true)]
        [Category("Document Page Information")]
        public string EncryptedFileExtension
        {
            get { return GetValue<string>(@"FileExtension"); }
            set { SetStringValue(@"FileExtension", value, ENCRYPTEDFILEEXTENSIONMAXLEN, @"EncryptedFileExtension"); }
        }

        [Category("Document Page Information")]
        [RefreshProperties(RefreshProperties.All)]
        public string FileExtension
        {
            get { return EncryptionManager.Instance.Decrypt(EncryptedFileExtension); }
            set
            {
                // Plain limit is FILEEXTENSIONMAXLEN (4), checked before encryption like the other
                // encrypted fields.
                Guard.IsStringLengthUnderMaximum(value, FILEEXTENSIONMAXLEN);
                EncryptedFileExtension = EncryptionManager.Instance.Encrypt(value);
            }
        }

        /// <summary>
        /// Calls Document.FromID on every read rather than holding a reference, so the result
        /// always follows the current DocumentID.
        /// </summary>
        [Category("Document Page Information")]
        public Document Document
        {
            get { return Document.FromID(DocumentID); }
        }

        /// <summary>
        /// This and the other auto-properties without a Column attribute are not part of the table
        /// mapping; their values live only on this instance.
        /// </summary>
        [Category("Document Page Information")]
        public long DiskgroupID
        {
            get;
            set;
        }

        [Category("Document Page Information")]
        public long LogicalPlatterID
        {
            get;
            set;
        }

        [Category("Document Page Information")]
        public long PageCount
        {
            get;
            set;
        }

        [Category("Document Page Information")]
        public long TextLineCount
        {
            get;
            set;
        }

        [Column(Name = @"Version", DbType = @"bigint NOT NULL", UpdateCheck = UpdateCheck.Never)]
        [Category("Document Page Information")]
        public long Version
        {
            get { return GetValue<long>(); }
            set { SetValue("Version", value); }
        }

        [Column(Name = @"LinesPerPage", DbType = @"bigint NOT NULL", UpdateCheck = UpdateCheck.Never)]
        [Category("Document Page Information")]
        public long LinesPerPage
        {
            get { return GetValue<long>(); }
            set { SetValue("LinesPerPage", value); }
        }

        [Column(Name = @"FontWidth", UpdateCheck = UpdateCheck.Never)]
        [Category("Document Page Information")]
        public double FontWidth
        {
            get { return GetValue<double>(); }
            set { SetValue("FontWidth", value); }
        }

        [Column(Name = @"FontHeight")]
        [Category("Document Page Information")]
        public double FontHeight
        {
            get { return GetValue<double>(); }
            set { SetValue("FontHeight", value); }
        }

        [Column(Name = @"OverlayXOffset", DbType = @"bigint NOT NULL", UpdateCheck = UpdateCheck.Never)]
        [Category("Document Page Information")]
        public long OverlayXOffset
        {
            get { return GetValue<long>(); }
            set { SetValue("OverlayXOffset", value); }
        }

        [Column(Name = @"OverlayYOffset", DbType = @"bigint NOT NULL", UpdateCheck = UpdateCheck.Never)]
        [Category("Document Page Information")]
        public long OverlayYOffset
        {
            get { return GetValue<long>(); }
            set { SetValue("OverlayYOffset", value); }
        }

        [Column(Name = @"DisplayOverlay", UpdateCheck = UpdateCheck.Never)]
        [Category("Document Page Information")]
        public bool DisplayOverlay
        {
            // Unlike the other getters, names its key explicitly and supplies false as the
            // fallback value.
            get { return GetValue<bool>(@"DisplayOverlay", false); }
            set { SetValue("DisplayOverlay", value); }
        }

        [Category("Document Page Information")]
        public long Size
        {
            get;
            set;
        }

        [Category("Document Page Information")]
        public long Offset
        {
            get;
            set;
        }

        [Category("Document Page Information")]
        public string RelativePath
        {
            get;
            set;
        }

        /// <summary>
        /// A database-generated rowversion marked IsVersion with AutoSync.Always. LINQ to SQL
        /// refreshes it after each insert or update and uses it to detect that the row changed
        /// since it was read. Browsable(false) hides it from property grids.
        /// </summary>
        [Column(Name = @"Timestamp", DbType = @"rowversion NOT NULL", CanBeNull = false, IsDbGenerated = true, AutoSync = AutoSync.Always, IsVersion = true, UpdateCheck = UpdateCheck.Always)]
        [Browsable(false)]
        protected override System.Data.Linq.Binary Timestamp
        {
            get { return GetTimestamp(); }
            set { SetTimestamp(value); }
        }

        [Category("Document Page Information")]
        public Stream Stream
        {
            get
            {
                try
                {
                    // Each read calls GetFileStream again, with the current data context's user
                    // and this page's FileID.
                    return StorageProvider.GetFileStream(OnBaseDataContext.Current.CurrentUser, FileID);
                }
                catch (ArgumentException ex)
                {
                    // Only ArgumentException is translated; it becomes a NotSupportedException
                    // whose message is a resource key, with the original as the inner exception.
                    // Other exceptions pass through unchanged.
                    throw new NotSupportedException(@"STR_EXCEPTION_MSG_INVALIDFILEID", ex);
                }
            }
        }

        #endregion

        #region Public Methods

        public override string ToString()
        {
            // Page is shown one-based, e.g. DocumentID 42 with Page 0 gives "Document 42, Page
            // #1".
            return @"Document " + DocumentID.ToString() + @", Page #" + (Page + 1).ToString();
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Builds the add event, carrying the DocumentID, the Page as a string and a null fourth
        /// argument. It refuses to do so while RenditionID is still 0.
        /// </summary>
        protected override UpdateEvent CreateNewEvent()
        {
            if (RenditionID == 0)
            {
                throw new InvalidOperationException(@"RenditionID of a DocumentPage cannot be zero.");
            }
            return new UpdateEvent(UpdateEventType.AddedDocumentPage, DocumentID, Page.ToString(), null);
        }

        /// <summary>
        /// Same RenditionID check as CreateNewEvent, but reports ModifiedDocumentPage.
        /// </summary>
        protected override UpdateEvent CreateModifiedEvent()
        {
            if (RenditionID == 0)
            {
                throw new InvalidOperationException(@"RenditionID of a DocumentPage cannot be zero.");
            }
            return new UpdateEvent(UpdateEventType.ModifiedDocumentPage, DocumentID, Page.ToString(), null);
        }

        #endregion
    }
}
