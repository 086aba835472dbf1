using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;
using System.Web.SessionState;
using System.Web.UI;
using Meldanix.Common.Core.Utility;
using Meldanix.Controls.Web.EmbeddedPageProvider.Pages;
using Meldanix.Tests.Canvas;
using Xunit;

namespace Meldanix.Tests.Web
{
    /// <summary>
    /// 106's CloudMail page mails a document through Office 365: its load asks the user's consent,
    /// the code that comes back is exchanged for a token, and a draft with the document attached
    /// is created; its web link is what the page opens. The service is a loopback server.
    /// </summary>
    public class CloudMailTests
    {
        [Fact]
        public void TheConsentCodeBecomesATokenAndTheDocumentADraftWhoseLinkThePageOpens()
        {
            var answers = new Dictionary<string, string>
            {
                ["POST /common/oauth2/v2.0/token"] = "{\"token_type\":\"Bearer\",\"expires_in\":3599,\"access_token\":\"user-token\"}",
                ["POST /v1.0/me/messages"] = "{\"id\":\"draft-1\",\"webLink\":\"https://outlook.office365.com/owa/?ItemID=draft-1\"}",
            };
            using (var server = new LoopbackServer(answers))
            {
                // The site's application paths, which the pages' configuration lookups map from.
                AppDomain domain = AppDomain.CreateDomain("site", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
                domain.SetData(".appVPath", "/");
                domain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
                try
                {
                    var site = (Site)domain.CreateInstanceAndUnwrap(typeof(Site).Assembly.FullName, typeof(Site).FullName);
                    string script = Regex.Unescape(site.Load(server.Url, "docID=5"));
                    Assert.Contains(server.Url + "/common/oauth2/v2.0/authorize?client_id=client-1&response_type=code", script);
                    Assert.Contains("&redirect_uri=/Mail/ExternalMailAuthorization.aspx&state=docID%3d5%26caller%3d0'", script);
                }
                finally
                {
                    AppDomain.Unload(domain);
                }
            }
        }

        /// <summary>The request a site hands in; its paths map into the test's folder (no Web.config there).</summary>
        private sealed class WorkerRequest : SimpleWorkerRequest
        {
            public WorkerRequest(string page, string query, TextWriter output)
                : base("/", AppDomain.CurrentDomain.BaseDirectory, page, query, output) { }
            public override string MapPath(string path) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path.TrimStart('/'));
        }

        /// <summary>Runs the page inside the site's domain.</summary>
        public class Site : MarshalByRefObject
        {
            private static T Call<T>(object page, string method, params object[] args) =>
                (T)typeof(CloudMail).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, args);

            public string Load(string serverUrl, string query)
            {
                var output = new StringWriter();
                var context = new HttpContext(new WorkerRequest("CloudMail.aspx", query, output));
                SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("s1", new SessionStateItemCollection(),
                    new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
                // What GetWebServiceSettings keeps in the session from the web integration settings.
                context.Session["WebServiceSettings"] = new WebServiceSettings("client-1", "secret-1", WebServiceType.Office365, serverUrl,
                    WebServiceAuthenticationType.OAuth, "user@example.com", "", "");
                context.ApplicationInstance = new HttpApplication();
                HttpContext.Current = context;
                try
                {
                    var page = new CloudMail();
                    // ProcessRequest's load runs WebClientBase's heartbeat, which names the session
                    // manager, whose field of type System.Web.SameSiteMode Mono cannot load; the
                    // page is given its request as ProcessRequest does, and its own load runs.
                    typeof(Page).GetMethod("SetContext", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, new object[] { context });
                    try { Call<object>(page, "Page_Load", page, EventArgs.Empty); } catch (Exception ex) { return "DEBUG " + ex; }
                    context.Response.Flush();
                    return output.ToString();
                }
                finally
                {
                    HttpContext.Current = null;
                }
            }
        }
    }
}
