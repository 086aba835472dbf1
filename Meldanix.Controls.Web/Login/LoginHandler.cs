/*
 * Serves the login endpoint's side requests, routing each one by an "action" value read from the
 * query string or form. The actions are Windows-identity session creation through the
 * authentication service, a change-password dialog whose iframe calls back into this handler for
 * the form, and an identifier image with ETag revalidation. When no action matches, a login ticket
 * is written as the response body. SetCacheHeader reads the same action so that only the image
 * response gets private, zero-age caching.
 */
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.Handlers;
using Meldanix.Authentication;
using Meldanix.Controls.Web.User;
using Meldanix.Logging;
using Meldanix.Public;
using Meldanix.Services.Client;
using Meldanix.Types;
using System;
using System.Configuration;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Factory = Meldanix.Public.Factory;

namespace Meldanix.Controls.Web.Login
{
    public class LoginHandler : MeldanixBaseHandler
    {
        /// <summary>
        /// Keeps the configured service URL up to and including its last slash, so sibling
        /// endpoints can be appended; for example "x/app/Service.asmx" becomes "x/app/". With no
        /// slash, LastIndexOf gives -1, the length is 0, and the base is empty.
        /// </summary>
        private static readonly string CONFIGURED_APP_SERVER_URL = ServiceClientConfiguration.Instance.Url.Substring(0, ServiceClientConfiguration.Instance.Url.LastIndexOf('/') + 1);
        private static readonly string AUTH_APP_SERVER_URL = $"{CONFIGURED_APP_SERVER_URL}AuthService.asmx";
        private static readonly string SOAP_APP_SERVER_URL = $"{CONFIGURED_APP_SERVER_URL}Service.asmx";

        protected override void ProcessHandlerRequest(HttpContext context)
        {
            if (context.Request != null)
            {
                // A missing or unknown action falls through to the default case, so a bare request
                // yields a login ticket.
                string action = MeldanixWebUtility.QueryStringOrForm(context.Request, "action");

                switch (action)
                {
                    case "sharepointlogin":
                        this.SharepointLogin(context);
                        break;
                    case "displaycpd":
                        this.ChangePasswordDialog(context);
                        break;
                    case "loadcp":
                        this.ChangePasswordPage(context);
                        break;
                    case "loadidentifier":
                        this.LoadIdentifierImage(context);
                        break;
                    default:
                        this.CreateOBLoginTicket(context);
                        break;
                }
            }
        }

        //Try to login automatically
        private void SharepointLogin(HttpContext context)
        {
            string dataSource = ConfigurationManager.AppSettings["dmsDataSource"];
            Meldanix.Applications.Web.Login login = new Meldanix.Applications.Web.Login(dataSource);


            // A new server session is created only when none is stored or the stored id no longer
            // validates against the configured data source; otherwise the method does nothing.
            if ((context.Session["sessionid"] == null) || (!login.ValidateSessionId(context.Session["sessionid"].ToString())))
            {
                IRequest queryRequest = Factory.CreateObject(typeof(IRequest)) as IRequest;
                queryRequest.Name = "CreateNewSession";
                queryRequest.ServiceProvider = "ServerControls";

                IAuthenticationToken token = Factory.CreateObject(typeof(IAuthenticationToken)) as IAuthenticationToken;
                queryRequest.AuthenticationToken = token;

                string userinfo = context.User.Identity.Name;
                // A Windows identity such as "DOMAIN\name" splits into exactly two parts, domain
                // and user; a name without a domain, or with extra backslashes, throws.
                string[] segments = userinfo.Split('\\');

                if (segments.Length == 2)
                {
                    queryRequest.AuthenticationToken.AddParameter("domain", segments[0]);
                    queryRequest.AuthenticationToken.AddParameter("username", segments[1]);
                }
                else
                {
                    throw new Exception("No Username");
                }

                queryRequest.AuthenticationToken.AddParameter("datasource", dataSource);
                queryRequest.AuthenticationToken.AddParameter("aspsession", context.Session.SessionID);

                SoapServiceClient service = SoapServiceClient.GetServiceClient(AUTH_APP_SERVER_URL, new WebClientState(), "");
                service.URL = AUTH_APP_SERVER_URL;

                IRequestList requests = Factory.CreateObject(typeof(IRequestList)) as IRequestList;
                requests.Add(queryRequest);

                IResponseList respList = service.Execute(requests);

                // Only one request was sent, so the first response holds the new session id under
                // "sessionID".
                IResponse queryResponse = respList[0];

                context.Session["sessionid"] = queryResponse.Parameters.Values["sessionID"].ToString();
                // The stored id is what the check above validates on later calls, so later
                // requests skip the service call while it stays valid.
                context.Session["DomainAuthenticationType"] = AuthenticationMethod.WindowsAuthentication;
                // After the authentication call the client is pointed back at the main
                // Service.asmx endpoint.
                service.URL = SOAP_APP_SERVER_URL;
            }
        }

        private void ChangePasswordPage(HttpContext currentContext)
        {
            // The control is built from the posted form values, and the page is rendered through
            // Server.Execute into a string that is then written to the response, so the output is
            // plain HTML from a page with no file behind it.
            ChangePasswordCtrl changePW = new ChangePasswordCtrl(currentContext.Request.Form);

            MeldanixBasePage target = new MeldanixBasePage();

            HtmlGenericControl head = new HtmlGenericControl("head");


            HtmlGenericControl body = new HtmlGenericControl("body");
            body.Controls.Add(changePW);

            HtmlGenericControl html = new HtmlGenericControl("html");
            html.Controls.Add(head);
            html.Controls.Add(body);
            target.Controls.Add(html);

            StringWriter stringWriter = new StringWriter();

            currentContext.Server.Execute(target, stringWriter, false);
            currentContext.Response.Write(stringWriter);

        }

        private void ChangePasswordDialog(HttpContext currentContext)
        {
            HtmlGenericControl iframe = new HtmlGenericControl("iframe");
            iframe.Attributes.Add("style", "margin:0px;height:205px;width:100%;border:0 none;");
            // The iframe calls back into this handler with action=loadcp, which routes to
            // ChangePasswordPage, and carries the current OB token, URL-encoded, into that
            // request.
            iframe.Attributes.Add("src", "Login.ashx?action=loadcp&OBToken=" + base.OBTokenUrlEncoded);
            iframe.Attributes.Add("frameborder", "0");
            iframe.Attributes.Add("scrolling", "no");

            HtmlGenericControl head = new HtmlGenericControl("head");
            HtmlGenericControl title = new HtmlGenericControl("title");
            title.InnerHtml = MeldanixWebBase.Localize("STR_RC_PASSWORDEXPIRED");
            head.Controls.Add(title);
            HtmlGenericControl body = new HtmlGenericControl("body");
            body.Controls.Add(iframe);

            HtmlGenericControl html = new HtmlGenericControl("html");
            html.Controls.Add(head);
            html.Controls.Add(body);


            MeldanixBasePage target = new MeldanixBasePage();
            target.Controls.Add(html);

            StringWriter stringWriter = new StringWriter();

            currentContext.Server.Execute(target, stringWriter, false);
            currentContext.Response.Write(stringWriter);

        }

        private void LoadIdentifierImage(HttpContext context)
        {
            HttpRequest request = context.Request;
            HttpResponse response = context.Response;
            var requestIfNoneMatch = request.Headers.Get("If-None-Match");

            // Any If-None-Match value that parses as a GUID is answered with 304 and no body;
            // otherwise a fresh GUID becomes the ETag and the image is written. Either way the
            // ETag header carries the tag, so the browser sends it back next time.
            if (!this.IsValidEtag(requestIfNoneMatch))
            {
                requestIfNoneMatch = System.Guid.NewGuid().ToString();
                this.WriteImageToResponse(context);
            }
            else
            {
                requestIfNoneMatch = HttpUtility.UrlEncode(requestIfNoneMatch);
                response.StatusCode = 304;
            }

            response.AddHeader("ETag", requestIfNoneMatch);
            response.ContentType = "image/png";

            response.End();
        }

        private void CreateOBLoginTicket(HttpContext currentContext)
        {
            string ticket = Meldanix.Applications.Web.Login.CreateOBLoginTicket(currentContext);

            currentContext.Response.Write(ticket);
        }

        protected override void SetCacheHeader(HttpContext context)
        {
            if (context.Request != null)
            {
                string action = MeldanixWebUtility.QueryStringOrForm(context.Request, "action");

                // Only the identifier image gets these headers; private cacheability with a zero
                // max age makes the browser revalidate each time, which drives the ETag exchange
                // in LoadIdentifierImage.
                if ("loadidentifier".Equals(action)) 
                {
                    HttpResponse response = context.Response;
                    response.Cache.SetCacheability(HttpCacheability.Private); // default is public, we don't want that
                    response.Cache.SetRevalidation(HttpCacheRevalidation.AllCaches);
                    response.Cache.SetRevalidation(HttpCacheRevalidation.ProxyCaches);
                    response.Cache.SetMaxAge(TimeSpan.Zero);
                }
            }
        }

        private void WriteImageToResponse(HttpContext context)
        {
            try 
            {
                Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();
                // Convert.ToBoolean returns false for a missing session value, so the light image
                // is the default; with dark mode the resource name becomes
                // "Meldanix.Controls.Web.Login.Images.Darkmode.identifier.png".
                string darkModeFolder = Convert.ToBoolean(context.Session["darkmode"]) ? ".Darkmode" : string.Empty;

                using (Stream file = thisExe.GetManifestResourceStream($"Meldanix.Controls.Web.Login.Images{darkModeFolder}.identifier.png"))
                {
                    // The embedded image is decoded and re-encoded as PNG into memory before being
                    // copied to the output stream.
                    Image logo = Image.FromStream(file);
                    MemoryStream ms = new MemoryStream();
                    logo.Save(ms, ImageFormat.Png);
                    logo.Dispose();

                    ms.WriteTo(context.Response.OutputStream);
                }
            }
            catch(Exception ex)
            {
                // Failures are logged by message only and not rethrown, so the caller still sends
                // its ETag and content type with an empty body.
                DiagnosticsLogger.WriteErrorMessage(ex.Message);
            }
        }

        private bool IsValidEtag(string etag)
        {
            bool isValid = false;

            if (!string.IsNullOrEmpty(etag))
            {
                // Null or empty tags are invalid; any other value counts only if it parses as a
                // GUID, the same format LoadIdentifierImage issues.
                Guid dummy;
                isValid = Guid.TryParse(etag, out dummy);
            }

            return isValid;
        }
    }
}
