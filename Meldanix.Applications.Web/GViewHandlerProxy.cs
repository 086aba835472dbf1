/*
 * Streams a stored file back to the browser for a user named in the query string.
 * ProcessHandlerRequest unescapes the "guid" parameter, splits it on '|' into a user number and a
 * URL-safe Base64 user name, and builds a read-only web-client authentication token from them and
 * the configured data source. It executes a single access request through a forwarding service
 * client. The response names a streamed file and a MIME type, and the file is pulled through a
 * FileTransferStream that reuses the SOAP client's cookies. Its bytes are copied unbuffered into
 * the HTTP response.
 */
using Meldanix.Applications.Web.Handlers;
using System;
using System.Collections.Generic;
using System.Web;
using Meldanix.Types;
using Meldanix.Common.Core;
using Meldanix.Services.Client;
using System.Net;
using System.Configuration;

namespace Meldanix.Applications.Web
{
    public class GViewHandlerProxy : MeldanixBaseHandler
    {
        /// <summary>
        /// Extension-to-MIME-type table built once in the static constructor; lookups ignore case,
        /// so "DOCX" and "docx" resolve to the same entry.
        /// </summary>
        static Dictionary<string, string> mimeMap;

        static GViewHandlerProxy()
        {
            mimeMap = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            mimeMap.Add("doc", "application/msword");
            mimeMap.Add("docx", "application/vnd.openxmlformats-officedocument.wordprocessingml.document");
            mimeMap.Add("xls", "application/vnd.ms-excel");
            mimeMap.Add("xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet");
            mimeMap.Add("ppt", "application/vnd.ms-powerpoint");
            mimeMap.Add("pptx", "application/vnd.openxmlformats-officedocument.presentationml.presentation");
            mimeMap.Add("odt", "application/vnd.oasis.opendocument.text");
            mimeMap.Add("rtf", "application/rtf");
        }

        protected override void ProcessHandlerRequest(HttpContext context)
        {
            var client = Meldanix.Services.Client.ServiceClientFactory.GetServiceClient(
                                         isForwarding: true, 
                                         clientState: new WebClientState()) as SoapServiceClient;
            ServiceClient serviceClient = new ServiceClient(client);
            // Taken from the SOAP client so the later file transfer carries the same session
            // cookies; null when the factory's client is not a SoapServiceClient.
            CookieContainer cookies = client?.CookieContainer;

            Meldanix.Types.Request dataRequest = new Meldanix.Types.Request();
            dataRequest.ServiceProvider = "GOOGLE\\ACCESS";
            dataRequest.Name = "Access\\AccessFile";

            AuthenticationToken token = new AuthenticationToken();
            token.AddParameter("dsn", ConfigurationManager.AppSettings["dmsDataSource"]);

            // The unescaped value is a user number and a URL-safe Base64 user name joined by '|';
            // for "42|..." the number is 42 and the second part is decoded by StringUtils.
            string[] query = Uri.UnescapeDataString(context.Request.QueryString["guid"]).Split('|');

            long userNumber = 0;
            if (query[0] != null)
                userNumber = Convert.ToInt64(query[0]);

            // username
            string username = null;
            if (query[1] != null)
                username = StringUtils.UrlSafeBase64Decode(query[1]);

            token.AddParameter("uid", username);
            token.AddParameter("un", userNumber);
            token.AddParameter("tt",
                               Convert.ToInt64(CoreAccessTokenType.ReadOnly));
            token.AddParameter("tp",
                               Convert.ToInt64(CoreAccessTokenProduct.WebClient));

            dataRequest.AuthenticationToken = token;

            Response resp = serviceClient.Execute(dataRequest) as Response;

            StreamedFile file = resp.GetStreamedFile("streamedFile") as StreamedFile;
            string mimeType = resp["mimetype"] as string;
            
            using (var dataStream = new Meldanix.Types.FileTransferStream(Meldanix.Services.Client.ServiceClientFactory.Url, cookies, file.Id))
            {
                // With buffering off, the file's bytes go to the client as they are copied rather
                // than being held in memory first.
                context.Response.Buffer = false;
                context.Response.ContentType = mimeType;
                dataStream.CopyTo(context.Response.OutputStream);
            }
        }
    } 
}
