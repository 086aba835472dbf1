using System;
using System.Drawing;

using Meldanix.PDF;
using Meldanix.Core.Keysets;
using Meldanix.Drawing;
using Meldanix.Rendering.Common;

namespace Meldanix.Core
{
    /// <summary>
    /// The base class containing arguments for requesting a page from a rendition. Use IGetPageProperties for properties common to getting pages and reports.
    /// </summary>
    public class GetPageProperties : IGetPageProperties
    {
        /// <summary>
        /// Constructs a GetPageProperties.
        /// </summary>
        public GetPageProperties()
        {
            // Every property group is created here so callers can set nested values without null
            // checks; the setters are private, so these instances are kept for the object's life.
            ImageProperties = new GPPImageProperties();
            OverlayProperties = new GPPOverlayProperties();
            GeneralProperties = new GPPGeneralProperties();
            HtmlProperties = new GPPHtmlProperties();
            TextProperties = new GPPTextProperties();
            KeysetExpansionProperties = new KeysetExpansionProperties();
            // Defaults to a rendition that is not an EForm rendered for the first time.
            IsNewForm = false;
        }

        /// <summary>
        /// The properties used for image generation.
        /// </summary>
        public IGPPImageProperties ImageProperties { get; private set; }
        /// <summary>
        /// The properties used for overlays.
        /// </summary>
        public IGPPOverlayProperties OverlayProperties { get; private set; }
        /// <summary>
        /// The basic properties used when generating all pages.
        /// </summary>
        public IGPPGeneralProperties GeneralProperties { get; private set; }
        /// <summary>
        /// The properties used for HTML generation.
        /// </summary>
        public IGPPHtmlProperties HtmlProperties { get; private set; }
        /// <summary>
        /// The properties used for text generation.
        /// </summary>
        public IGPPTextProperties TextProperties { get; private set; }
        /// <summary>
        /// The properties used for keyset functionality.
        /// </summary>
        public KeysetExpansionProperties KeysetExpansionProperties { get; private set; }

        /// <summary>
        /// Gets or sets the ID of the printer font that was added when printing natively
        /// </summary>
        public long? PrintFontID { get; set; }

        /// <summary>
        /// Gets or sets whether the rendition is an EForm being rendered for the first time.
        /// </summary>
        public bool IsNewForm { get; set; }

        /// <summary>
        /// Gets or sets the document type being used when rendering for the first time.
        /// </summary>
        public IDocumentType TargetEFormDocumentType { get; set; }

        /// <summary>
        /// Gets or sets the Unity Form HTTP service root.
        /// </summary>
        public string UnityFormHttpServiceRoot { get; set; }

        /// <summary>
        /// Gets or sets the PageFlip object that describes the locations we want the mountain crease and valley crease in. In some cases, 
        /// it also describes the dimensions of our rendition. In general, A PageFlip object always needs to be passed in when rendering 
        /// an EFormBook. When rendering a normal Rendition, passing a PageFlip object is only necessary in the EFormBook edit mode, when users snip pages with a defined MeasurementDuringSnip set
        /// </summary>
        public PageFlip PageFlip { get; set; }

        /// <summary>
        /// Returns the actual type of content that will be returned from a ContentType.AutoType.
        /// </summary>
        internal static ContentType DetermineContentType(
            ContentType contentType,
            OverlaySetting overlaySetting,
            Rendition rendition,
            Session session)
        {
            // Return the original content type if auto detection is not desired.
            if (contentType != ContentType.AutoDetect)
            {
                // An explicit content type is returned as given; the overlay setting plays no
                // part.
                return contentType;
            }

            // Determine the type of image
            DisplayType displayType = 0;
            // A rendition with no pages keeps display type 0 and is handled by the switch with
            // that value, which is NativeFormat unless a listed case is 0.
            long pageCount = rendition.Pages.Count;
            if (pageCount > 0)
            {
                // Only the first page decides the format for the whole rendition.
                displayType = rendition.Pages[0].DisplayTypeID;
            }

            // Decide the content based on the rendition type
            switch (displayType)
            {
                case DisplayType.PlainTextPage:
                    switch (overlaySetting)
                    {
                        case OverlaySetting.OverlayOn:
                            contentType = ContentType.TiffImage;
                            break;
                        default:
                            contentType = ContentType.PlainText;
                            break;
                    }
                    break;

                case DisplayType.DocumentPage:
                    // An overlay or more than one page forces TIFF, since native output cannot
                    // carry an overlay or combine several pages here.
                    if (overlaySetting == OverlaySetting.OverlayOn || pageCount > 1)
                    {
                        contentType = ContentType.TiffImage;
                    }
                    else
                    {
                        // A single page with no overlay needs a lookup of the stored rendering
                        // information to tell TIFF from other native data.
                        DocumentProperties props = DocumentProperties.GetDocumentProperties(session, rendition, DocumentProperties.QueryFlags.Rendering);
                        // The MIME type is compared case-insensitively under the invariant
                        // culture, so "IMAGE/TIFF" also counts as TIFF.
                        if (String.Compare(props.RenderingInfo.MimeType, "image/tiff", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                        {
                            contentType = ContentType.TiffImage;
                        }
                        else
                        {
                            contentType = ContentType.NativeFormat;
                        }
                    }
                    break;

                case DisplayType.ImagePage:
                case DisplayType.ThumbnailPage:
                case DisplayType.ReducedImagePage:
                case DisplayType.SmlThumbnailPage:
                case DisplayType.MgdImagePage:
                case DisplayType.ResizedThumbnailPage:
                case DisplayType.RedactionPage:
                case DisplayType.ReferenceDocumentPage:
                case DisplayType.CoverPage:
                    contentType = ContentType.TiffImage;
                    break;

                case DisplayType.HTMLPage:
                case DisplayType.ContentImportHTMLReport:
                case DisplayType.FormPage:
                case DisplayType.ThumbnailHTMLPage:
                case DisplayType.FormXml:
                    contentType = ContentType.TextHtml;
                    // overlaySetting is a by-value parameter, so this reassignment and the one for
                    // XML never reach the caller and do not change the returned content type.
                    if (overlaySetting == OverlaySetting.SystemDefault)
                    {
                        overlaySetting = OverlaySetting.OverlayOff;
                    }
                    break;

                case DisplayType.XmlPage:
                case DisplayType.ContentImportXMLReport:
                    contentType = ContentType.TextXml;
                    if (overlaySetting == OverlaySetting.SystemDefault)
                    {
                        overlaySetting = OverlaySetting.OverlayOff;
                    }
                    break;
                case DisplayType.MediaStreamPage:
                    contentType = ContentType.MediaStream;
                    break;
                default:
                    contentType = ContentType.NativeFormat;
                    break;
            }

            return contentType;
        }


        /// <summary>
        /// Lists the different page types.
        /// Available only for documents created with Document Management Services version 7.0 and later.
        /// </summary>
        public enum PageType : long
        {
            /// <summary>
            /// The original page data. To determine the format of the data check the Page DisplayType.
            /// </summary>
            PageData,
            /// <summary>
            /// An overlay and image only page containing the original image data combined with an overlay.
            /// </summary>
            Image,
            ImageData,
            DataString = ImageData,
        }
    }
}
