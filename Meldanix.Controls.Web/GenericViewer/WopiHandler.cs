/*
 * Returns a WOPI edit or view URL for a document revision and rendition as JSON. The action is the
 * last segment of the request path, lower-cased, and the ids come from a JSON request body. Both
 * actions call the Meldanix\Wopi Discovery\GetUrl service and return its WopiUri in the data field
 * with success true. Any exception produces status 400 with a generic failure message and is
 * logged through ErrorViewerWriter.
 */
using System;
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.Handlers;
using Types = Meldanix.Types;
using Meldanix.Public;
using System.Web.SessionState;
using System.Web;
using Meldanix.Logging;
using System.Net.Http;
using System.Configuration.Internal;
using System.IO;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.Http;
using Microsoft.CSharp;

namespace Meldanix.Controls.Web.GenericViewer
{
    /// <summary>
    /// Handler returning WOPI edit and view URLs for a document.
    /// </summary>
    public class WopiHandler : MeldanixBaseHandler, IReadOnlySessionState, IRequiresSessionState
    {
        /// <summary>
        /// Process request for a WOPI edit or view URL.
        /// </summary>
        /// <param name="context">Current HttpContext</param>
        protected override void ProcessHandlerRequest(HttpContext context)
        {
            // Tries to prevent Custom Error Messages being sent to the client by IIS.
            context.Response.TrySkipIisCustomErrors = true;

            //The response is JSON.
            context.Response.ContentType = "application/json";

            try
            {
                // The body is parsed before routing, so invalid JSON fails even for an unknown
                // path.
                WopiRequest wopiRequest = this.ParseBody<WopiRequest>(context);
                // For example, a path ending in /Wopi/Edit gives edit, but a trailing slash gives
                // edit/, which matches neither case.
                string url = context.Request.Url.Segments[context.Request.Url.Segments.Length - 1].ToLower();
                WopiResponse wopiResponse = null;

                // A segment other than edit or view leaves wopiResponse null, and the handler
                // still answers 200.
                switch (url)
                {
                    case "edit":
                        wopiResponse = EditDocument(wopiRequest, context);
                    break;
                    case "view":
                        wopiResponse = ViewDocument(wopiRequest, context);
                    break;

                }

                context.Response.StatusCode = 200;
                context.Response.Write(Applications.Web.MeldanixWebBase.Json.SerializeObject(wopiResponse));
            }
            catch (Exception ex)
            {
                context.Response.StatusCode = 400;
                context.Response.Write(Applications.Web.MeldanixWebBase.Json.SerializeObject(new WopiResponse() { success = false, message = "failed to complete operation" }));
                ErrorViewerWriter.Write(ex);

            }
        }

        /// <summary>
        /// JSON reply; the success path fills data and success, and the failure path fills message
        /// and success.
        /// </summary>
        public class WopiResponse
        {
            public string message { get; set; }
            public bool success { get; set; }
            public string data { get; set; }
        }
        /// <summary>
        /// Only documentID, revisionID and renditionID are read by this handler.
        /// </summary>
        public class WopiRequest
        {
            public long documentID { get; set; }
            public long revisionID { get; set; }
            public long renditionID { get; set; }
            public string url { get; set; }
            public int statusID { get; set; }
            public string comment { get; set; }
            public string keywordXML { get; set; }
            public long destinationDocumentID { get; set; }
            public long destinationDocumentTypeID { get; set; }
            public string destinationDocumentDate { get; set; }
            public string keywordUUID { get; set; }

        }
        private WopiResponse EditDocument(WopiRequest wopiRequest, HttpContext context)
        {
            IRequest request = MeldanixWebBase.Soa.CreateRequest("Meldanix\\Wopi", "Discovery\\GetUrl");
            request.AddParameter("docID", wopiRequest.documentID);
            request.AddParameter("revisionID", wopiRequest.revisionID);
            request.AddParameter("renditionID", wopiRequest.renditionID);
            request.AddParameter("action", "edit");
            // If the reply is not a Types.Response, resp is null and the next line throws, which
            // gives the 400 reply.
            Types.Response resp = MeldanixWebBase.Soa.ExecuteRequest(request) as Types.Response;

            // A null WopiUri becomes an empty string in data.
            var wopiUri = Convert.ToString(resp.Parameters.Values["WopiUri"]);
            
            return new WopiResponse(){data = wopiUri, success = true };

        }
        private WopiResponse ViewDocument(WopiRequest wopiRequest, HttpContext context)
        {
            IRequest request = MeldanixWebBase.Soa.CreateRequest("Meldanix\\Wopi", "Discovery\\GetUrl");
            request.AddParameter("docID", wopiRequest.documentID);
            request.AddParameter("revisionID", wopiRequest.revisionID);
            request.AddParameter("renditionID", wopiRequest.renditionID);
            // Differs from EditDocument only in the action value sent to the service.
            request.AddParameter("action", "view");
            Types.Response resp = MeldanixWebBase.Soa.ExecuteRequest(request) as Types.Response;

            var wopiUri = Convert.ToString(resp.Parameters.Values["WopiUri"]);

            return new WopiResponse() { data = wopiUri, success = true };

        }
        private T ParseBody<T>(HttpContext context)
        {
            string body = null;
            

            //This is defensive; don't want to be puzzled by some soap change.
            context.Request.InputStream.Position = 0;
            
            // Disposing the reader also closes the request input stream, so the body can be read
            // only once here.
            using(StreamReader sr = new StreamReader(context.Request.InputStream))
            {
                body = sr.ReadToEnd();
            }

            return MeldanixWebBase.Json.DeserializeJsonString<T>(body);
        }

    }
}
