/*
 * Builds an image page data provider for one page of a rendition. It picks the physical page,
 * assembles the request properties and fetches the page data. Two app settings are read once per
 * factory instance and copied into every request. Create chooses the text encoding and the page.
 * GetPagePropertiesForRendition then picks the content type, rendering strategy, optional resize
 * and overlay, using the private file-type and overlay helpers. The same properties object goes
 * both to the data fetch and to the returned provider.
 */
using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
using Meldanix.Common;
using Meldanix.Common.Core.Model.Document;
using Meldanix.Core;
using Meldanix.Core.Canvas;
using Meldanix.Data.Legacy;
using Meldanix.Drawing;
using System;
using System.Configuration;
using System.Text;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Canvas.Foundation.Services.Providers
{
    internal sealed class ImagePageDataProviderFactory : IImagePageDataProviderFactory
    {
        /// <summary>
        /// Read from the RawImagesAllowed app setting; a missing key converts to false.
        /// </summary>
        private readonly bool _rawImagesAllowed;
        /// <summary>
        /// Stays 0 when the CompressionQuality setting is missing or is not a whole number.
        /// </summary>
        private readonly long _compressionQuality;

        public ImagePageDataProviderFactory()
        {
            // Convert.ToBoolean throws FormatException for a value that is present but not "True"
            // or "False" (case-insensitive), so a bad setting fails construction.
            _rawImagesAllowed = Convert.ToBoolean(
                ConfigurationManager.AppSettings["RawImagesAllowed"]);

            if ( long.TryParse(
                ConfigurationManager.AppSettings["CompressionQuality"],
                out long number))
            {
                _compressionQuality = number;
            }
        }
        
        public IImagePageDataProvider Create(IRendition rendition, GetImagePageDataModel model)
        {
            Guard.VerifyArgumentNotNull(rendition, nameof(rendition));

            // Only the concrete Rendition type is accepted; any other IRendition implementation
            // throws InvalidCastException here. The model argument is not guarded and is
            // dereferenced on the next line.
            var concreteRendition = (Rendition)rendition;

            long actualPage = model.PageID;
            var fileType = concreteRendition.FileType;

            bool isSinglePageFileType = IsSinglePageFileType(fileType);

            // A positive requested code page wins, and zero or negative falls back to the
            // rendition's own encoding; for example, 0 with a rendition on 1252 gives 1252.
            int textEncoding = model.TextEncoding > 0
                ? model.TextEncoding
                : rendition.TextEncoding.CodePage;

            // Print-stream and single-page types always use the first page object, while the data
            // fetch below still receives the requested page ID.
            DocumentPage page = fileType.IsPrintStreamFileType || isSinglePageFileType
                ? concreteRendition.Pages[0]
                : DocumentPage.GetDocumentPageForRendition(
                    concreteRendition.Document.Session,
                    concreteRendition,
                    actualPage);

            var propertyBag = GetPagePropertiesForRendition(
                concreteRendition,
                model,
                page,
                textEncoding);

            var pageData = new DocumentDataProvider(concreteRendition.Document.Session).GetPage(
                concreteRendition,
                actualPage,
                propertyBag);

            return new ImagePageDataProvider(propertyBag, page, pageData, textEncoding);
        }

        private GetPageProperties GetPagePropertiesForRendition(Rendition rendition, GetImagePageDataModel model, DocumentPage physicalPage, int encoding)
        {
            // File types matched by NeedsConversion ask for the converted variant of the
            // annotated, redacted image.
            var requestedContentType = NeedsConversion(rendition.FileType)
                ? ContentType.ImageAnnotatedRedactedConverted
                : ContentType.ImageAnnotatedRedacted;

            // The ImageLinksForFullText system setting, with false as its fallback, switches
            // between trying links before the cache and trying the cache before streaming.
            var imageRenderingStrategy = SystemSettings.GetSystemSettings(rendition.Document.Session.DataSourceName)
                .GetSetting(SystemSetting.ImageLinksForFullText, false)
                ? ImageRenderingStrategy.TryLinkThenCache
                : ImageRenderingStrategy.TryCacheThenStream;

            var getPageProperties = new GetPageProperties
            {
                GeneralProperties =
                {
                    ContentType = requestedContentType
                },
                ImageProperties =
                {
                    RenderingStrategy = imageRenderingStrategy,
                    ReturnRawImageIfPossible = _rawImagesAllowed,
                    CompressionQuality = _compressionQuality
                },
                TextProperties =
                {
                    TextEncoding = encoding != rendition.TextEncoding.CodePage
                        ? Encoding.GetEncoding(encoding)
                        : null
                }
            };

            // Resize is only requested for a positive width; the height is passed as given, even
            // when it is zero.
            if (model.RequestedWidth > 0)
            {
               getPageProperties.ImageProperties.ResizeInformation = new ResizeStyle(
                   ResizeMethod.Resize,
                   model.RequestedWidth,
                   model.RequestedHeight,
                   ResizeConstraint.BestFit);
            }

            var overlayItem = rendition.Document.GetOverlayItem();
            bool? overlayRequired = IsOverlayRequired(physicalPage.Rendition, overlayItem);
            // A required setting beats the caller's choice, which beats the configured default.
            // With no overlay item the required check returns false, so the overlay stays off
            // whatever the model asks. Example: an image page whose overlay has only
            // DefaultImageOverlayDisplay set, with UseOverlay null, gives null, then null, then
            // true.
            bool useOverlay = overlayRequired ?? model.UseOverlay ?? IsOverlayDefaulted(physicalPage.Rendition, overlayItem);

            if (useOverlay)
            {
                getPageProperties.OverlayProperties.OverlaySettings = OverlaySetting.ApplyOverlay;
            }

            getPageProperties.ImageProperties.ReturnRawImageIfPossible = _rawImagesAllowed;
            getPageProperties.ImageProperties.CompressionQuality = _compressionQuality;

            return getPageProperties;
        }

        /// <summary>
        /// Checks the text flag for the Document display type and the image flag for every other
        /// display type; returns false when there is no overlay.
        /// </summary>
        private static bool IsOverlayDefaulted(Rendition rendition, OverlayItem overlay)
        {
            if (overlay == null)
            {
                return false;
            }

            bool isDocument = rendition.FileType.DisplayType == DisplayType.Document;
            var flags = overlay.ViewFlags;
            if (isDocument &&
                flags.IsFlagSet(OverlayItem.Flags.DefaultTextOverlayDisplay))
            {
                return true;
            }
            if (!isDocument &&
                flags.IsFlagSet(OverlayItem.Flags.DefaultImageOverlayDisplay))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true only when the matching NoOptionMaintain flag is set and otherwise null, so
        /// the caller falls through to other sources; a missing overlay gives false rather than
        /// null.
        /// </summary>
        private static bool? IsOverlayRequired(Rendition rendition, OverlayItem overlay)
        {
            if (overlay == null)
            {
                return false;
            }

            bool isDocument = rendition.FileType.DisplayType == DisplayType.Document;
            var flags = overlay.ViewFlags;
            if (isDocument &&
                flags.IsFlagSet(OverlayItem.Flags.NoOptionMaintainTextOverlayDisplay))
            {
                return true;
            }
            if (!isDocument &&
                flags.IsFlagSet(OverlayItem.Flags.NoOptionMaintainImageOverlayDisplay))
            {
                return true;
            }

            return null;
        }

        /// <summary>
        /// Conversion is keyed on print streams, Visio, Project, vector drawings, and the Outlook
        /// message and OpenOffice word processor display types.
        /// </summary>
        private static bool NeedsConversion(FileType fileType)
        {
            var id = fileType.FileTypeID;
            DisplayType displayType = fileType.DisplayType;

            return fileType.IsPrintStreamFileType || id == FileTypes.MICROSOFTVISIO ||
                   id == FileTypes.MICROSOFTPROJECT || displayType == DisplayType.MicrosoftOutlookMessage ||
                   displayType == DisplayType.OpenOfficeWordProcessor || id == FileTypes.VECTORDRAWING;
        }

        /// <summary>
        /// Types matched here are served from Pages[0] in Create instead of a lookup by page ID.
        /// </summary>
        private static bool IsSinglePageFileType(FileType fileType)
        {
            return fileType.DisplayType == DisplayType.MicrosoftCalendar || fileType.FileTypeID == FileTypes.VECTORDRAWING ||
                   fileType.FileTypeID == FileTypes.AUTOCAD || fileType.FileTypeID == FileTypes.AUTOCADDXF ||
                   fileType.FileTypeID == FileTypes.WINZIP || fileType.FileTypeID == FileTypes.MICROSOFTONENOTE ||
                   fileType.FileTypeID == FileTypes.XCELLON;
        }

    }
}
