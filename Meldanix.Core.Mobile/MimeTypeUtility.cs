/*
 * Works out the MIME type string for a document rendition and, when a page-properties object is
 * passed, also sets that object's content type to match. A PNG display extension is checked first
 * and overrides everything else. Otherwise the file type's display type picks the branch, and
 * application-style renditions are narrowed further by file type ID and file extension. The
 * forceTiffOutput flag changes only the content type written to the page properties, never the
 * MIME type returned.
 */
using Meldanix.Common.Core;
using Meldanix.Public;
using Meldanix.Types;
using System;

namespace Meldanix.Core.Mobile
{
    /// <summary>
    /// Utility class for working with the rendition display types
    /// </summary>
    public class MimeTypeUtility
    {
        /// <summary>
        /// Utility function to get content type information for both an HTML5 request and
        /// OnBase DataGate request. The two must stay in sync to ensure consistent client support.
        /// </summary>
        /// <remarks>
        /// The displaytype determines if it's one panel viewing or if it is a thumbnail viewer
        /// </remarks>
        /// <param name="rendition">The document rendition information</param>
        /// <param name="getPageProps">The GetPageProperties object will be altered with the proper content type.</param>
        /// <param name="forceTiffOutput">Force content to image/tiff.  This is required for clients relaying on the Axon OCX.</param>
        public static string GetMimeType(Rendition rendition, GetPageProperties getPageProps, bool forceTiffOutput)
        {
            // The file type's own MIME type is the starting value. Branches that assign nothing
            // return it unchanged: the default case, and application renditions whose file type or
            // extension matches no inner case.
            string mimetype = rendition.FileType.MIMEType;
            string displayextension = rendition.DisplayExtension;

            // The comparison ignores case and culture, so "PNG" and "png" both match. It runs
            // before the display type is read, so a PDF file type rendered with a png display
            // extension returns "image/png", not "application/pdf".
            if (String.Compare(displayextension, ExtensionString.png, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                mimetype = "image/png";
                // getPageProps may be null, and each assignment to it below is guarded the same
                // way, so the method can be called just to get the MIME type.
                if (getPageProps != null)
                {
                    getPageProps.GeneralProperties.ContentType = ContentType.TextPageContent;
                }
            }
            else
            {
                DisplayType displaytype = rendition.FileType.DisplayType;

                switch (displaytype)
                {
                    case DisplayType.Application:
                    case DisplayType.ExternalApplication:
                        // Only Word, PowerPoint, Excel, RTF and Adobe file types are refined here;
                        // any other application file type ID keeps the file type's MIME type. For
                        // Word, PowerPoint and Excel, only the macro-enabled and Open XML
                        // extensions change the value, so a Word rendition with ".doc" keeps the
                        // original.
                        switch (rendition.FileType.FileTypeID)
                        {
                            case FileTypes.BDE_WORD:
                                if (String.Compare(rendition.FileExtension, ExtensionString.docm, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                                {
                                    mimetype = "application/vnd.ms-word.document.macroEnabled.12";
                                }
                                else if (String.Compare(rendition.FileExtension, ExtensionString.docx, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                                {
                                    mimetype = "application/vnd.openxmlformats-officedocument.wordprocessingml.document";
                                }
                                break;
                            case FileTypes.BDE_POWERPOINT:
                                if (String.Compare(rendition.FileExtension, ExtensionString.pptm, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                                {
                                    mimetype = "application/vnd.ms-powerpoint.presentation.macroEnabled.12";
                                }
                                else if (String.Compare(rendition.FileExtension, ExtensionString.pptx, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                                {
                                    mimetype = "application/vnd.openxmlformats-officedocument.presentationml.presentation";
                                }
                                break;
                            case FileTypes.BDE_EXCEL:
                                if (String.Compare(rendition.FileExtension, ExtensionString.xlsm, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                                {
                                    mimetype = "application/vnd.ms-excel.sheet.macroEnabled.12";
                                }
                                else if (String.Compare(rendition.FileExtension, ExtensionString.xlsx, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                                {
                                    mimetype = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
                                }
                                break;
                            case FileTypes.BDE_RTF:
                                if (String.Compare(rendition.FileExtension, ExtensionString.rtf, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                                {
                                    mimetype = "application/rtf";
                                }
                                break;
                            // Adobe is the one inner case that ignores the file extension.
                            case FileTypes.BDE_ADOBE:
                                mimetype = "application/pdf";
                                break;
                        }
                        // This runs after the inner switch, so every application or
                        // external-application rendition gets the same content type whatever its
                        // file type ID.
                        if (getPageProps != null)
                        {
                            // forceTiffOutput switches the page content to TIFF, but the MIME type
                            // chosen above is still what the method returns.
                            getPageProps.GeneralProperties.ContentType = forceTiffOutput
                                ? ContentType.TiffContent
                                : ContentType.Application;
                        }
                        break;
                    case DisplayType.PDF:
                        mimetype = "application/pdf";
                        if (getPageProps != null)
                        {
                            getPageProps.GeneralProperties.ContentType = forceTiffOutput
                                ? ContentType.TiffContent
                                : ContentType.Application;
                        }
                        break;
                    // These three display types are returned as HTML but marked as TextContent,
                    // unlike the HTML display type below, which is marked as HtmlContent.
                    case DisplayType.Alpha:
                    case DisplayType.AudioVideo:
                    case DisplayType.ElectronicData:
                        mimetype = "text/html";
                        if (getPageProps != null)
                        {
                            getPageProps.GeneralProperties.ContentType = ContentType.TextContent;
                        }
                        break;
                    case DisplayType.HTML:
                        mimetype = "text/html";
                        if (getPageProps != null)
                        {
                            getPageProps.GeneralProperties.ContentType = ContentType.HtmlContent;
                        }
                        break;
                    // Image and Text display types give the same MIME type and content type as the
                    // PNG display-extension branch.
                    case DisplayType.Image:
                    case DisplayType.Text:
                        mimetype = "image/png";
                        if (getPageProps != null)
                        {
                            getPageProps.GeneralProperties.ContentType = ContentType.TextPageContent;
                        }
                        break;
                    // Display types not listed above keep the file type's MIME type but are
                    // handled like application content for the page properties.
                    default:
                        if (getPageProps != null)
                        {
                            getPageProps.GeneralProperties.ContentType = forceTiffOutput
                                ? ContentType.TiffContent
                                : ContentType.Application;
                        }
                        break;
                }
            }

            return mimetype;
        }
    }
}
