using System;

namespace Meldanix.Unity.Automation
{
    /// <summary>
    /// Represents the action for display document composition.
    /// </summary>
    [Serializable]
    public sealed class DisplayDocumentCompositionProperties : Base
    {
        #region Fields

        private ImportDialogOption _disableImportDialog;
        private DateTime? _docDate;
        private DocumentType _documentType;
        private EmailOption _emailInteraction;
        private InheritKeywordsOption _inheritKeywords;
        private PreviewDocument _preview;
        private ViewDocument _viewDocument;

        #endregion

        #region Constructor

        /// <summary>
        /// Only the factory methods create this; the overload without a template leaves Template
        /// null, which is sent as ID 0.
        /// </summary>
        internal DisplayDocumentCompositionProperties() { }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the Document.
        /// </summary>
        public Document Document
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the document date.
        /// </summary>
        public DateTime? DocumentDate
        {
            // A null date is passed through unchanged to the composition request.
            get { return _docDate; }
            set { _docDate = value; }
        }

        /// <summary>
        /// Gets or sets the DocumentType.
        /// </summary>
        public DocumentType DocumentType
        {
            get { return _documentType; }
            set { _documentType = value; }
        }

        /// <summary>
        /// Gets or sets a property that disables email sending.
        /// </summary>
        public EmailOption EmailOption
        {
            // EnableEmailSending is the default value and maps to no override, so it leaves the
            // template setting in place.
            get { return _emailInteraction; }
            set { _emailInteraction = value; }
        }

        /// <summary>
        /// Gets or sets a property that determines whether the document import dialog is shown.
        /// </summary>
        public ImportDialogOption ImportDialogOption
        {
            // TemplateDefault, the default value, sends no override; Show and Hide send false and
            // true for "disable".
            get { return _disableImportDialog; }
            set { _disableImportDialog = value; }
        }

        /// <summary>
        /// Gets or sets a Boolean field for inheriting keywords in the associated automation node from the created document.
        /// </summary>
        public InheritKeywordsOption InheritKeywordsOption
        {
            // TemplateDefault sends no override; DoNotInherit sends false.
            get { return _inheritKeywords; }
            set { _inheritKeywords = value; }
        }

        /// <summary>
        /// Gets or sets the Workview Object.
        /// </summary>
        public WorkView.Object Object
        {
            // A null object is sent as ID 0.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a property that determines whether the document should be displayed before save.
        /// </summary>
        public PreviewDocument PreviewDocument
        {
            // TemplateDefault sends no override; Show sends true. No value can send false.
            get { return _preview; }
            set { _preview = value; }
        }

        /// <summary>
        /// Gets or sets the Document Composition template.
        /// </summary>
        public DocumentComposition.DocumentTemplate Template
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a property that determines whether the document should be viewed after save.
        /// </summary>
        public ViewDocument ViewDocument
        {
            // TemplateDefault sends no override; Show sends true. No value can send false.
            get { return _viewDocument; }
            set { _viewDocument = value; }
        }

        /// <summary>
        /// Gets or sets an XML string of keywords and keyword values.
        /// </summary>
        public string Xml
        {
            // Passed to the client as is; null is not checked here.
            get;
            set;
        }

        #endregion
    }
}
