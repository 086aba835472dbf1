using System.Web;

namespace Meldanix.ArchiveLink.ilmwebdav
{
    /// <summary>
    /// Response helpers for the WebDAV method handlers.
    /// </summary>
    public static class WebDavExtensions
    {
        /// <summary>
        /// Answers with the status code and its standard description and no body.
        /// </summary>
        public static void SendSimpleResponse(this HttpContext context, int statusCode)
        {
            context.Response.ClearContent();
            context.Response.StatusCode = statusCode;
            context.Response.StatusDescription = HttpWorkerRequest.GetStatusDescription(statusCode);
            context.Response.Flush();
        }
    }
}
