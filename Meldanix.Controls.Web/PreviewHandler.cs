/*
 * Serves document previews from files held in the session's temp-file storage, choosing the
 * behaviour from an "action" parameter read from the query string or form. "create" renders one
 * page of the file as a base64-encoded PNG and sends the image size in custom headers. "createPDF"
 * streams the file's bytes inline as a PDF. Any other action writes nothing. Failures are logged
 * and answered with a serialized status object whose status is "previewfailed" and whose msg is
 * the localized text.
 */
using System;
using System.Web;
using Meldanix.Drawing;
using Meldanix.Common;
using Meldanix.Applications.Web.Utilities;
using Meldanix.Applications.Web.Handlers;
using Meldanix.Applications.Web;
using Microsoft.Extensions.Logging;

namespace Meldanix.Controls.Web
{
    public class PreviewHandler : MeldanixBaseHandler
    {
        #region "Public Methods"
        protected override void ProcessHandlerRequest(HttpContext context)
        {
            string action = MeldanixWebUtility.QueryStringOrForm(context.Request, "action");
            // pageNo is optional and defaults to page 0; when present it must parse as a long, and
            // the parse runs outside any try block, ahead of the dispatch.
            long pageNumber = 0;

            if (!String.IsNullOrEmpty(MeldanixWebUtility.QueryStringOrForm(context.Request, "pageNo")))
                pageNumber = long.Parse(MeldanixWebUtility.QueryStringOrForm(context.Request, "pageNo"));

            // Matching is exact and case-sensitive; a missing or unrecognised action leaves the
            // response empty.
            switch (action)
            {
                case "create":
                    CreatePreview(context, pageNumber);
                    break;
                case "createPDF":
                    CreatePDFPreview(context);
                    break;
                default:
                    break;
            }
        }

        public override bool IsReusable
        {
            // Returning true tells ASP.NET it may reuse this handler instance for later requests.
            get { return true; }
        }

        #endregion

        #region "Private Methods"

        private void CreatePreview(HttpContext Context, long pageNumber)
        {
            try
            {
                TempFileStorageSessionWrapper sessionWrapper = new TempFileStorageSessionWrapper(Context.Session);
                Meldanix.Common.TempFileStorage.TempFile tempFile = sessionWrapper.GetTempFile(MeldanixWebUtility.QueryStringOrForm(Context.Request, "fileGUID").ToString());

                // The page number is passed on to Image.FromStream; the temp file is looked up by
                // the fileGUID parameter.
                IImage myImage = CreateImage(tempFile, pageNumber);

                string imageData = GetPreviewData(myImage);

                // Both dimensions come from the rendered page's bitmap header and go out as
                // image-width and image-height headers next to the base64 body.
                int width = myImage.GetBitmapInfoHeader().Width;
                int height = myImage.GetBitmapInfoHeader().Height;

                // An empty string means GetPreviewData failed to save the PNG, so the error object
                // is written instead.
                if (imageData != "")
                {
                    Context.Response.Write(imageData);

                    Context.Response.AddHeader("content-disposition", "attachment;filename=\"" +
                      System.IO.Path.GetFileName(tempFile.FilePath) + "\"");

                    Context.Response.AddHeader("image-width", width.ToString());
                    Context.Response.AddHeader("image-height", height.ToString());
                }
                else
                    Context.Response.Write(MeldanixWebBase.Json.SerializeObject(GetErrorMessage(@"previewfailed")));
            }
            catch (Exception ex)
            {
                // Any exception from lookup, rendering or header writing is logged and turned into
                // the same previewfailed reply.
                Meldanix.Logging.ErrorViewerWriter.Write(ex, true, null, LogLevel.Error);
                Context.Response.Write(MeldanixWebBase.Json.SerializeObject(GetErrorMessage(@"previewfailed")));
            }
        }

        private void CreatePDFPreview(HttpContext Context)
        {
            try
            {
                TempFileStorageSessionWrapper sessionWrapper = new TempFileStorageSessionWrapper(Context.Session);
                Meldanix.Common.TempFileStorage.TempFile tempFile = sessionWrapper.GetTempFile(MeldanixWebUtility.QueryStringOrForm(Context.Request, "fileGUID").ToString());

                // A null temp file is answered with the previewfailed object rather than bytes.
                if (tempFile != null)
                {
                    // Get the file contents
                    byte[] imageBytes = System.IO.File.ReadAllBytes(tempFile.FilePath);

                    if (imageBytes != null)
                    {
                        // Clearing discards anything already buffered, so the PDF bytes are the
                        // whole body.
                        Context.Response.Clear();
                        Context.Response.ContentType = "application/pdf;";
                        Context.Response.AddHeader("content-disposition", "inline; filename=\"" +System.IO.Path.GetFileName(tempFile.FilePath) + "\"");

                        // Write to the response
                        Context.Response.BinaryWrite(imageBytes);
                    }
                }
                else
                {
                    Context.Response.Write(MeldanixWebBase.Json.SerializeObject(GetErrorMessage(@"previewfailed")));
                }
            }
            catch (Exception ex)
            {
                Meldanix.Logging.ErrorViewerWriter.Write(ex, true, null, LogLevel.Error);
                Context.Response.Write(MeldanixWebBase.Json.SerializeObject(GetErrorMessage(@"previewfailed")));
            }
        }

        private IImage CreateImage(Meldanix.Common.TempFileStorage.TempFile tempFile, long pageNumber)
        {
            // The stream is disposed as soon as Image.FromStream returns.
            using (System.IO.Stream stream = tempFile.GetStream(false))
            {
                return Meldanix.Drawing.Image.FromStream(stream, 0, pageNumber);
            }
        }

        private string GetPreviewData(IImage pngImage)
        {
            ImageSaveProps imageProps = new ImageSaveProps();
            imageProps.FileType = ImageFileType.Png;
            try
            {
                // Any exception while saving is swallowed and reported as an empty string, which
                // CreatePreview treats as a failure.
                return Convert.ToBase64String(pngImage.SaveToMemory(imageProps));
            }
            catch
            {
                return String.Empty;
            }
        }

        internal class StatusMessage
        {
            public string status = "";
            public string msg = "";
        }

        /// <summary>
        /// The comparison ignores case under the invariant culture, so "PreviewFailed" also
        /// matches. Any other type still comes back as the status, with an empty msg.
        /// </summary>
        private static StatusMessage GetErrorMessage(string errorType)
        {
            StatusMessage returnMessage = new StatusMessage();
            string msg = "";

            if (InvariantEquals(errorType, "successful"))
            {
                msg = MeldanixWebBase.Localize("STR_RC_IMPORTSUCCEEDED");
            }
            else if (InvariantEquals(errorType, "previewfailed"))
            {
                msg = MeldanixWebBase.Localize("STR_RC_PREVIEWFAILED");
            }
            returnMessage.status = errorType;
            returnMessage.msg = msg;

            return returnMessage;
        }

        private static bool InvariantEquals(string a, string b)
        {
            return string.Compare(a, b, true, System.Globalization.CultureInfo.InvariantCulture) == 0;
        }
        #endregion
    }
}
