/*
 * Wraps a single DocumentPage and exposes its layout, type and file details by forwarding each
 * property to it, with setters writing straight into that page object. Beyond forwarding, it
 * resolves the page's storage URL through the session's retrieval to open a local file stream, and
 * reports whether that location is CRT accessible. Callers get that flag from
 * GetStreamForDocumentPage and pass it to GetOffsetForDocumentPage, so the stored offset is
 * applied only when it is valid. It also saves core pages, asks the document type about image
 * masks and fetches TIFF header cache entries.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Data;
using Meldanix.Core.PlatterManagement;
using Meldanix.PlatterManagement;
using Meldanix.Drawing;
using System.IO;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core
{
    internal sealed class DocumentPageContext : IDocumentPageContext
    {
        /// <summary>
        /// Set once by the constructor and never null afterwards, so every forwarding member can
        /// dereference it without checks.
        /// </summary>
        private DocumentPage _documentPage;

        public Document Document 
        {
            get { return _documentPage.Document; }
        }

        public long HorizontalDPI
        {
            get { return _documentPage.HorizontalDPI; }
            set { _documentPage.HorizontalDPI = value; }
        }

        public long VerticalDPI
        {
            get { return _documentPage.VerticalDPI; }
            set { _documentPage.VerticalDPI = value; }
        }

        public long Page
        {
            get { return _documentPage.Page; }
        }

        public bool IsBlank
        {
            get { return _documentPage.IsBlank; }
        }

        public bool NeedsRescan
        {
            get { return _documentPage.NeedsRescan; }
        }

        public bool AddPagesAfter
        {
            get { return _documentPage.AddPagesAfter; }
        }

        public bool AddPagesBefore
        {
            get { return _documentPage.AddPagesBefore; }
        }

        public PageRotation Rotation
        {
            get { return _documentPage.Rotation; }
        }

        public PageFlip Flip
        {
            get { return _documentPage.Flip; }
        }

        public string RelativePath
        {
            get { return _documentPage.RelativePath; }
        }

        /// <summary>
        /// Describes the owning document, whereas IsCoreDocumentPage tests the runtime type of the
        /// page itself; the two can differ.
        /// </summary>
        public bool IsCoreDocument
        {
            get { return _documentPage.Document.IsCoreDocument; }
        }

        public bool IsCoreDocumentPage
        {
            get { return _documentPage is CoreDocumentPage; }
        }

        public long Offset
        {
            get { return _documentPage.Offset; }
        }

        public FileType FileType
        {
            get { return _documentPage.FileType; }
        }

        public ImageType ImageType
        {
            get { return _documentPage.ImageType; }
        }

        public long PageCount
        {
            get { return _documentPage.PageCount; }
            set { _documentPage.PageCount = value; }
        }

        public bool PageCountCalculated
        {
            get { return _documentPage.PageCountCalculated; }
            set { _documentPage.PageCountCalculated = value; }
        }

        public long Width
        {
            get { return _documentPage.Width; }
            set { _documentPage.Width = value; }
        }

        public long Height
        {
            get { return _documentPage.Height; }
            set { _documentPage.Height = value; }
        }

        public long Size
        {
            get { return _documentPage.Size; }
            set { _documentPage.Size = value; }
        }

        public PageType Type
        {
            get { return _documentPage.Type; }
            set { _documentPage.Type = value; }
        }

        public DisplayType DisplayTypeID
        {
            get { return _documentPage.DisplayTypeID; }
        }

        public long FileTypeID
        {
            get { return _documentPage.FileTypeID; }
        }

        public DocumentPageContext(DocumentPage documentPage)
        {
            Guard.VerifyArgumentNotNull(documentPage, "document page");
            _documentPage = documentPage;
        }

        /// <summary>
        /// Keep the returned flag: it is the value GetOffsetForDocumentPage needs to decide whether
        /// the page's Offset may be used within this stream.
        /// </summary>
        public Stream GetStreamForDocumentPage(ISessionContext sessionContext, out bool isCRTAccessible)
        {
            return getStreamForDocumentPage(_documentPage, sessionContext, out isCRTAccessible);
        }

        private FileStream getStreamForDocumentPage(DocumentPage docPage, ISessionContext sessionContext, out bool isCRTAccessible)
        {
            // The flag is taken from the resolved URL before the stream is opened, so it describes
            // the same location the stream reads from.
            Url resolvedUrl = resolveUrlForDocumentPage(docPage, sessionContext);
            isCRTAccessible = resolvedUrl.IsFileCRTAccessible();

            return resolvedUrl.GetLocalFileStream();
        }

        private Url resolveUrlForDocumentPage(DocumentPage docPage, ISessionContext sessionContext)
        {
            // Resolution goes through the retrieval for the caller's session, so the URL is the
            // one that session can reach.
            return Factory.GetRetrieval(sessionContext.Session).ResolveUrl(docPage);
        }

        public void SaveDocumentPage(ISessionContext sessionContext, params string[] setColumns)
        {
            // Only CoreDocumentPage instances are persisted; for any other page type this method
            // does nothing and reports no error.
            var docArgsPage = _documentPage as CoreDocumentPage;
            if (docArgsPage != null)
            {
                var ddac = new DocumentDataAccess(sessionContext.Session);
                // setColumns is passed through unchanged to the data access call.
                ddac.SaveDocumentPage(docArgsPage, setColumns);
            }
        }

        public bool DoIApplyImageMasks(ISessionContext sessionContext)
        {
            // The decision belongs to the document type and is evaluated for the caller's session.
            return _documentPage.Document.DocumentType.DoIApplyImageMasks(sessionContext.Session);
        }

        public TiffHeaderInfoCacheItem GetHeaderCache(ISessionContext sessionContext)
        {
            // Only TIFF pages get a header cache entry; every other page type returns null, so
            // callers must check before use.
            if (_documentPage.Type == PageType.Tiff)
            {
                return ImageUtilities.GetTiffHeaderInfoCacheItem(sessionContext.Session, _documentPage);
            }
            return null;
        }

        public long GetOffsetForDocumentPage(bool isStreamCRTAccessible)
        {
            // For example, a page with Offset 4096 yields 4096 when the flag is true but 0 when it
            // is false, so reading starts at the stream's beginning.
            if (!isStreamCRTAccessible)
            {
                // In the case that this document page's platter is not access through CRT
                // we should not attempt to use this document page's offset.
                return 0;
            }
            return _documentPage.Offset;
        }

        public string GetExtensionForDocumentPage()
        {
            // The extension is derived from RelativePath, so pages without a relative path depend
            // on how FilePathUtils treats that input.
            return FilePathUtils.GetExtension(RelativePath);
        }

        public bool IsMHT
        {
            get
            {
                // True when the extension matches either ExtensionString.mht or
                // ExtensionString.mhtml ignoring case, so an upper-case extension counts too.
                return ExtensionString.mht.Equals(FilePathUtils.GetExtension(RelativePath), System.StringComparison.OrdinalIgnoreCase) ||
                    ExtensionString.mhtml.Equals(FilePathUtils.GetExtension(RelativePath), System.StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}
