using System;
using System.Linq;
using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
using Meldanix.Common;
using Meldanix.Common.Core.Model.Document;
using Meldanix.Core;

namespace Meldanix.Canvas.Foundation.Services.Providers
{
    /// <summary>
    /// Supplies display and image details for a page from page data, physical page and text
    /// encoding given at construction.
    /// </summary>
    internal sealed class ImagePageDataProvider : IImagePageDataProvider
    {
        private readonly GetPageProperties _getPageProperties;
        private readonly PageData _pageData;
        private readonly DocumentPage _physicalPage;
        private readonly int _encoding;
        public ImagePageDataProvider(GetPageProperties properties, DocumentPage physicalPage, PageData pageData, int encoding)
        {
            this._getPageProperties = properties;
            this._physicalPage = physicalPage;
            this._pageData = pageData;
            this._encoding = encoding;
        }

        public DisplayInfoModel CreateDisplayInfoModel(IRendition rendition)
        {
            Guard.VerifyArgumentNotNull(rendition, nameof(rendition));
            var coreRendition = (Core.Rendition)rendition;
            var doc = coreRendition.Document;
            var session = doc.Session;

            var documentProperties = DocumentProperties.GetDocumentProperties(session, doc, DocumentProperties.QueryFlags.ViewSettings);
            var documentTypeProperties = DocumentTypeProperties.GetDocumentTypeProperties(doc.DocumentType);

            var overlayItem = coreRendition.Document.GetOverlayItem();
            var displayInfo = new DisplayInfoModel()
            {
                LinesPerPage = documentTypeProperties.LinesPerPage,
                FontHeight = documentProperties.RenderingInfo.FontHeight,
                FontWidth = documentProperties.RenderingInfo.FontWidth,
                IsImageRenderedPDF = rendition.FileType == FileType.FromID(session.DataSourceName, FileTypes.PDF),
                IsSearchable = IsSearchable(rendition.FileType.FileTypeID),
                IsTrueImage = rendition.FileType.DisplayType == DisplayType.Image,
                AllowRevisions = rendition.Document.DocumentType.Options.Revisable,
            };

            if (overlayItem != null)
            {
                displayInfo.OverlayXOffset = overlayItem.LeftMarginView;
                displayInfo.OverlayYOffset = overlayItem.TopMarginView;
            }

            // Image-rendered PDFs never allow markups, whatever the document type allows.
            displayInfo.AllowMarkups = !displayInfo.IsImageRenderedPDF && rendition.Document.DocumentType.Options.AllowMarkups;
            // Line offset of the page's first line, taken from the page data.
            displayInfo.FirstLineInPage = this._pageData.GeneralProperties.PageLineOffSet;
            return displayInfo;
        }

        public ImageDetailsModel CreateImageDetailsModel(IRendition rendition, Types.StreamedFile streamedFile)
        {
            var isRawImage = this._pageData.ImageProperties.IsRawImage;
            // Page data DPI wins when positive; otherwise the physical page's DPI is used, per
            // axis.
            var dpiX = this._pageData.ImageProperties.HorizontalDPI > 0 ? Convert.ToInt32(this._pageData.ImageProperties.HorizontalDPI) : Convert.ToInt32(this._physicalPage.HorizontalDPI);
            var dpiY = this._pageData.ImageProperties.VerticalDPI > 0 ? Convert.ToInt32(this._pageData.ImageProperties.VerticalDPI) : Convert.ToInt32(this._physicalPage.VerticalDPI);

            return new ImageDetailsModel
            {
                FileId = streamedFile.Id.ToString(),
                IsText = rendition.FileType.DisplayType == DisplayType.Text,
                TextEncoding = this._encoding,
                IsFlippedVertically = this._physicalPage.Flip.HasFlag(PageFlip.Vertical),
                IsFlippedHorizontally = this._physicalPage.Flip.HasFlag(PageFlip.Horizontal),
                Rotation = GetPageRotationValue(this._physicalPage),
                IsRawImage = isRawImage,
                DpiX = dpiX,
                DpiY = dpiY,
                CanToggleOverlay = GetCanToggleOverlay(this._physicalPage),
                DocumentToOveralyScale = this._getPageProperties.OverlayProperties.DocumentToOverlayScale,
            };
        }

        /// <summary>
        /// With no overlay item the overlay can never be toggled.
        /// </summary>
        private static bool GetCanToggleOverlay(DocumentPage page)
        {
            // When we are dealing with a text page the overlay option can only be on or off.
            // With this being the case we can check if the overlay is hidden, and if so then they can't toggle it off.
            // Basically if the overlay is suppressed we cannot change the value to true via canvas.
            // If the overlay cannot be shown, canvas cannot toggle it on.
            // When we are dealing with an image we can check if the overlay is hidden to determine if we can change it from off to on.
            // Basically if the view settings have the overlay hidden then there is no way to turn it on in the client.
            // We can also check to see if the image is in suppressed mode, and if so then the overlay cannot be toggled on via the client.

            var isTextPage = page.Rendition.FileType.DisplayType == DisplayType.Text;
            var overlayItem = page.Document.GetOverlayItem();

            if (isTextPage && overlayItem != null)
            {
                // For text pages, the text-hidden and preprocessed-text flags block toggling.
                var isOverlayHiddenOrReadOnly = (overlayItem.ViewFlags & OverlayItem.Flags.HiddenText) == OverlayItem.Flags.HiddenText;
                var isOverlayInSuppressedMode = (overlayItem.ViewFlags & OverlayItem.Flags.UsePreProcessedTextOverlay) == OverlayItem.Flags.UsePreProcessedTextOverlay;

                return !isOverlayHiddenOrReadOnly && !isOverlayInSuppressedMode;
            }
            else if (!isTextPage && overlayItem != null)
            {
                // For image pages, the image-specific hidden and preprocessed flags apply instead.
                var isOverlayHidden = (overlayItem.ViewFlags & OverlayItem.Flags.HiddenImage) == OverlayItem.Flags.HiddenImage;
                var isOverlayInSuppressedMode = (overlayItem.ViewFlags & OverlayItem.Flags.UsePreProcessedImageOverlay) == OverlayItem.Flags.UsePreProcessedImageOverlay;

                return !isOverlayHidden && !isOverlayInSuppressedMode;
            }

            return false;
        }

        /// <summary>
        /// Right adds 90 and Inverted adds 180, so both set gives 270; neither gives 0.
        /// </summary>
        private static int GetPageRotationValue(DocumentPage page)
        {
            var rotationValue = 0;
            if ((page.Rotation & PageRotation.Right) == PageRotation.Right)
            {
                rotationValue += 90;
            }

            if ((page.Rotation & PageRotation.Inverted) == PageRotation.Inverted)
            {
                rotationValue += 180;
            }

            return rotationValue;
        }

        /// <summary>
        /// Only these file types count as searchable; any new type returns false until added here.
        /// </summary>
        private static bool IsSearchable(FileTypes fileTypeId)
        {
            // This is a hard-coded list of FileTypes which are Searchable. If new file types are introduced this
            // method must be updated to determine if the new file type is searchable or not

            switch (fileTypeId)
            {
                case FileTypes.PDF:
                case FileTypes.Text:
                case FileTypes.UTF16_BigEndian:
                case FileTypes.UTF16_LittleEndian:
                case FileTypes.Thumbnail_Text:
                case FileTypes.Thumbnail_UTF16_BigEndian:
                case FileTypes.Thumbnail_UTF16_LittleEndian:
                case FileTypes.PDF_A:
                case FileTypes.Text_MultiPage:
                    return true;
                default:
                    return false;
            }
        }

        private static bool IsSinglePageFileType(IFileType fileType)
        {
            return fileType.DisplayType == DisplayType.AudioVideo ||
                fileType.FileTypeID == FileTypes.Audio ||
                fileType.FileTypeID == FileTypes.RAD ||
                fileType.FileTypeID == FileTypes.RTD ||
                fileType.FileTypeID == FileTypes.Video;
        }

        /// <summary>
        /// Returns the page data given to the constructor; the rendition is not used.
        /// </summary>
        public PageData GetImagePageData(IRendition rendition)
        {
            return this._pageData;
        }
    }
}
