/*
 * Receives ArchiveLink requests and passes them to service.aspx with the same query string. A
 * multipart request with a body is first saved through SimpleMPFHandler. Service.aspx is then
 * executed with the saved file's path, content type, charset, version and component id added, plus
 * dataArchive=true so ArchiveLinkRequestHelper.getArchiveLinkRequest does not read the body again.
 * Any other request is transferred unchanged.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Web;
using Meldanix.MultipartForm;
using static System.Net.WebRequestMethods;

namespace Meldanix.ArchiveLink
{
    public class DataArchiveHandler : IHttpHandler
    {
        #region IHttpHandler Members

        public void ProcessRequest(HttpContext context)
        {
            try
            {
                // HttpWorkerRequest is read from HttpContext's non-public WorkerRequest property
                // by reflection; it is tested for an entity body and passed to SimpleMPFHandler.
                HttpWorkerRequest workerRequest =
                      (HttpWorkerRequest)context.GetType().GetProperty("WorkerRequest", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(context, null);

                // Case-insensitive search for multipart/form-data anywhere in the content type, so
                // a value carrying a boundary parameter still matches.
                bool isMultiPart = CultureInfo.InvariantCulture.CompareInfo.IndexOf(context.Request.ContentType, "multipart/form-data", CompareOptions.IgnoreCase) > -1;
                // create our query.
                string sQuery = "service.aspx" + context.Request.Url.Query;

                if (isMultiPart && workerRequest.HasEntityBody())
                {

                    string contentType = "";
                    string charset = "";
                    string version = "";
                    string compID = "";

                    String filePath = SimpleMPFHandler.HandleMultipartRequest(workerRequest, context, out contentType, out charset, out version, out compID);
                    sQuery = buildnewURL(sQuery, contentType, charset, version, filePath, compID);
                    // Execute runs service.aspx and returns here, whereas Transfer below hands the
                    // request over and ends it.
                    context.Server.Execute(sQuery + "&dataArchive=true");
                }
                else //put the request into a new location
                {
                    // Hand the request
                    context.Server.Transfer(sQuery);
                }
            }
            catch (Exception e)
            {
                Meldanix.Logging.ErrorViewerWriter.Write(e);
                // Logged, then rethrown so ASP.NET still sees the failure.
                throw;
            }
        }



        /// <summary>
        /// Appends only non-empty values. File path, content type and charset are URL-encoded,
        /// while version and component id are appended as they are. A content type of text/plain
        /// adds &amp;ContentType=text%2fplain.
        /// </summary>
        private static string buildnewURL(string redirectURL, string contentType, string charset, string version, string filePath, string compID)
        {
            StringBuilder strBuilder = new StringBuilder(redirectURL);
            if (filePath.Length > 0)
            {
                strBuilder.Append("&FilePath=");
                strBuilder.Append(HttpUtility.UrlEncode(filePath));
            }
            if (contentType.Length > 0)
            {
                strBuilder.Append("&ContentType=");
                strBuilder.Append(HttpUtility.UrlEncode(contentType));
            }
            if (charset.Length > 0)
            {
                strBuilder.Append("&charset=");
                strBuilder.Append(HttpUtility.UrlEncode(charset));
            }
            if (version.Length > 0)
            {
                strBuilder.Append("&version=");
                strBuilder.Append(version);
            }

            if (compID.Length > 0)
            {
                strBuilder.Append("&xcompId=");
                strBuilder.Append(compID);
            }
            redirectURL = strBuilder.ToString();
            return redirectURL;
        }

        public bool IsReusable
        {
            get { return false; }
        }

        #endregion
    }
}
