using System;
using System.Text;

namespace Meldanix.Unity
{
    /// <summary>
    /// Defines the options you can use when storing a new document
    /// when using <see cref="Storage.StoreNewDocument(System.Collections.Generic.IEnumerable{PageData}, StoreNewDocumentProperties)"/>
    /// </summary>
    /// <example>
    /// The following illustrates the most basic use of this class
    /// for storing files in the Unity system.
    /// <code>
    /// app.Storage.StoreNewDocument(files, app.Storage.CreateStoreNewDocumentProperties(documentType, fileType));
    /// </code>
    /// </example>
    public sealed class StoreNewDocumentProperties : AddOnlyKeywordModifier, IStoreDocumentOptionalProperties
    {
        /// <summary>
        /// Gets or sets the text encoding of the source file if known.
        /// </summary>
        /// <value>The encoding.</value>
        public Encoding TextEncoding { get; set; }

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="StoreNewDocumentProperties"/> class.
        /// </summary>
        /// <param name="app">The app.</param>
        /// <param name="dt">A document type of this document.</param>
        /// <param name="ft">A file type of the file being stored.</param>
        internal StoreNewDocumentProperties(Application app, DocumentType dt, FileType ft)
            : base(app, dt, false)
        {
            // The file type can only be set here and is read-only afterwards, so the store always
            // uses the type chosen when the properties were created.
            FileType = ft;
        }

        #endregion

        /// <summary>
        /// Specifies a comment to be stored with the document.
        /// </summary>
        /// <example>
        /// The below code sample specifies a comment to stored with the 
        /// <see cref="Document"/>.
        /// <code>
        /// StoreNewDocumentProperties storedocument;
        /// storedocument = app.Storage.CreateStoreNewDocumentProperties(documentType, fileType);
        /// storedocument.Comment = "This is a comment.";
        /// app.Storage.StoreNewDocument(files, storedocument);
        /// </code>
        /// </example>
        /// <value>The comment.</value>
        public string Comment { get; set; }

        /// <summary>
        /// Specifies the disk group to store the document in.  If the disk group is not
        /// specified, the default disk group is used.
        /// </summary>
        /// <example>
        /// The below code sample specifies the DiskGroup to store the <see cref="Document"/> in.
        /// <code>
        /// StoreNewDocumentProperties storedocument;
        /// storedocument = app.Storage.CreateStoreNewDocumentProperties(documentType, fileType);
        /// storedocument.DiskgroupID = 1;
        /// app.Storage.StoreNewDocument(files, storedocument);
        /// </code>
        /// </example>
        /// <value>The disk group ID.</value>
        public long DiskgroupID { get; set; }

        /// <summary>
        /// Specifies the date for the system to use for starting a retention. If it is not 
        /// specified the revision date will be used.
        /// </summary>
        /// <example>
        /// The below code sample specifies the specific date for the system to use when 
        /// starting the retention on the <see cref="Document"/>.
        /// <code>
        /// StoreNewDocumentProperties storedocument;
        /// storedocument = app.Storage.CreateStoreNewDocumentProperties(documentType, fileType);
        /// storedocument.DocumentDate = new DateTime();
        /// app.Storage.StoreNewDocument(files, storedocument);
        /// </code>
        /// </example>
        /// <value>The retention date. Null if not specified.</value>
        public DateTime? DocumentDate { get; set; }

        /// <summary>
        /// Specifies whether or not to expand the keyword sets on this document. 
        /// Setting this to false indicates that you want to leave the keyword
        /// sets as keyword set references.  The default is <c>False</c>. Please 
        /// note that if the keyword sets that are on the document are not still 
        /// consistent with the current keysets, you will have non-standard 
        /// keyword sets with the set options array having non-zero values.
        /// </summary>
        /// <example>
        /// The below code sample specifies not to expand the keyword sets in the 
        /// <see cref="Document"/>.
        /// <code>
        /// StoreNewDocumentProperties storedocument;
        /// storedocument = app.Storage.CreateStoreNewDocumentProperties(documentType, fileType);
        /// storedocument.ExpandKeysets = false;
        /// app.Storage.StoreNewDocument(files, storedocument);
        /// </code>
        /// </example>
        /// <value>if true, expand the keyword sets.</value>
        public bool ExpandKeysets { get; set; }

        /// <summary>
        /// Gets the file type for the source file.
        /// </summary>
        /// <value>The type of the file.</value>
        internal FileType FileType { get; }

        #region AllowLogging & AutoName
        /// <summary>
        /// Gets or sets a value indicating whether logging is allowed when storing this document.
        /// </summary>
        /// <value>
        /// 	<see langword="true"/> if logging is allowed; otherwise, <see langword="false"/>.
        /// </value>
        [Obsolete("This property was improperly exposed and should not be used.", true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool AllowLogging { get; set; } = true;

        /// <summary>
        /// Gets or sets if the document is automatically named by the server during store.
        /// </summary>
        /// <value><c>true</c> if document should be automatically named; otherwise, <c>false</c>.</value>
        [Obsolete("This property was improperly exposed and should not be used.", true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool AutoName { get; set; } = true;
        #endregion

        /// <summary>
        /// Specifies the additional options to use when storing a new <see cref="Document"/>.
        /// Only SkipWorkflow and SkipAutoFoldering are permitted.
        /// </summary>
        /// <example>
        /// The below code sample specifies additional options to use when 
        /// storing a new <see cref="Document"/>.
        /// <code>
        /// StoreNewDocumentProperties storedocument;
        /// storedocument = app.Storage.CreateStoreNewDocumentProperties(documentType, fileType);
        /// storedocument.Options = StoreDocumentOptions.SkipAutoFoldering;
        /// app.Storage.StoreNewDocument(files, storedocument);
        /// </code>
        /// </example>
        /// <value>The store document options.</value>
        /// <exception cref="ArgumentException">Invalid options specified.</exception>
        public StoreDocumentOptions Options
        {
            get { return _options; }
            set
            {
                // only allow the options that have been approved to be set
                if ((value | (StoreDocumentOptions.SkipWorkflow | StoreDocumentOptions.SkipAutoFoldering))
                    != (StoreDocumentOptions.SkipWorkflow | StoreDocumentOptions.SkipAutoFoldering))
                {
                    throw ArgumentExceptions.Custom("value", "Invalid options specified.");
                }

                _options = value;
            }
        }
        private StoreDocumentOptions _options;
    }

    /// <summary>
    /// Defines the options you can use when storing a new EForm
    /// when using <see cref="Storage.StoreNewEForm"/>
    /// </summary>
    /// <example>
    /// The following illustrates how to use the class
    /// for storing data in the Unity system.
    /// <code>
    /// app.Storage.StoreNewEForm(app.Storage.CreateStoreNewEFormProperties(documentType, fileType));
    /// </code>
    /// </example>
    public sealed class StoreNewEFormProperties : AddOnlyKeywordModifier, IStoreDocumentOptionalProperties
    {
        /// <summary>
        /// File type IDs that VirtualElectronicFormFileTypeID and ElectronicFormFileTypeID compare
        /// against in VerifyAll; those are the only two types an eform may be stored as.
        /// </summary>
        private const long ElectronicFormFileTypeID = 24;
        private const long VirtualElectronicFormFileTypeID = 27;

        /// <summary>
        /// Gets or sets the text encoding of the source file if known.
        /// </summary>
        /// <value>The encoding.</value>
        public Encoding TextEncoding { get; set; }

        /// <summary>
        /// The list is created empty for each instance and is filled only through AddField, which
        /// rejects duplicate names.
        /// </summary>
        internal FieldList Fields { get; } = new FieldList();

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="StoreNewEFormProperties"/> class.
        /// </summary>
        /// <param name="application">The app.</param>
        /// <param name="dt">A document type of this document.</param>
        /// <param name="ft">A file type of the file being stored.</param>
        internal StoreNewEFormProperties(Application application, DocumentType dt, FileType ft)
            : base(application, dt, false)
        {
            FileType = ft;
        }
        #endregion

        /// <summary>
        /// Specifies a comment to be stored with the document.
        /// </summary>
        /// <value>The comment.</value>
        /// <example>
        /// The below code sample specifies a comment to stored with the 
        /// <see cref="Document"/>.
        /// <code>
        /// StoreNewEFormProperties storedocument;
        /// storedocument = app.Storage.CreateStoreNewEFormProperties(documentType, fileType);
        /// storedocument.Comment = "This is a comment.";
        /// app.Storage.StoreNewEForm(storedocument);
        /// </code>
        /// </example>
        public string Comment { get; set; }

        /// <summary>
        /// Specifies the disk group to store the document in.  If the disk group is not
        /// specified, the default disk group is used.
        /// </summary>
        /// <example>
        /// The below code sample specifies the DiskGroup to store the <see cref="Document"/> in.
        /// <code>
        /// StoreNewEFormProperties storedocument;
        /// storedocument = app.Storage.CreateStoreNewEFormProperties(documentType, fileType);
        /// storedocument.DiskgroupID = 1;
        /// app.Storage.StoreNewEForm(storedocument);
        /// </code>
        /// </example>
        /// <value>The disk group ID.</value>
        public long DiskgroupID { get; set; }

        /// <summary>
        /// Specifies the date for the system to use for starting a retention. If it is not 
        /// specified the revision date will be used.
        /// </summary>
        /// <value>The retention date. Null if not specified.</value>
        /// <example>
        /// The below code sample specifies the specific date for the system to use when 
        /// starting the retention on the <see cref="Document"/>.
        /// <code>
        /// StoreNewEFormProperties storedocument;
        /// storedocument = app.Storage.CreateStoreNewEFormProperties(documentType, fileType);
        /// storedocument.DocumentDate = new DateTime();
        /// app.Storage.StoreNewEForm(storedocument);
        /// </code>
        /// </example>
        public DateTime? DocumentDate { get; set; }

        /// <summary>
        /// Specifies whether or not to expand the keyword sets on this document. 
        /// Setting this to false indicates that you want to leave the keyword
        /// sets as keyword set references.  The default is <c>False</c>. Please 
        /// note that if the keyword sets that are on the document are not still 
        /// consistent with the current keysets, you will have non-standard 
        /// keyword sets with the set options array having non-zero values.
        /// </summary>
        /// <example>
        /// The below code sample specifies not to expand the keyword sets in the 
        /// <see cref="Document"/>.
        /// <code>
        /// StoreNewEFormProperties storedocument;
        /// storedocument = app.Storage.CreateStoreNewEFormProperties(documentType, fileType);
        /// storedocument.ExpandKeysets = false;
        /// app.Storage.StoreNewEForm(storedocument);
        /// </code>
        /// </example>
        /// <value>if true, expand the keyword sets.</value>
        public bool ExpandKeysets { get; set; }

        /// <summary>
        /// Gets the file type for the source file.
        /// </summary>
        /// <value>The type of the file.</value>
        internal FileType FileType { get; }

        #region AllowLogging & AutoName
        /// <summary>
        /// Gets or sets a value indicating whether logging is allowed when storing this document.
        /// </summary>
        /// <value>
        /// 	<see langword="true"/> if logging is allowed; otherwise, <see langword="false"/>.
        /// </value>
        [Obsolete("This property was improperly exposed and should not be used.", true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool AllowLogging { get; set; } = true;

        /// <summary>
        /// Gets or sets if the document is automatically named by the server during store.
        /// </summary>
        /// <value><c>true</c> if document should be automatically named; otherwise, <c>false</c>.</value>
        [Obsolete("This property was improperly exposed and should not be used.", true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool AutoName { get; set; } = true;
        #endregion

        /// <summary>
        /// Specifies the additional options to use when storing a new <see cref="Document"/>.
        /// Only SkipWorkflow and SkipAutoFoldering are permitted.
        /// </summary>
        /// <example>
        /// The below code sample specifies additional options to use when 
        /// storing a new <see cref="Document"/>.
        /// <code>
        /// StoreNewEFormProperties storedocument;
        /// storedocument = app.Storage.CreateStoreNewEFormProperties(documentType, fileType);
        /// storedocument.Options = StoreDocumentOptions.SkipAutoFoldering;
        /// app.Storage.StoreNewEForm(storedocument);
        /// </code>
        /// </example>
        /// <value>The store document options.</value>
        /// <exception cref="ArgumentException">Invalid options specified.</exception>
        public StoreDocumentOptions Options
        {
            get { return _options; }
            set
            {
                // only allow the options that have been approved to be set
                if ((value | (StoreDocumentOptions.SkipWorkflow | StoreDocumentOptions.SkipAutoFoldering))
                    != (StoreDocumentOptions.SkipWorkflow | StoreDocumentOptions.SkipAutoFoldering))
                {
                    throw ArgumentExceptions.Custom("value", "Invalid options specified.");
                }

                _options = value;
            }
        }
        private StoreDocumentOptions _options;

        /// <summary>
        /// Adds a non-keyword field to the EForm. Only one instance of a field can be present
        /// in the Fields collection.
        /// </summary>
        /// <param name="name">The field name.</param>
        /// <param name="value">The field value.</param>
        /// <exception cref="InvalidOperationException">The specified field is a reserved field or was already added.</exception>
        public void AddField(string name, string value)
        {
            // Checks run in order: empty name, reserved name, then duplicate, so a reserved name
            // is reported as reserved even if it was already added.
            if (String.IsNullOrEmpty(name))
                throw ArgumentExceptions.StringNullOrEmpty("name", name);
            if (!Utility.IsValidEFormField(name))
                throw new InvalidOperationException("The specified field is a reserved field.");
            if (Fields.Find(name) != null)
                throw new InvalidOperationException("The specified field was already added.");

            Fields.Add(new Field(name, value));
        }

        #region Internal methods
        internal void VerifyAll()
        {
            // Runs at store time rather than at creation, so properties built with any file type
            // are accepted until StoreNewEForm calls this.
            if (FileType.ID != VirtualElectronicFormFileTypeID && FileType.ID != ElectronicFormFileTypeID)
            {
                throw new InvalidOperationException("Trying to store an Electronic Form as '" + FileType.Name + "'");
            }
            // A virtual eform may not carry fields; only the regular electronic form type accepts
            // fields from AddField.
            if ((FileType.ID == VirtualElectronicFormFileTypeID) && Fields.Count > 0)
            {
                throw new InvalidOperationException("Trying to store fields in a Virtual Electronic Form.");
            }
        }
        #endregion
    }

    /// <summary>
    /// Defines the options you can use when storing a new unindexed document
    /// when using <see cref="Storage.StoreNewUnindexedDocument(System.Collections.Generic.IEnumerable{PageData}, StoreNewUnindexedDocumentProperties, bool)"/>
    /// </summary>
    /// <example>
    /// The following illustrates the most basic use of this class
    /// for storing files in the Unity system.
    /// <code>
    /// app.Storage.StoreNewUnindexedDocument(files, app.Storage.CreateStoreNewUnindexedDocumentProperties(fileType, scanBatch), false);
    /// </code>
    /// </example>
    public sealed class StoreNewUnindexedDocumentProperties : AddOnlyKeywordModifier
    {
        private bool _expandKeysets;

        #region Ctor

        /// <summary>
        /// No document type is given here, so the base receives null; ExpandKeysets calls
        /// VerifyDocumentType, which may therefore reject it.
        /// </summary>
        internal StoreNewUnindexedDocumentProperties(Application app, FileType fileType, ScanBatch scanBatch) : base(app, null, true)
        {
            ScanBatch = scanBatch;
            FileType = fileType;
        }

        internal StoreNewUnindexedDocumentProperties(Application app, FileType fileType, ScanBatch scanBatch, DocumentType dt)
            : base(app, dt, true)
        {
            ScanBatch = scanBatch;
            FileType = fileType;
        }

        #endregion


        /// <summary>
        /// Specifies a comment to be store with the UnindexedDocument.
        /// </summary>
        /// <example>
        /// The below code sample specifies a comment to store with the 
        /// <see cref="UnindexedDocument"/>.
        /// <code>
        /// StoreNewUnindexedDocumentProperties storedocument;
        /// storedocument = app.Storage.CreateStoreNewUnindexedDocumentProperties(fileType, scanBatch);
        /// storedocument.Comment = "This is a comment.";
        /// app.Storage.StoreNewUnindexedDocument(files, storedocument, false);
        /// </code>
        /// </example>
        /// <value>The comment.</value>
        public string Comment { get; set; }

        /// <summary>
        /// Specifies the date for the system to use for starting a retention. If it is not 
        /// specified the revision date will be used.
        /// </summary>
        /// <example>
        /// The below code sample specifies the specific date for the system to use when 
        /// starting the retention on the <see cref="UnindexedDocument"/>.
        /// <code>
        /// StoreNewUnindexedDocumentProperties storedocument;
        /// storedocument = app.Storage.CreateStoreNewUnindexedDocumentProperties(fileType, scanBatch);
        /// storedocument.DocumentDate = new DateTime();
        /// app.Storage.StoreNewUnindexedDocument(files, storedocument, false);
        /// </code>
        /// </example>
        /// <value>The retention date. Null if not specified.</value>
        public DateTime? DocumentDate { get; set; }

        /// <summary>
        /// Specifies whether or not to expand the keyword sets on this document. 
        /// Setting this to false indicates that you want to leave the keyword
        /// sets as keyword set references.  The default is <c>False</c>.  Please 
        /// note that setting this to true will cause all keyword sets on the 
        /// document to default to 0 surrogate keycode.
        /// </summary>
        /// <example>
        /// The below code sample specifies not to expand the keyword sets in the 
        /// <see cref="UnindexedDocument"/>.
        /// <code>
        /// StoreNewUnindexedDocumentProperties storedocument;
        /// storedocument = app.Storage.CreateStoreNewUnindexedDocumentProperties(fileType, scanBatch);
        /// storedocument.ExpandKeysets = false;
        /// app.Storage.StoreNewUnindexedDocument(files, storedocument, false);
        /// </code>
        /// </example>
        /// <value>if true, expand the keyword sets.</value>
        public bool ExpandKeysets
        {
            get { return _expandKeysets; }
            set 
            { 
                // Validation runs before the assignment, so if the document type check throws, the
                // previous value is kept.
                VerifyDocumentType();
                _expandKeysets = value;
            }
        }

        /// <summary>
        /// Gets the file type for the source file.
        /// </summary>
        /// <value>The type of the file.</value>
        internal FileType FileType { get; }

        /// <summary>
        /// Gets the scan batch.
        /// </summary>
        /// <value>The scan batch.</value>
        internal ScanBatch ScanBatch { get; }
    }
}
