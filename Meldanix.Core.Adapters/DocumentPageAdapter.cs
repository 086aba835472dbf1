using System;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Adapters;
using Meldanix.Common.Forms;

namespace Meldanix.Core.Adapters
{
    /// <summary>
    /// Implementation of DataAdapterBase to create a DocumentPageAdapter for .NET
    /// </summary>
    public class DocumentPageAdapter : DocumentPageAdapterBase<DocumentPage>
    {
        /// <summary>
        /// Both fields are fixed in the constructor, so changes to the page after construction are
        /// not reflected in FormDisplayType, IsHtml or IsReadOnly.
        /// </summary>
        FormDisplayType _displaytype;
        bool _readonly;

        /// <summary>
        /// Default constructor for this DocumentPageAdapter
        /// </summary>
        /// <param name="page">The page object</param>
        public DocumentPageAdapter(DocumentPage page)
            : base(page)
        {
            // An mht extension wins over every other rule and always shows in the web browser,
            // whatever the image type or document type.
            if (string.Compare(ExtensionString.mht, GetFileExtension(), StringComparison.OrdinalIgnoreCase) == 0)
            {
                _displaytype = FormDisplayType.Mht;
            }
            else
            {
                Meldanix.DisplayType dt = DataObject.FileType.DisplayType;

                // Static read-only HTML is always HtmlForm; otherwise a page shows as HtmlForm
                // only when it is outside the eForms document type and its file type is neither
                // InfoType_Lite nor virtual HTML. Everything else becomes InfoForm.
                if (DataObject.ImageType == ImageType.ReadOnlyHTMLForm ||
                    (DataObject.Document.DocumentTypeID != (long)DocType.EformsDocumentType
                    && dt != Meldanix.DisplayType.InfoType_Lite
                    && dt != Meldanix.DisplayType.VirtualHTMLForm))
                {
                    _displaytype = FormDisplayType.Html;
                }
                else
                {
                    _displaytype = FormDisplayType.ElectronicForm;
                }
            }

            // Read-only when the page is an older revision, the document type is marked read-only,
            // or the page is static HTML; any one of these is enough.
            _readonly = !IsLatestRevision ||
                    DataObject.Document.DocumentType.Options.ReadOnly ||
                    DataObject.ImageType == ImageType.ReadOnlyHTMLForm;
        }

        /// <summary>
        /// Returns if the current page is the latest version
        /// </summary>
        public override bool IsLatestRevision
        {
            get
            {
                // A page is current only when its revision equals the document's highest revision
                // ID.
                return DataObject.RevisionID == DataObject.Document.MaximumRevisionID;
            }
        }

        /// <summary>
        /// Returns if the page is Html (live html)
        /// </summary>
        public override bool IsHtml
        {
            get
            {
                return _displaytype == FormDisplayType.Html;
            }
        }

        /// <summary>
        /// Returns if the page is virtual html (from mht)
        /// </summary>
        public override bool IsVirtual
        {
            get
            {
                // Reads the page's own display type, unlike the constructor, which reads the
                // display type of the file type.
                return (DataObject.DisplayTypeID == Meldanix.DisplayType.VirtualHTMLForm ? true : false );
            }
        }

        /// <summary>
        /// The FormDisplayType version of this page
        /// </summary>
        public override FormDisplayType FormDisplayType
        {
            get
            {
                return _displaytype;
            }
        }

        /// <summary>
        /// Determines if the current page is read only or not
        /// </summary>
        public override bool IsReadOnly
        {
            get
            {
                return _readonly;
            }
        }

        /// <summary>
        /// Returns if the page is a static HTML page
        /// </summary>
        public override bool IsStaticHtml
        {
            get
            {
                return DataObject.ImageType == ImageType.ReadOnlyHTMLForm;
            }
        }

        /// <summary>
        /// Determines if the page is a Mobile Forms (Eforms) HTML page.
        /// </summary>
        public override bool IsXml
        {
            get
            {
                // True only for the Mxml display type.
                return DataObject.DisplayTypeID == Meldanix.DisplayType.Mxml;
            }
        }

        /// <summary>
        /// Returns the file extension of this page
        /// </summary>
        public override string GetFileExtension()
        {
            // Derived from the stored relative path, so the constructor's mht test depends on that
            // path carrying the extension.
            return Meldanix.Common.FilePathUtils.GetExtension(DataObject.RelativePath);
        }
    }
}
