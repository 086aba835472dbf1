/*
 * Wraps a Rendition that must have at least one page and answers questions about it by reading
 * through to the rendition, its document and its document type. Its main job is mapping a
 * requested page to a DocumentPage and a physical page number: image-like file types fall back to
 * the first page, while other types index the loaded pages or look the page up through the
 * session. Page contexts it returns are DocumentPageContext wrappers, and print settings and the
 * image check are derived from the document type and the rendition's file and display types.
 */
using Meldanix.Common;
using Meldanix.Core.Text;
using Meldanix.Drawing;
using Meldanix.Rendering.Convertors;
using System;
using System.Text;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core
{
    internal sealed class RenditionContext : IRenditionContext
    {
        /// <summary>
        /// The private setter plus the constructor guards mean this is never null and has a
        /// non-empty Pages list at construction.
        /// </summary>
        public Rendition Rendition { get; private set; }

        public DisplayType DisplayType
        {
            get { return Rendition.DisplayType; }
        }

        public FileTypes FileTypeID
        {
            get { return Rendition.FileType.FileTypeID; }
        }

        public bool AutoDisplayOverlayOnFirstPageOnly
        {
            get { return Rendition.Document.DocumentType.Options.AutoDisplayOverlayOnFirstPageOnly; }
        }

        public bool IsDestroyedByRecordsManagement
        {
            get { return Rendition.Document.IsDestroyedByRecordsManagement; }
        }

        public bool IsDestroyedByDocumentRetention
        {
            get { return Rendition.Document.IsDestroyedByDocumentRetention; }
        }

        public bool CanConvertToImage
        {
            get { return Rendition.FileType.CanConvertToImage; }
        }

        public long DocumentTypeID
        {
            get { return Rendition.Document.DocumentTypeID; }
        }

        public long RevisionID
        {
            get { return Rendition.RevisionID; }
        }

        public string NameLocalized
        {
            get { return Rendition.Document.NameLocalized; }
        }

        public INoteList Notes
        {
            get { return Rendition.Notes; }
        }

        public Document Document
        {
            get { return Rendition.Document; }
        }

        public long DocumentTypeRevisionID
        {
            get { return Rendition.Document.DocumentTypeRevisionID; }
        }

        public long Institution
        {
            get { return Rendition.Document.Institution; }
        }

        public RenditionContext(Rendition rendition)
        {
            Guard.VerifyArgumentNotNull(rendition, "rendition");
            Guard.VerifyArgumentNotNull(rendition.Pages, "rendition pages");
            // Later code indexes Pages[0] without checks, which relies on this guard rejecting
            // renditions with no pages.
            Guard.VerifyArgumentGreaterThanZero(rendition.Pages.Count, "rendition page count");

            Rendition = rendition;
        }

        public IDisposable OverrideTextEncoding(Encoding textEncodingOverride)
        {
            // Returns whatever the rendition hands back; the caller owns the IDisposable and
            // decides when to dispose it.
            return Rendition.OverrideTextEncoding(textEncodingOverride);
        }

        
        /// <summary>
        /// Returns the physical page number and outputs a page context, which is null when no page
        /// could be found; in that case the return value is -1.
        /// </summary>
        public long DetermineDocumentPageAndPhysicalPageNumber(IGetPageProperties getPageProperties, ISessionContext sessionContext, out IDocumentPageContext documentPageContext)
        {
            DocumentPage documentPage = getPageProperties.GeneralProperties.DocumentPage;
            var physPageNumber = (documentPage != null) ? documentPage.PhysicalPage : 0;
            // If the file type is one of the following always grab the first page of the rendition
            if (FileTypeID == FileTypes.Tiff || FileTypeID == FileTypes.Multipage || FileTypeID == FileTypes.MultipageOnline || FileTypeID == FileTypes.JPEG ||
                FileTypeID == FileTypes.PNG || FileTypeID == FileTypes.MultipageSecure || FileTypeID == FileTypes.MultipageHighlight || FileTypeID == FileTypes.MultipageSecureHighlight ||
                FileTypeID == FileTypes.Word)
            {
                // For these types a supplied page is kept, otherwise the first rendition page is
                // used, and the physical number is the requested PageNumber rather than the page's
                // own PhysicalPage; e.g. PageNumber 3 with no supplied page gives Pages[0] and 3.
                documentPage = documentPage ?? Rendition.Pages[0];
                physPageNumber = getPageProperties.GeneralProperties.PageNumber ?? 0;
            }
            else
            {
                // -1 is what the caller gets if the lookup below finds no page.
                physPageNumber = -1;
                documentPage = getPageProperties.GeneralProperties.DocumentPage;
                long pageNumber = getPageProperties.GeneralProperties.PageNumber ?? 0;
                // With 4 loaded pages, PageNumber 2 uses the supplied page or Pages[2]; PageNumber
                // 6 falls through to the session lookup.
                if ((pageNumber < Rendition.Pages.Count))
                {
                    documentPage = documentPage ?? Rendition.Pages[(int)pageNumber];
                    physPageNumber = documentPage.PhysicalPage;
                }
                else
                {
                    // This replaces any page the caller supplied, so beyond the loaded pages only
                    // the lookup result counts.
                    documentPage = DocumentPage.GetDocumentPageForRendition(sessionContext.Session, Rendition, pageNumber);
                    if (documentPage != null)
                    {
                        physPageNumber = documentPage.PhysicalPage;
                    }
                }
            }
            if (documentPage != null)
            {
                documentPageContext = new DocumentPageContext(documentPage);
            }
            else
            {
                documentPageContext = null;
            }
            return physPageNumber;
        }

        public OverlayItem GetOverlayItem()
        {
            return Rendition.Document.GetOverlayItem();
        }

        public IDocumentTypeProperties GetDocumentTypeProperties()
        {
            return DocumentTypeProperties.GetDocumentTypeProperties(Rendition.Document);
        }

        public IDocumentPageContext GetDocumentPageContext(int pageIndex)
        {
            // documentPage stays null if Rendition is null, and the DocumentPageContext
            // constructor rejects a null page.
            DocumentPage documentPage = null;

            if (Rendition != null)
            {
                // Get the pages
                DocumentPageList oPages = Rendition.Pages;
                if (oPages == null)
                {
                    // Both checks throw ArgumentException rather than returning null, so callers
                    // see a failure instead of an empty context.
                    throw new ArgumentException("Failed to get pages from document.");
                }

                // check that something exist before continuing
                if (oPages.Count == 0)
                {
                    throw new ArgumentException("Document has no pages.");
                }

                // Get the DocumentPage object
                documentPage = oPages[pageIndex];
            }

            return new DocumentPageContext(documentPage);
        }

        public PrintSettings GetPrintSettings()
        {
            // Builds a new PrintSettings each call by copying six values from the document type's
            // default print format; later changes to it do not affect that format.
            return new PrintSettings()
            {
                BottomMargin = Document.DocumentType.DefaultPrintFormat.BottomMargin,

                LeftMargin = Document.DocumentType.DefaultPrintFormat.LeftMargin,

                Orientation = Document.DocumentType.DefaultPrintFormat.Orientation,

                PaperSize = Document.DocumentType.DefaultPrintFormat.PaperSize,

                RightMargin = Document.DocumentType.DefaultPrintFormat.RightMargin,

                TopMargin = Document.DocumentType.DefaultPrintFormat.TopMargin
            };
        }

        public bool IsRenditionAnImage()
        {
            // These file types and container display types count as non-image even when
            // DisplayType is Image; PNG is not in this list, so a PNG with display type Image
            // returns true while a JPEG returns false.
            if (FileTypeID == FileTypes.Excel || FileTypeID == FileTypes.JPEG || FileTypeID == FileTypes.Multipage || FileTypeID == FileTypes.MultipageSecure
                || FileTypeID == FileTypes.MultipageOnline || FileTypeID == FileTypes.Tiff || FileTypeID == FileTypes.Word || DisplayType == DisplayType.MultiRenditionContainer ||
                DisplayType == DisplayType.SingleRenditionContainer)
            {
                return false;
            }
            if (DisplayType == DisplayType.Image)
            {
                return true;
            }
            return false;
        }
    }
}
