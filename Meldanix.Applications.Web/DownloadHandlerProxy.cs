/*
 * Streams a file from the application server to the caller as application/octet-stream. The file
 * is identified by the "guid" query value and read through a FileTransferStream built on the
 * service client's URL and cookie container.
 */
using System.Web;
using System.Web.Services.Protocols;
using Meldanix.Applications.Web.Handlers;
using Meldanix.Applications.Web.Security.AntiForgery;
using Meldanix.Services.Client;
using Meldanix.Types;

namespace Meldanix.Applications.Web
{
    /// <summary>
    /// Download handler proxy
    /// </summary>
    [AntiForgery(IgnoreVerb.SessionLess, "The ActiveX Controls already provide a GUID to provide security")]
    public class DownloadHandlerProxy : MeldanixBaseHandler
    {
        /// <summary>
        /// Process Handler Request
        /// </summary>
        /// <param name="context"></param>
        protected override void ProcessHandlerRequest(HttpContext context)
        {
            var client = ServiceClientFactory.GetServiceClient(true, new WebClientState(), "") as SoapServiceClient;
            // A client that is not a SoapServiceClient leaves the cookie container null.
            var container = (client != null) ? client.CookieContainer : null;

            var guid = context.Request.QueryString["guid"];
            // When "removeOnly" is found by the request indexer, which searches the query string,
            // form, cookies and server variables, nothing is written and the response stays empty.
            if(context.Request["removeOnly"] == null)
            {
                // Create a FileTransferStream
                using (var ftStream = new FileTransferStream(ServiceClientFactory.Url, container, guid))
                {
                    if(ServiceClientConfiguration.Instance.ExecutionTimeout != null)
                    {
                        ftStream.ReadWriteTimeout = (int)ServiceClientConfiguration.Instance.ExecutionTimeout;
                    }
                    // Unbuffered output sends each chunk to the caller as it is copied, instead of
                    // holding the whole file in server memory.
                    context.Response.Buffer = false;
                    context.Response.ContentType = "application/octet-stream";

                    // CopyTo keeps reading until the transfer stream returns zero bytes.
                    ftStream.CopyTo(context.Response.OutputStream);
                }
            }
        }
    }
}
