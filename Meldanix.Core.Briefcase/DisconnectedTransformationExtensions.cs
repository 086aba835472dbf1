/*
 * Converts server-side forms, field applications, documents and document pages into the
 * disconnected data objects used by briefcase sync. Document conversion looks up the creating user
 * and then fills a DocumentDataObject while some privilege checks are suspended. Page conversion
 * first decides whether an overlay is shown and builds the page request. It then gets page data
 * either straight from the disk group or through DocumentDataProvider, and works out DPI and font
 * metrics. Finally it fills a DocumentPageDataObject and registers a streamed file with the
 * factory, through a callback that adds the content stream to the stream pool. Errors while
 * getting page data or building the stream are logged rather than thrown.
 */
using Meldanix.Core.Briefcase.Sync;
using Meldanix.Core.Briefcase.Sync.SyncTypeProcessors;
using Meldanix.Disconnected.Core;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Logging;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Unity;
using Meldanix.Workflow.Shared;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using UnityStreamedFile = Meldanix.Types.StreamedFile;

namespace Meldanix.Core.Briefcase
{
    public static class DisconnectedTransformationExtensions
    {
        /// <summary>
        /// The icon ID comes from the document type of the template rendition's document, so
        /// TemplateRendition and its Document must be set.
        /// </summary>
        public static Meldanix.Disconnected.Core.EForm ToDisconnected(this ElectronicForm form)
        {
            var ef = new Meldanix.Disconnected.Core.EForm()
            {
                LocalID = form.ID,
                Name = form.Name,
                RemoteIconID = DocumentTypeProperties.GetDocumentTypeProperties(form.TemplateRendition.Document.DocumentType).IconID,
                RemoteDocumentID = form.DocumentID,
                RevisionID = form.RevisionID,
                DocumentTypeID = form.DocumentTypeID,
            };

            return ef;
        }

        /// <summary>
        /// Copies the field application's ID into LocalID and its icon into RemoteIconID, with no
        /// lookups.
        /// </summary>
        public static Meldanix.Disconnected.Core.FieldApplication ToDisconnected(this FieldApplication fieldApplication)
        {
            var fa = new Meldanix.Disconnected.Core.FieldApplication()
            {
                LocalID = fieldApplication.ID,
                Name = fieldApplication.Name,
                RemoteIconID = fieldApplication.IconID,
                UsesWorkflowQueues = fieldApplication.UsesWorkflowQueues,
            };

            return fa;
        }

        /// <summary>
        /// Finds the creating user in the cached user info for the session's data source. If Find
        /// returns null, CreatDisconnectedDocument writes empty strings for the user name, real
        /// name and email.
        /// </summary>
        public static DocumentDataObject MakeDisconnected(this Document document, long version, Meldanix.ISession session)
        {
            var cachedUserInfoProvider = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName);
            var user = cachedUserInfoProvider.Find(document.UserID);
            return document.CreatDisconnectedDocument(version, user);
        }

        /// <summary>
        /// The current rendition, revision and version IDs are all taken from
        /// DefaultRenditionOfLatestRevision, and the caller supplies VersionNum.
        /// </summary>
        internal static DocumentDataObject CreatDisconnectedDocument(this Document document, long version, UserInfo createdByUser)
        {
            var overrideSecurity = document.Session.Security;
            List<DocumentPrivilege> docPrivileges = new List<DocumentPrivilege>()
            {
                DocumentPrivilege.ViewHiddenItemTypes,
                DocumentPrivilege.CreateDocumentVersion,
            };
            // The override for ViewHiddenItemTypes and CreateDocumentVersion lasts only for this
            // using block, so every property read below, including the display type, happens under
            // it.
            using (overrideSecurity.OverrideDocumentTypePrivilegeChecks(docPrivileges))
            {
                var dataObject = new DocumentDataObject
                {
                    BatchID = document.BatchID,
                    DateStored = document.DateStored,
                    DocumentDate = document.DocumentDate,
                    DocumentTypeID = document.DocumentTypeID,
                    RemoteID = document.ID,
                    Name = document.Name,
                    CurrentRenditionID = document.DefaultRenditionOfLatestRevision.ID,
                    CurrentRevisionID = document.DefaultRenditionOfLatestRevision.RevisionID,
                    CurrentVersionID = document.DefaultRenditionOfLatestRevision.VersionID,
                    Status = (long)document.Status,
                    VersionNum = version,
                    CreatedByUserName = createdByUser != null ? createdByUser.Name : String.Empty,
                    CreatedByUserRealName = createdByUser != null ? createdByUser.RealName : String.Empty,
                    CreatedByUserEmailAddress = createdByUser != null ? createdByUser.EmailAddress : String.Empty,
                };
                // The display type string combines the default rendition's file-type display type,
                // its display extension and its file type.
                dataObject.DisplayType = Meldanix.Core.Briefcase.Sync.Utility.GetDisplayTypeString(document.DefaultRenditionOfLatestRevision.FileType.DisplayType, document.DefaultRenditionOfLatestRevision.DisplayExtension, document.DefaultRenditionOfLatestRevision.FileType);
                return dataObject;
            }
        }

        /// <summary>
        /// The quality argument becomes the JPEG compression quality used when TIFF images are
        /// converted.
        /// </summary>
        internal static DocumentPageDataObject MakeDisconnected(this DocumentPage documentPage, Session session, SyncTypeProcessorFactory factory, long quality)
        {
            var document = documentPage.Document;
            var rendition = documentPage.Rendition;

            var overlay = document.GetOverlayItem();
            // Decides from the rendition's overlay flags whether the overlay is drawn; this choice
            // also drives the request settings, the font metrics and the DisplayOverlay field.
            bool displayOverlay = Compute_displayOverlay(rendition);

            GetPageProperties props = new GetPageProperties();
            if (displayOverlay)
            {
                props.OverlayProperties.OverlaySettings = OverlaySetting.UseOverlay_ApplyToEntirePage;
            }
            else
            {
                props.OverlayProperties.OverlaySettings = OverlaySetting.NoOverlay_ApplyToEntirePage;
            }

            // The content type starts as Unspecified and becomes OnBaseDynamicPage for
            // print-stream file types; the raw-bytes branch below may set it to Bytes instead.
            props.GeneralProperties.ContentType = ContentType.Unspecified;
            if (rendition.FileType.IsPrintStreamFileType)
            {
                props.GeneralProperties.ContentType = ContentType.OnBaseDynamicPage;
            }

            props.ImageProperties.RenderingStrategy = ImageRenderingStrategy.ConvertTiffToJpegAlways;
            props.ImageProperties.CompressionQuality = quality;
            PageData pageData = null;

            // For raw bytes, XFDF documents only ask the provider for the raw image, leaving
            // pageData null so the provider call below still runs. Every other raw type reads the
            // disk group directly with the page's extension and skips the provider.
            if (RawBytesRequired(documentPage, document))
            {
                props.GeneralProperties.ContentType = ContentType.Bytes;

                // We need the Raw Image if we can get it.
                if (document.DocumentTypeID == (long)Unity.DocumentTypes.XFDF)
                    props.ImageProperties.ReturnRawImageIfPossible = true;
                else
                    pageData = new PageData(DiskgroupDataProviderFactory.Create(session).GetDiskgroupData(documentPage), documentPage.Extension);
            }

            // The provider is used only when the raw-bytes branch did not already produce page
            // data.
            if (pageData == null)
            {
                DocumentDataProvider documentDataProvider = new DocumentDataProvider(session);
                try
                {
                    pageData = documentDataProvider.GetPage(rendition, documentPage.Page, props);
                }
                catch (Exception e)
                {
                    _traceWriter.WriteError("Problem getting page data for document {0}, \"{1}\"", document.ID, e.Message);
                    e.Write();
                }
                finally
                {
                    // Whether or not GetPage threw, pageData ends up non-null; a failure gives an
                    // empty stream with extension "???", so the code below can read pageData
                    // without checks.
                    if (pageData == null)
                    {
                        pageData = new PageData(new MemoryStream(), "???");
                    }
                }
            }

            // DPI falls back in order from the image's DPI, to the requested text DPI, to 72.
            var dpiX = Compute_dpiX(pageData, props);
            var dpiY = Compute_dpiY(pageData, props);

            var fontWidth = Compute_fontWidth(session, document, displayOverlay, dpiX);
            var fontHeight = Compute_fontHeight(session, document, displayOverlay, dpiY);

            var pageAdapter = new Meldanix.Core.Adapters.DocumentPageAdapter(documentPage);

            // Both extension fields are cut to at most four characters, e.g. "jpeg2" becomes
            // "jpeg" while "tif" stays as it is. Pixel sizes are left at 0, and the overlay
            // offsets are 0 when there is no overlay item.
            var result = new DocumentPageDataObject
            {
                CommandLine = documentPage.Rendition.FileType.CommandLine,
                DiskgroupID = documentPage.DiskgroupID,
                RemoteDocumentID = documentPage.Document.ID,
                Extension = documentPage.FileTypeXExtensionMimeType.FileExtension.Substring(0, documentPage.FileTypeXExtensionMimeType.FileExtension.Length > 4 ? 4 : documentPage.FileTypeXExtensionMimeType.FileExtension.Length),
                LogicalPlatterID = documentPage.LogicalPlatterID,
                Offset = documentPage.Offset,
                Page = documentPage.Page,
                PageCount = documentPage.PageCount,
                RelativePath = documentPage.RelativePath,
                Size = documentPage.Size,
                TextLineCount = documentPage.TextLineCount,
                IsText = rendition.FileType.DisplayType == DisplayType.Text,
                PixelWidth = 0,
                PixelHeight = 0,
                IsHtml = pageAdapter.IsHtml,
                IsXml = pageAdapter.IsXml,
                IsReadOnly = pageAdapter.IsReadOnly,
                IsVirtual = pageAdapter.IsVirtual,
                IsStaticHtml = pageAdapter.IsStaticHtml,
                FileExtension = pageAdapter.GetFileExtension().Substring(0, pageAdapter.GetFileExtension().Length > 4 ? 4 : pageAdapter.GetFileExtension().Length),
                FormDisplayType = pageAdapter.FormDisplayType,
                Rotation = documentPage.Rotation,
                Flip = documentPage.Flip,
                RenditionID = documentPage.Rendition.ID,
                RevisionID = documentPage.RevisionID,
                Version = rendition.VersionID,
                ContentType = props.GeneralProperties.ContentType.ToString(),
                LinesPerPage = DocumentTypeProperties.GetDocumentTypeProperties(documentPage.Document).LinesPerPage,
                FontWidth = fontWidth,
                FontHeight = fontHeight,
                OverlayXOffset = overlay == null ? 0 : overlay.LeftMarginView,
                OverlayYOffset = overlay == null ? 0 : overlay.TopMarginView,
                DisplayOverlay = displayOverlay,
            };

            // Documents whose type displays as XFDF override the adapter's values: they get the
            // htm extension and the Viewer form display type.
            if (document.DocumentType.FileType.DisplayType == DisplayType.XFDF)
            {
                result.Extension = Meldanix.Common.Core.ExtensionString.htm;
                result.FormDisplayType = Meldanix.Common.Forms.FormDisplayType.Viewer;
            }

            try
            {
                Stream stream = null;
                // Writes the keywords as a form-post string "OBKEY__<typeID>_<n>=<value>&", where
                // n counts occurrences per keyword type starting at 1. For two type-5 keywords A
                // and B and one type-7 keyword C the result is
                // "OBKEY__5_1=A&OBKEY__5_2=B&OBKEY__7_1=C&", trailing ampersand included. This
                // branch does not use the page data stream.
                if (documentPage.FileType.FileTypeID == Meldanix.FileTypes.FileTypeLegacyIncluded_ASCII_PostDataString)
                {
                    using (var sw = new StringWriter())
                    {
                        var keywordVersionNums = new Dictionary<long, int>();
                        foreach (var keyword in document.KeywordRecords.Keywords)
                        {
                            var keywordVersionNum = 1;
                            if (!keywordVersionNums.TryGetValue(keyword.KeywordType.ID, out keywordVersionNum))
                            {
                                keywordVersionNum = 1;
                            }
                            sw.Write("{0}{1}_{2}={3}&", "OBKEY__", keyword.KeywordType.ID, keywordVersionNum, keyword.GetNormalizedString());

                            keywordVersionNums[keyword.KeywordType.ID] = keywordVersionNum + 1;
                        }
                        stream = new MemoryStream(UTF8Encoding.UTF8.GetBytes(sw.ToString()));
                    }
                }
                else if (documentPage.FileType.FileTypeID == Meldanix.FileTypes.FileTypeReplacementPost_XWWWFormUrl)
                {
                    // Reads the page as post data in the system encoding for form posts and
                    // rebuilds the post bytes in that same encoding.
                    var pageEncoding = StreamUtils.GetEncodingForSystem(session.DataSourceName, pageData.Stream, DisplayType.FormPost);
                    var postData = PostData.FromStreamWithEncoding(pageData.Stream, pageEncoding);
                    var bytes = postData.CreatePostDataBytes(string.Empty, pageEncoding);
                    stream = new System.IO.MemoryStream(bytes);
                }
                else
                {
                    stream = pageData.Stream;
                }

                // A stream that cannot seek is given length 0.
                var length = 0L;
                if (stream.CanSeek)
                {
                    length = stream.Length;
                }
                var sf = new Types.StreamedFile(StreamingType.WCF, length);

                // The result carries the streamed file's ID so that it can be matched to the
                // content registered next.
                TransmissionUtility.SetStreamId(result, sf.Id);

                // The stream is not pooled here; the factory receives an action that adds it to
                // the stream pool when the factory invokes it.
                factory.AddFile(sf, () => { var s = stream; StreamService.AddStreamedFileToPool(sf, s); });

                // A content type reported by the page data replaces the one that was requested.
                if (!String.IsNullOrEmpty(pageData.GeneralProperties.ContentType))
                {
                    result.ContentType = pageData.GeneralProperties.ContentType;
                }
            }
            catch (Exception e)
            {
                // The result is still returned, possibly without a stream ID if the failure
                // happened before SetStreamId.
                e.Write();
            }

            return result;
        }

        /// <summary>
        /// True for PDFPrinted, XFDF and WorkList documents and for form-post replacement, group,
        /// OB group and journal log file types; such pages are requested as raw bytes.
        /// </summary>
        private static bool RawBytesRequired(DocumentPage documentPage, Document document)
        {
            return document.DocumentTypeID == (long)Unity.DocumentTypes.PDFPrinted
                || document.DocumentTypeID == (long)Unity.DocumentTypes.XFDF
                || document.DocumentTypeID == (long)Unity.DocumentTypes.WorkList
                || documentPage.FileType.FileTypeID == Meldanix.FileTypes.FileTypeReplacementPost_XWWWFormUrl
                || documentPage.FileType.FileTypeID == Meldanix.FileTypes.GroupFile
                || documentPage.FileType.FileTypeID == Meldanix.FileTypes.OBGroupFile
                || documentPage.FileType.FileTypeID == Meldanix.FileTypes.JournalLog;
        }

        /// <summary>
        /// For example, an image with DPI 0 and a requested text XDPI of 96 gives 96; when neither
        /// is set the result is 72.
        /// </summary>
        private static long Compute_dpiX(PageData pageData, GetPageProperties props)
        {
            var dpiX = 72L;
            if (pageData.ImageProperties.HorizontalDPI > 0)
                dpiX = pageData.ImageProperties.HorizontalDPI;
            else if (props.TextProperties.XDPI != null && props.TextProperties.XDPI > 0)
                dpiX = (long)props.TextProperties.XDPI;
            return dpiX;
        }

        /// <summary>
        /// Same fallback as Compute_dpiX, using the vertical DPI values.
        /// </summary>
        private static long Compute_dpiY(PageData pageData, GetPageProperties props)
        {
            var dpiY = 72L;
            if (pageData.ImageProperties.VerticalDPI > 0)
                dpiY = pageData.ImageProperties.VerticalDPI;
            else if (props.TextProperties.YDPI != null && props.TextProperties.YDPI > 0)
                dpiY = (long)props.TextProperties.YDPI;
            return dpiY;
        }

        /// <summary>
        /// Without an overlay item the answer is false. Print-stream renditions need the
        /// AddOverBuild or AlwaysUse flag; other renditions need UsedUserNumber or UsedCurrentDate.
        /// </summary>
        private static bool Compute_displayOverlay(Rendition rendition)
        {
            bool displayOverlay = false;
            var document = rendition.Document;
            var overlay = document.GetOverlayItem();
            bool isPrint = rendition.FileType.IsPrintStreamFileType;
            if (overlay != null)
            {
                if (isPrint)
                {
                    if (overlay.ViewFlags.IsFlagSet(OverlayItem.Flags.AddOverBuild) ||
                        overlay.ViewFlags.IsFlagSet(OverlayItem.Flags.AlwaysUse))
                        displayOverlay = true;
                }
                else // This rendition is digital, we can use the standard overlay flags
                {
                    if (overlay.ViewFlags.IsFlagSet(OverlayItem.Flags.UsedUserNumber) ||
                        overlay.ViewFlags.IsFlagSet(OverlayItem.Flags.UsedCurrentDate))
                        displayOverlay = true;
                }
            }

            return displayOverlay;
        }

        /// <summary>
        /// With an overlay, the height is that of the overlay's view font scaled to dpiY; without
        /// one, it is the font height from the document's OCR-engine rendering info.
        /// </summary>
        private static double Compute_fontHeight(Session session, Document document, bool displayOverlay, long dpiY)
        {
            var fontHeight = 0.0;

            if (displayOverlay)
            {
                var overlay = document.GetOverlayItem();
                var fontSize = FontUtility.GetFontInfo(session.DataSourceName, overlay.FontIDView).GetFontSizeForDPI(dpiY);
                fontHeight = fontSize.Height;
            }
            else
                fontHeight = DocumentProperties.GetDocumentProperties(session, document, DocumentProperties.QueryFlags.OCREngine).RenderingInfo.FontHeight;

            return fontHeight;
        }

        /// <summary>
        /// Mirrors Compute_fontHeight, using the width and dpiX.
        /// </summary>
        private static double Compute_fontWidth(Session session, Document document, bool displayOverlay, long dpiX)
        {
            var fontWidth = 0.0;

            if (displayOverlay)
            {
                var overlay = document.GetOverlayItem();
                var fontSize = FontUtility.GetFontInfo(session.DataSourceName, overlay.FontIDView).GetFontSizeForDPI(dpiX);
                fontWidth = fontSize.Width;
            }
            else
                fontWidth = DocumentProperties.GetDocumentProperties(session, document, DocumentProperties.QueryFlags.OCREngine).RenderingInfo.FontWidth;

            return fontWidth;
        }

        /// <summary>
        /// A single static writer shared by every call, logging to the Briefcase/Sync category at
        /// Trace level.
        /// </summary>
        private static ContextualTraceLogWriter _traceWriter = new ContextualTraceLogWriter(
            "Briefcase",
            "Sync",
            String.Empty,
            false,
            LogLevel.Trace);
    }
}
