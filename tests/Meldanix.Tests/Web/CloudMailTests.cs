using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml.Linq;
using Meldanix.Common.Core.Utility;
using Meldanix.Controls.Web.EmbeddedPageProvider.Pages;
using Meldanix.Services.Client;
using Meldanix.Tests.Canvas;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Meldanix.Tests.Web
{
    /// <summary>
    /// 106's CloudMail page mails a document through Office 365: its load asks the user's consent;
    /// when the consent's code comes back and the document is staged, the code is exchanged for a
    /// token, a draft with the document attached is created, and the page opens the draft's link.
    /// A loopback server is the cloud service and the application server's download handler.
    /// </summary>
    public class CloudMailTests
    {
        [Fact]
        public void TheConsentCodeBecomesATokenAndTheStagedDocumentADraftWhoseLinkThePageOpens()
        {
            byte[] document = Encoding.ASCII.GetBytes("%PDF-1.4 the mailed document");
            Guid streamID = Guid.NewGuid();
            var answers = new Dictionary<string, string>
            {
                ["GET /AppServer/DownloadHandler.ashx?guid=" + streamID] = Encoding.ASCII.GetString(document),
                ["POST /common/oauth2/v2.0/token"] = "{\"token_type\":\"Bearer\",\"expires_in\":3599,\"access_token\":\"user-token\"}",
                ["POST /v1.0/me/messages"] = "{\"id\":\"draft-1\",\"webLink\":\"https://outlook.office365.com/owa/?ItemID=draft-1\"}",
            };
            string sitePath = Path.Combine(Path.GetTempPath(), "cloudmail-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sitePath);
            using (var server = new LoopbackServer(answers))
            {
                // The test's configuration (its binding redirects) naming the application server,
                // as the site's configuration does.
                XDocument config = XDocument.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
                XElement sections = config.Root.Element("configSections");
                if (sections == null)
                    config.Root.AddFirst(sections = new XElement("configSections"));
                sections.Add(new XElement("section", new XAttribute("name", "Meldanix.Services.Client"),
                    new XAttribute("type", typeof(ServiceClientConfiguration).AssemblyQualifiedName)));
                config.Root.Add(new XElement("Meldanix.Services.Client", new XElement("ApplicationServer", new XAttribute("Url", server.Url + "/AppServer/Service.asmx"))));
                config.Save(Path.Combine(sitePath, "site.config"));
                AppDomain domain = AppDomain.CreateDomain("site", null, new AppDomainSetup
                {
                    ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
                    ConfigurationFile = Path.Combine(sitePath, "site.config"),
                });
                domain.SetData(".appVPath", "/");
                domain.SetData(".appPath", sitePath);
                try
                {
                    var site = (Site)domain.CreateInstanceAndUnwrap(typeof(Site).Assembly.FullName, typeof(Site).FullName);
                    string consent = Regex.Unescape(site.Load(server.Url, "docID=5", null));
                    Assert.Contains("window.open('" + server.Url + "/common/oauth2/v2.0/authorize?client_id=client-1&response_type=code", consent);
                    Assert.Contains("&redirect_uri=/Mail/ExternalMailAuthorization.aspx&state=docID%3d5%26caller%3d0'", consent);

                    // The authorization callback comes back with the state's parameters and the code.
                    string sent = Regex.Unescape(site.Load(server.Url, "docID=5&extension=pdf&caller=0&code=code-1", streamID));
                    Assert.Contains("window.open('https://outlook.office365.com/owa/?ItemID=draft-1'", sent);

                    var token = server.Asked.Single(a => a.Request == "POST /common/oauth2/v2.0/token");
                    Assert.Contains("grant_type=authorization_code", token.Body);
                    Assert.Contains("&client_secret=secret-1&", token.Body);
                    Assert.Contains("&code=code-1&redirect_uri=%2FMail%2FExternalMailAuthorization.aspx", token.Body);
                    var draft = server.Asked.Single(a => a.Request == "POST /v1.0/me/messages");
                    Assert.Equal("Bearer user-token", draft.Authorization);
                    JToken attachment = JObject.Parse(draft.Body)["attachments"].Single();
                    Assert.Equal("MailedDocument.pdf", (string)attachment["name"]);
                    Assert.Equal(Convert.ToBase64String(document), (string)attachment["contentBytes"]);
                }
                finally
                {
                    AppDomain.Unload(domain);
                    Directory.Delete(sitePath, true);
                }
            }
        }

        /// <summary>The request a site hands in; its paths map into the site's folder.</summary>
        private sealed class WorkerRequest : SimpleWorkerRequest
        {
            public WorkerRequest(string page, string query, TextWriter output)
                : base("/", HttpRuntime.AppDomainAppPath, page, query, output) { }
            public override string MapPath(string path) => Path.Combine(HttpRuntime.AppDomainAppPath, path.TrimStart('/'));
        }

        /// <summary>Runs the page inside the site's domain, in one user's session.</summary>
        public class Site : MarshalByRefObject
        {
            private readonly SessionStateItemCollection _session = new SessionStateItemCollection();

            // Read before a request is current: then the domain's configuration file is the one read.
            public Site() => RuntimeHelpers.RunClassConstructor(typeof(ServiceClientConfiguration).TypeHandle);

            public string Load(string serverUrl, string query, Guid? streamID)
            {
                var output = new StringWriter();
                var context = new HttpContext(new WorkerRequest("CloudMail.aspx", query, output));
                SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("s1", _session,
                    new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
                // What GetWebServiceSettings keeps in the session from the web integration settings.
                context.Session["WebServiceSettings"] = new WebServiceSettings("client-1", "secret-1", WebServiceType.Office365, serverUrl,
                    WebServiceAuthenticationType.OAuth, "user@example.com", "", "");
                context.ApplicationInstance = new HttpApplication();
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
                HttpContext.Current = context;
                try
                {
                    var page = new CloudMail();
                    // The message block of the page's markup (CloudMail.aspx.designer.cs).
                    var message = new Label();
                    var block = new HtmlGenericControl("div");
                    block.Attributes["class"] = "hide";
                    typeof(CloudMail).GetField("lblMessage", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(page, message);
                    typeof(CloudMail).GetField("divMessage", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(page, block);
                    // ProcessRequest's load runs WebClientBase's heartbeat, which names the session
                    // manager, whose field of type System.Web.SameSiteMode Mono cannot load; the
                    // page is given its request as ProcessRequest does, and its own load runs.
                    typeof(Page).GetMethod("SetContext", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, new object[] { context });
                    Call(page, "Page_Load", page, EventArgs.Empty);
                    if (streamID.HasValue)
                    {
                        // Staging asks the application server (no session here, so the page finds
                        // no rights); what SendMailAndLog does with the staged document's stream.
                        Call(page, "SendMail", streamID.Value);
                    }
                    context.Response.Flush();
                    return output.ToString() + message.Text;
                }
                finally
                {
                    HttpContext.Current = null;
                }
            }

            private static object Call(object page, string method, params object[] args) =>
                typeof(CloudMail).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, args);
        }
    }
}
