using System;
using System.Collections.Generic;
using System.Web;
using Meldanix.Types;
using Meldanix.Public;
using Meldanix.Services.Client;
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.Handlers;
using System.Web.SessionState;
using Meldanix.Logging;


namespace Meldanix.Controls.Web.GenericViewer
{
    /// <summary>
    /// Handler that renders the data of an EIS message item.
    /// </summary>
    public class EISMessageItemHandler : MeldanixBaseHandler
    {
        /// <summary>
        /// MessageDataRequestGuid
        /// </summary>
        private string MessageDataRequestGuid
        {
            get { return HttpContext.Current.Request.QueryString["msgRequestGuid"]; }
        }

        /// <summary>
        /// IRequest containing EIS message data
        /// </summary>
        private IRequest MessageDataRequest
        {
            // The request is stored in session by whoever builds the link and is keyed by the guid
            // in the query string. It is removed after one use, so a second load of the same link
            // finds nothing.
            get { return (IRequest)HttpContext.Current.Session[MessageDataRequestGuid]; }
        }

        /// <summary>
        /// Process request for message item details
        /// </summary>
        /// <param name="context"></param>
        protected override void ProcessHandlerRequest(HttpContext context)
        {
            try
            {
                context.Response.Charset = "utf-8";
                string doc = string.Empty;
                byte[] result = null;
                string msgTitle = string.Empty;

                var msgResponse = Applications.Web.MeldanixWebBase.Soa.ExecuteRequest(MessageDataRequest);
                var request = MessageDataRequest as Request;

                // The message body is read as a string, so the string overload of the transform is
                // used.
                doc = msgResponse.Parameters.Values["msgData"].ToString();

                // For IE8 only the compatibility header is added and result stays null, so nothing
                // is transformed on that path.
                if (context.Request.Browser.IsBrowser("IE") && context.Request.Browser.MajorVersion == 8)
                {
                    context.Response.AddHeader("X-UA-Compatible", "IE=IE7");
                }
                else
                {
                    bool hasStyleSheet = false;
                    result = XmlHandler.Transform(doc, out hasStyleSheet);
                }
                HttpContext.Current.Response.BinaryWrite(result);

                //If Request is for an embedded item in eForms (containerID parameter exists) Set the page title for the iframe window.
                if (request["containerID"] != null)
                {
                    msgTitle = msgResponse.Parameters.Values["msgTitle"].ToString();
                    // The title is JavaScript-string encoded because it is placed inside a
                    // single-quoted literal. The try/catch tolerates frames from another origin
                    // that cannot reach window.top.
                    HttpContext.Current.Response.Write("<script type=\"text/javascript\">try{window.top.document.title = '" + HttpUtility.JavaScriptStringEncode(msgTitle) + "';}catch(e){}</script>");
                }
            }
            catch (Exception ex)
            {
                //Catch render exception, log render exception, and output failure displayMessage.
                ErrorViewerWriter.Write(ex);
                context.Response.ContentType = "text/html";
                context.Response.Write(string.Format("<div class='instruct'>{0}</div>", MeldanixWebBase.Localize("STR_RC_XML_TRANSFORM_FAILED")));
            }
            finally
            {
                // The entry is cleared whether rendering succeeded or failed, which keeps each
                // request from lingering in session.
                context.Session[MessageDataRequestGuid] = null;
                context.Session.Remove(MessageDataRequestGuid);
            }
        }
    }
}
