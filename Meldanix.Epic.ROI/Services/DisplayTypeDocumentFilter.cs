/*
 * Decides whether a document may be released by looking at the display type of the rendition
 * chosen for release. A fixed list of display types, including Unknown and None, is accepted. OLE
 * renditions are accepted only for certain file types, and any other display type is rejected with
 * a warning.
 */
using System;
using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Epic.Logging;

namespace Meldanix.Epic.ROI.Services
{
    /// <inheritdoc cref="IDocumentFilter"/>
    internal sealed class DisplayTypeDocumentFilter : IDocumentFilter
    {
        public bool IsReleasable(Session session, IDocument document)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(document, nameof(document));

            // The rendition checked is the one GetRenditionForRelease returns, and a null
            // rendition fails the call rather than rejecting the document.
            IRendition rendition = document.GetRenditionForRelease(session);
            Guard.VerifyArgumentNotNull(rendition, nameof(rendition));
            switch (rendition.DisplayType)
            {
                case DisplayType.Image:
                case DisplayType.TextBasedDocument:
                case DisplayType.SourceCode:
                case DisplayType.StructuredMarkupDocument:
                case DisplayType.Spreadsheet:
                case DisplayType.Presentation:
                case DisplayType.Email:
                case DisplayType.Audio:
                case DisplayType.Video:
                case DisplayType.EmailBody:
                case DisplayType.ImageEnhancedMicroFormGraphicData:
                case DisplayType.Drawing:
                case DisplayType.InteractiveContentDocument:
                case DisplayType.Unknown:
                case DisplayType.None:
                    TraceWriterProvider.Current.WriteVerbose(ROITraceCategory.DocumentFilter, $"DisplayType {rendition.DisplayType} supported");
                    return true;
                case DisplayType.OLE:
                    // For OLE the display type alone does not decide; the file type is checked
                    // instead.
                    return isOLESupported(rendition);
                default:
                    TraceWriterProvider.Current.WriteWarning(ROITraceCategory.DocumentFilter, $"DisplayType {rendition.DisplayType} not supported");
                    return false;
            }
        }

        private static bool isOLESupported(IRendition rendition)
        {
            DisplayType displayType = rendition.DisplayType;
            FileTypes fileType = Meldanix.Enum<Meldanix.FileTypes>.Parse(rendition.FileTypeID);
            // Accepted OLE file types are the three PowerPoint values listed and GenericImage. Any
            // other file type returns false and logs a warning.
            if (fileType == FileTypes.PowerPoint9597_MinorVersion_sldclrId || fileType == FileTypes.PowerPoint0097_Improved_Security ||
                fileType == FileTypes.PowerPoint0012_Password_Protected_Encryption || fileType == FileTypes.GenericImage)
            {
                TraceWriterProvider.Current.WriteVerbose(ROITraceCategory.DocumentFilter, $"DisplayType {displayType} and FileType {fileType} supported");
                return true;
            }
            else
            {
                TraceWriterProvider.Current.WriteWarning(ROITraceCategory.DocumentFilter, $"DisplayType {displayType} and FileType {fileType} not supported");
                return false;
            }
        }
    }
}
