/*
 * Fetches a document rendition's content from the "DataProvider" service in default, native,
 * image, PDF or text form, and also runs cross-reference, icon and text-search calls, turning each
 * response into page data objects. Each operation creates a named request, adds the document,
 * revision and file-type IDs through AddRenditionToRequest, adds its format's own parameters, and
 * hands the request to GetPageData for one streamed file or to GetPageDatas for a list. Those two
 * execute the request and pair each streamed file id with the extension the response reports. The
 * private GetPageData(Guid, string) then opens a stream for that id, picking ServiceStream or
 * PageDataStream by the type of the application's service client. Single-page calls share GetPage,
 * which sends a content-type string and a page number to one common endpoint.
 */
using System;
using Meldanix.Types;
using Meldanix.Unity;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;

namespace Meldanix.Unity.Services.MeldanixServices
{
    /// <summary>
    /// The interface is implemented explicitly, so the operations can only be called through an
    /// IDataProviderServiceAccess reference, while the internal GetPageData and GetPageDatas stay
    /// callable from within the assembly.
    /// </summary>
    internal class DataProviderServiceAccess : ServiceAccessBase, IDataProviderServiceAccess
    {
        public DataProviderServiceAccess(Application application, Meldanix.Unity.UnityServiceClient serviceClient) : base(application, serviceClient)
        {
        }

        DocumentList IDataProviderServiceAccess.CrossReference(long documentId, long page, long maxHits, long xOffset, long yOffset)
        {
            // The maxHits argument goes out under the name "maxDocs", after the offsets; the
            // service sees the parameter names, not the C# argument names.
            Meldanix.Types.Request req = base.ServiceClient.CreateRequest("DataProvider\\CrossReference");
            req.AddParameter("DocumentID", documentId);
            req.AddParameter("page", page);
            req.AddParameter("XOffset", xOffset);
            req.AddParameter("YOffset", yOffset);
            req.AddParameter("maxDocs", maxHits);
            Meldanix.Types.Response res = base.ServiceClient.Execute(req);
            // The explicit cast throws InvalidCastException if the "Results" entry holds some
            // other type.
            Meldanix.Types.ElementList results = (Meldanix.Types.ElementList)res.Parameters.AccessList("Results");
            // The document deserializer needs the Application, unlike the TextSearchDeserializer
            // used in TextSearch, which takes none.
            return new Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers.DocumentDeserializer(this.Application).DeserializeList(results);
        }

        PageData IDataProviderServiceAccess.DefaultGetDocument(Meldanix.Unity.Rendition rendition)
        {
            Meldanix.Types.Request req = base.ServiceClient.CreateRequest("DataProvider\\DefaultGetDocument");
            DataProviderServiceAccess.AddRenditionToRequest(rendition, req);
            // Only the default whole-document call sends DisplayTypeID, taken from the rendition's
            // file type and cast from its enum to long.
            req.AddParameter("DisplayTypeID", (long)rendition.FileType.DisplayType);
            return this.GetPageData(req);
        }

        PageData IDataProviderServiceAccess.DefaultGetPage(Meldanix.Unity.Rendition rendition, long page)
        {
            // "default" picks the format on the shared DataProvider\GetPage endpoint; the native,
            // PDF and text page calls differ only in this string.
            return this.GetPage(rendition, "default", page);
        }

        PageDataList IDataProviderServiceAccess.DefaultGetPages(Meldanix.Unity.Rendition rendition, Meldanix.Unity.PageRangeSet pageRanges)
        {
            Meldanix.Types.Request req = base.ServiceClient.CreateRequest("DataProvider\\DefaultGetPages");
            DataProviderServiceAccess.AddRenditionToRequest(rendition, req);
            // The range set is sent in its ToString form, and it is not null-checked, so a null
            // pageRanges throws before the request runs; the same holds for the other *GetPages
            // methods.
            req.AddParameter("PageRange", pageRanges.ToString());
            return this.GetPageDatas(req);
        }

        PageData IDataProviderServiceAccess.GetIcon(long documentId)
        {
            Meldanix.Types.Request req = base.ServiceClient.CreateRequest("DataProvider\\GetIcon");
            req.AddParameter("DocumentID", documentId);
            return this.GetPageData(req);
        }

        PageData IDataProviderServiceAccess.ImageGetDocument(Meldanix.Unity.Rendition rendition, Meldanix.Unity.ImageGetDocumentProperties properties, Meldanix.Unity.ImageContentType contentType)
        {
            Meldanix.Types.Request req = base.ServiceClient.CreateRequest("DataProvider\\ImageGetDocument");
            DataProviderServiceAccess.AddRenditionToRequest(rendition, req);
            DataProviderServiceAccess.AddImagePropertiesToRequest(properties, contentType, req);
            // Here the page range is optional and comes from the properties, unlike ImageGetPages,
            // where it is a required argument.
            if (properties != null && properties.PageRanges != null)
            {
                req.AddParameter("PageRange", properties.PageRanges.ToString());
            }
            return this.GetPageData(req);
        }

        PageData IDataProviderServiceAccess.ImageGetPage(Meldanix.Unity.Rendition rendition, Meldanix.Unity.ImageContentType imageContentType, long page)
        {
            // The enum goes through the same mapping as the ContentType parameter of the
            // whole-document call, so for example TiffGroupIV is sent as "tiffg4".
            return this.GetPage(rendition, DataProviderServiceAccess.GetImageContentType(imageContentType), page);
        }

        PageDataList IDataProviderServiceAccess.ImageGetPages(Meldanix.Unity.Rendition rendition, Meldanix.Unity.PageRangeSet pageRanges, Meldanix.Unity.ImageGetDocumentProperties properties, Meldanix.Unity.ImageContentType contentType)
        {
            Meldanix.Types.Request req = base.ServiceClient.CreateRequest("DataProvider\\ImageGetPages");
            DataProviderServiceAccess.AddRenditionToRequest(rendition, req);
            // ContentType is added by this helper even when properties is null, so every image
            // request carries one.
            DataProviderServiceAccess.AddImagePropertiesToRequest(properties, contentType, req);
            req.AddParameter("PageRange", pageRanges.ToString());
            return this.GetPageDatas(req);
        }

        PageData IDataProviderServiceAccess.NativeGetDocument(Meldanix.Unity.Rendition rendition)
        {
            Meldanix.Types.Request req = base.ServiceClient.CreateRequest("DataProvider\\NativeGetDocument");
            DataProviderServiceAccess.AddRenditionToRequest(rendition, req);
            return this.GetPageData(req);
        }

        PageData IDataProviderServiceAccess.NativeGetPage(Meldanix.Unity.Rendition rendition, long page)
        {
            return this.GetPage(rendition, "native", page);
        }

        PageDataList IDataProviderServiceAccess.NativeGetPages(Meldanix.Unity.Rendition rendition, Meldanix.Unity.PageRangeSet pageRanges)
        {
            Meldanix.Types.Request req = base.ServiceClient.CreateRequest("DataProvider\\NativeGetPages");
            DataProviderServiceAccess.AddRenditionToRequest(rendition, req);
            req.AddParameter("PageRange", pageRanges.ToString());
            return this.GetPageDatas(req);
        }

        PageData IDataProviderServiceAccess.PdfGetDocument(Meldanix.Unity.Rendition rendition, Meldanix.Unity.PDFGetDocumentProperties properties)
        {
            Meldanix.Types.Request req = base.ServiceClient.CreateRequest("DataProvider\\PDFGetDocument");
            DataProviderServiceAccess.AddRenditionToRequest(rendition, req);
            DataProviderServiceAccess.AddPdfPropertiesToRequest(properties, req);
            // The note annotation and note text flags are added here, not in
            // AddPdfPropertiesToRequest, so PdfGetPages never sends them; a null properties object
            // sends none of these three parameters.
            if (properties != null)
            {
                req.AddParameter("RenderNoteAnnotations", properties.RenderNoteAnnotations);
                req.AddParameter("RenderNoteText", properties.RenderNoteText);
                if (properties.PageRanges != null)
                {
                    req.AddParameter("PageRange", properties.PageRanges.ToString());
                }
            }
            return this.GetPageData(req);
        }

        PageData IDataProviderServiceAccess.PdfGetPage(Meldanix.Unity.Rendition rendition, long page)
        {
            return this.GetPage(rendition, "pdf", page);
        }

        PageDataList IDataProviderServiceAccess.PdfGetPages(Meldanix.Unity.Rendition rendition, Meldanix.Unity.PageRangeSet pageRanges, Meldanix.Unity.PDFGetDocumentProperties properties)
        {
            Meldanix.Types.Request req = base.ServiceClient.CreateRequest("DataProvider\\PDFGetPages");
            DataProviderServiceAccess.AddRenditionToRequest(rendition, req);
            DataProviderServiceAccess.AddPdfPropertiesToRequest(properties, req);
            req.AddParameter("PageRange", pageRanges.ToString());
            return this.GetPageDatas(req);
        }

        PageData IDataProviderServiceAccess.TextGetDocument(Meldanix.Unity.Rendition rendition, Meldanix.Unity.TextGetDocumentProperties properties)
        {
            Meldanix.Types.Request req = base.ServiceClient.CreateRequest("DataProvider\\TextGetDocument");
            DataProviderServiceAccess.AddRenditionToRequest(rendition, req);
            DataProviderServiceAccess.AddTextPropertiesToRequest(properties, req);
            return this.GetPageData(req);
        }

        PageData IDataProviderServiceAccess.TextGetPage(Meldanix.Unity.Rendition rendition, long page)
        {
            return this.GetPage(rendition, "text", page);
        }

        PageDataList IDataProviderServiceAccess.TextGetPages(Meldanix.Unity.Rendition rendition, Meldanix.Unity.PageRangeSet pageRanges, Meldanix.Unity.TextGetDocumentProperties properties)
        {
            Meldanix.Types.Request req = base.ServiceClient.CreateRequest("DataProvider\\TextGetPages");
            DataProviderServiceAccess.AddRenditionToRequest(rendition, req);
            DataProviderServiceAccess.AddTextPropertiesToRequest(properties, req);
            req.AddParameter("PageRange", pageRanges.ToString());
            return this.GetPageDatas(req);
        }

        TextSearchResults IDataProviderServiceAccess.TextSearch(Meldanix.Unity.Rendition rendition, string searchString, Meldanix.Unity.TextSearchOptions options)
        {
            Meldanix.Types.Request req = base.ServiceClient.CreateRequest("DataProvider\\TextSearch");
            DataProviderServiceAccess.AddRenditionToRequest(rendition, req);
            req.AddParameter("SearchString", searchString);
            // The options flags are sent as their integer value widened to long.
            req.AddParameter("Options", (long)((int)options));
            Meldanix.Types.Response res = base.ServiceClient.Execute(req);
            Meldanix.Types.ElementList results = (Meldanix.Types.ElementList)res.Parameters.AccessList("Results");
            // The explicit cast above throws if "Results" is not an ElementList, the same as in
            // CrossReference.
            return new Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers.TextSearchDeserializer().DeserializeList(results);
        }

        /// <summary>
        /// Sends image settings for both the whole-document and the multi-page image calls, so any
        /// change here affects both.
        /// </summary>
        private static void AddImagePropertiesToRequest(Meldanix.Unity.ImageGetDocumentProperties properties, Meldanix.Unity.ImageContentType contentType, Meldanix.Types.Request request)
        {
            if (properties != null)
            {
                // DotsPerInch is sent only when it is positive; zero or a negative value leaves
                // the parameter out, and the service then uses its own setting.
                if (properties.DotsPerInch > 0)
                {
                    request.AddParameter("DotsPerInch", (long)properties.DotsPerInch);
                }
                request.AddParameter("Overlay", properties.Overlay);
                request.AddParameter("OverlayAllPages", properties.OverlayAllPages);
                request.AddParameter("RenderNoteAnnotations", properties.RenderNoteAnnotations);
                request.AddParameter("RenderNoteText", properties.RenderNoteText);
            }
            // This line runs whether or not properties is null, because the service needs a
            // content type for every image request.
            request.AddParameter("ContentType", DataProviderServiceAccess.GetImageContentType(contentType));
        }

        private static void AddPdfPropertiesToRequest(Meldanix.Unity.PDFGetDocumentProperties properties, Meldanix.Types.Request request)
        {
            if (properties != null)
            {
                // CompressionQuality is sent only when it is positive, so zero means the parameter
                // is left out.
                if (properties.CompressionQuality > 0)
                {
                    request.AddParameter("CompressionQuality", (long)properties.CompressionQuality);
                }
                request.AddParameter("Overlay", properties.Overlay);
                request.AddParameter("OverlayAllPages", properties.OverlayAllPages);
            }
        }

        /// <summary>
        /// Every DataProvider call except CrossReference, GetIcon and TextSearch identifies its
        /// content this way. A null rendition, Revision, Document or FileType throws
        /// NullReferenceException here, before anything is sent.
        /// </summary>
        private static void AddRenditionToRequest(Meldanix.Unity.Rendition rendition, Meldanix.Types.Request request)
        {
            Meldanix.Unity.Revision revision = rendition.Revision;
            Meldanix.Unity.Document document = revision.Document;
            request.AddParameter("DocumentID", document.ID);
            request.AddParameter("RevisionID", revision.ID);
            request.AddParameter("FileTypeID", rendition.FileType.ID);
        }

        private static void AddTextPropertiesToRequest(Meldanix.Unity.TextGetDocumentProperties properties, Meldanix.Types.Request request)
        {
            // The flag is sent only when it is true, so false and a null properties object both
            // leave the parameter out.
            if (properties != null && properties.PreserveFormFeeds)
            {
                request.AddParameter("PreserveFormFeeds", properties.PreserveFormFeeds);
            }
        }

        /// <summary>
        /// Maps the image enum to the content-type string the service expects. JpeG gives "jpeg",
        /// TiffGroupIV gives "tiffg4", TiffLossless gives "tifflossless" and DetermineByBitDepth
        /// gives "determinebybitdepth".
        /// </summary>
        private static string GetImageContentType(Meldanix.Unity.ImageContentType imageContentType)
        {
            string ct;
            switch (imageContentType)
            {
                case Meldanix.Unity.ImageContentType.Jpeg:
                {
                    ct = "jpeg";
                    break;
                }
                case Meldanix.Unity.ImageContentType.TiffGroupIV:
                {
                    ct = "tiffg4";
                    break;
                }
                case Meldanix.Unity.ImageContentType.TiffLossless:
                {
                    ct = "tifflossless";
                    break;
                }
                case Meldanix.Unity.ImageContentType.DetermineByBitDepth:
                {
                    ct = "determinebybitdepth";
                    break;
                }
                // Any other value, including one cast from an undefined integer, falls back to
                // "tiff".
                default:
                {
                    ct = "tiff";
                    break;
                }
            }
            return ct;
        }

        /// <summary>
        /// Executes a request that answers with a single "StreamedFile" and an "Extension" value,
        /// then wraps the file id in a readable PageData.
        /// </summary>
        internal PageData GetPageData(Meldanix.Types.Request request)
        {
            Meldanix.Types.Response response = base.ServiceClient.Execute(request);
            Meldanix.Types.StreamedFile file = Meldanix.Types.StreamedFile.FromResponse(response, "StreamedFile");
            string extension = Convert.ToString(response.Parameters.Values["Extension"]);
            // Leading dots are removed, so ".pdf" becomes "pdf" and "..tif" becomes "tif".
            extension = extension.TrimStart(new char[] { '.' });
            return this.GetPageData(file.Id, extension);
        }

        /// <summary>
        /// Executes a request that answers with a "StreamedFileList" and a parallel "FileList"
        /// whose elements carry an "Extension" property, and builds one PageData per file. It
        /// returns null when the response has no streamed file list.
        /// </summary>
        internal PageDataList GetPageDatas(Meldanix.Types.Request request)
        {
            Meldanix.Types.Response response = base.ServiceClient.Execute(request);
            Meldanix.Types.ElementList extensions = (Meldanix.Types.ElementList)response.Parameters.AccessList("FileList");
            Meldanix.Types.StreamedFileList files = Meldanix.Types.StreamedFileList.FromResponse(response, "StreamedFileList");
            PageDataList retval = null;
            if (files != null)
            {
                System.Collections.IEnumerator enumerator = files.GetEnumerator();
                System.Collections.IEnumerator extensionEnumerator = extensions.GetEnumerator();
                try
                {
                    retval = new PageDataList();
                    // Files and extensions are matched by position, and the loop ends at the
                    // shorter list, so 3 files with 2 extensions yield 2 items. The files
                    // enumerator is advanced first, so an extra file is stepped past without being
                    // used.
                    while (enumerator.MoveNext() && extensionEnumerator.MoveNext())
                    {
                        PageData item = this.GetPageData(((Meldanix.Types.StreamedFile)enumerator.Current).Id, ((Meldanix.Types.Element)extensionEnumerator.Current).Properties[(object)"Extension"].ToString());
                        // A null item from GetPageData is skipped rather than added, so the list
                        // can hold fewer items than there were files.
                        if (item != null)
                        {
                            retval.Add(item);
                        }
                    }
                }
                catch (System.Exception)
                {
                    // On any failure the partly filled list is disposed before the exception is
                    // rethrown, so items already opened are not handed back and left open.
                    if (retval != null)
                    {
                        retval.Dispose();
                    }
                    throw;
                }
            }
            return retval;
        }

        /// <summary>
        /// All single-page requests go to one endpoint. The contentType string ("default",
        /// "native", "pdf", "text" or a mapped image type) picks the format, and page picks the
        /// page.
        /// </summary>
        private PageData GetPage(Meldanix.Unity.Rendition rendition, string contentType, long page)
        {
            Meldanix.Types.Request req = base.ServiceClient.CreateRequest("DataProvider\\GetPage");
            DataProviderServiceAccess.AddRenditionToRequest(rendition, req);
            req.AddParameter("ContentType", contentType);
            req.AddParameter("page", (long)page);
            return this.GetPageData(req);
        }

        /// <summary>
        /// Opens a readable stream for a streamed file id and wraps it with its extension. The
        /// stream type depends on whether the application's service client implements
        /// IStandardSoapServiceClient.
        /// </summary>
        private PageData GetPageData(System.Guid id, string extension)
        {
            Meldanix.Public.IStandardSoapServiceClient client = this.Application.ServiceClient as Meldanix.Public.IStandardSoapServiceClient;
            PageData dataStream = null;
            PageDataStream dataStream4;
            // When the client is not a standard SOAP client, the file is read through a
            // ServiceStream built from the application's service client and the id.
            if (client == null)
            {
                Meldanix.Types.ServiceStream stream = null;
                try
                {
                    stream = new Meldanix.Types.ServiceStream(this.Application.ServiceClient, id, new System.Nullable<int>(65536));
                    dataStream = new PageData(stream, extension);
                }
                catch (System.Exception)
                {
                    // On failure, whichever of the stream and the PageData was already created is
                    // disposed before rethrowing; on success the stream stays open inside the
                    // returned PageData.
                    if (stream != null)
                    {
                        stream.Dispose();
                    }
                    if (dataStream != null)
                    {
                        dataStream.Dispose();
                    }
                    throw;
                }
                return dataStream;
            }
            dataStream4 = null;
            try
            {
                // When the client is a standard SOAP client, a PageDataStream built from the
                // Application and the id is used instead.
                dataStream4 = new PageDataStream(this.Application, id);
                dataStream = new PageData(dataStream4, extension);
            }
            catch
            {
                // This cleanup mirrors the other branch. The bare catch also covers exceptions
                // that are not CLS-compliant, and each partly built object is disposed before
                // rethrowing.
                if (dataStream4 != null)
                {
                    dataStream4.Dispose();
                }
                if (dataStream != null)
                {
                    dataStream.Dispose();
                }
                throw;
            }
            return dataStream;
        }
    }
}
