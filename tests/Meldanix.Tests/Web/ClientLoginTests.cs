using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Routing;
using System.Xml.Linq;
using Meldanix.Applications.Web.DataAccess;
using Meldanix.Controls.Web.EmbeddedPageProvider;
using Meldanix.Tests.Data;
using Meldanix.Types;
using Xunit;

namespace Meldanix.Tests.Web
{
    /// <summary>
    /// The web client's login and logout requests (provider OnBase\Client), as its Login class
    /// builds them, sent to the application server's service in this process against the created
    /// database; and the web client site's handlers, routes and embedded pages.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class ClientLoginTests
    {
        private static readonly string SiteFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
            "..", "..", "..", "..", "..", "Meldanix.Applications.Web", "site");

        public ClientLoginTests(CreatedDatabase database)
        {
            Assert.True(database.Created);
        }

        private static Response Execute(string name, params (string Name, object Value)[] parameters)
        {
            var request = new Request { ServiceProvider = "OnBase\\Client", Name = name };
            foreach (var parameter in parameters)
            {
                request.AddParameter(parameter.Name, parameter.Value);
            }
            var requests = new RequestList();
            requests.Add(request);
            string xml = Meldanix.Services.Web.Service.Execute(
                Meldanix.Public.Utility.ServiceObjectToXml(requests, SerializationContext.ClientDefault), SerializationContext.ClientDefault);
            var responses = new ResponseList();
            responses.ReadXml(xml, SerializationContext.Empty);
            return (Response)responses[0];
        }

        [Fact]
        public void AWrongPasswordIsAnsweredWithTheCoresOwnLoginMessageAndALogoutOfNoSessionEndsNothing()
        {
            var authProps = new Element("AuthProps");
            authProps["DataSource"] = CreatedDatabase.DataSourceName;
            authProps["UserName"] = "MANAGER";
            authProps["Password"] = "wrong";
            authProps["idpToken"] = null;
            authProps["SecurityLogClientType"] = Meldanix.Common.Core.LoginClientType.Html;
            authProps["InstitutionID"] = 0L;
            authProps["DomainName"] = null;
            var props = new Element("Properties");
            props["SessionID"] = null;
            props["LocaleName"] = "en-US";

            Response login = Execute("Login\\Authenticate", ("AuthProps", authProps), ("Properties", props));

            Assert.Null(login.Error);
            Assert.Null(login.Parameters.Values["SessionId"]);
            // The message that the core's logon handler gives for a failed authentication, and a
            // login type that the web client's HandleAuthenticationResponse parses.
            Assert.Equal(Meldanix.Localization.Strings.GetString("STR_RC_GLOBAL_LOGIN_FAILED"), login.Parameters.Values["ErrorMessage"]);
            Enum.Parse(typeof(Meldanix.Authentication.AuthenticationMethod), (string)login.Parameters.Values["loginType"]);

            Response logout = Execute("Logout\\DisconnectSession", ("SessionID", Guid.NewGuid().ToString()));
            Assert.Null(logout.Error);
            Response valid = Execute("Login\\ValidateSessionId", ("SessionID", Guid.NewGuid().ToString()));
            Assert.False(Convert.ToBoolean(valid.Parameters.Values["IsValid"]));
        }

        [Fact]
        public void TheWebServerLicenceStaysInForceAndAnUnreachableDataSourceIsNotAlive()
        {
            // The created database holds no licence: the licence manager refuses, and no
            // licence is reported.
            Response licence = Execute("Login\\CheckForWebServerLicense", ("DataSourceName", CreatedDatabase.DataSourceName));
            Assert.NotNull(licence.Error);
            Assert.False(Convert.ToBoolean(licence.Parameters.Values["Licensed"]));

            Response alive = Execute("Utility\\IsAlive", ("datasource", "NoSuchDataSource"));
            Assert.Null(alive.Error);
            Assert.False(Convert.ToBoolean(alive.Parameters.Values["IsAlive"]));

            // A parameter outside the contract is refused, so every parameter the web client
            // sends must be declared.
            Assert.NotNull(Execute("Utility\\IsAlive", ("datasource", "NoSuchDataSource"), ("extra", 1L)).Error);
        }

        [Fact]
        public void TheSystemPropertiesAnswerWhileTheLicenceIsRefusedAndTheSitesVersionMatchesTheServers()
        {
            // The login page reads these before its licence check: a refused licence reports no
            // EDM or Unity integration licence rather than a data source that cannot be loaded.
            Response properties = Execute("Login\\GetSystemProperties", ("Datasource", CreatedDatabase.DataSourceName));
            Assert.Null(properties.Error);
            // Each element comes back as its URL-encoded XML.
            XElement Read(string name) => XElement.Parse(Uri.UnescapeDataString(((string)properties.Parameters.Values[name]).Replace('+', ' ')));
            XElement licences = Read("InstitutionalLicenses");
            Assert.Equal("False", (string)licences.Element("HasEDM"));
            Assert.Equal("False", (string)licences.Element("HasUnityIntegration"));

            // Login compares the major and minor parts of the site's version_num, split at commas,
            // with the server's CoreVersion.
            string coreVersion = (string)Read("SystemProps").Element("CoreVersion");
            string siteVersion = (string)XDocument.Load(Path.Combine(SiteFolder, "Web.config")).Descendants("appSettings").Elements("add")
                .Single(add => (string)add.Attribute("key") == "version_num").Attribute("value");
            Assert.Equal(coreVersion.Split(',').Take(2), siteVersion.Split(',').Take(2));
        }

        [Fact]
        public void TheSiteRegistersHandlersOfTheCoreAndItsRoutesAndPagesResolve()
        {
            XDocument config = XDocument.Load(Path.Combine(SiteFolder, "Web.config"));
            var handlers = config.Descendants("httpHandlers").Elements("add").ToList();
            Assert.NotEmpty(handlers);
            Assert.All(handlers, add => Assert.True(typeof(IHttpHandler).IsAssignableFrom(Type.GetType((string)add.Attribute("type"), true)), (string)add.Attribute("path")));
            Assert.Contains(handlers, add => (string)add.Attribute("path") == "Login.ashx");

            var routes = new RouteCollection();
            typeof(DataAccessRouter).GetMethod("RegisterRoutes", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .Invoke(null, new object[] { routes });
            Assert.Equal(typeof(Meldanix.Applications.Web.DataAccess.Handlers.LanguageHandler), HandlerTypeOf(routes, "~/Strings/STR_RC_LOGIN"));
            Assert.Equal(typeof(Meldanix.Applications.Web.DataAccess.Handlers.EmbeddedResourceHandler), HandlerTypeOf(routes, "~/Resources/DialogManager"));
            Assert.Null(routes.GetRouteData(new RequestFor("~/Nothing/Here")));

            // Every page the helper accepts is served with markup whose class is a page of the core
            // (CaptureSignatureDialog has no class in any part).
            var pages = new EmbeddedPageVirtualPathProvider();
            var accepted = (System.Collections.Generic.List<string>)typeof(EmbeddedPageVirtualPathProvider).Assembly
                .GetType("Meldanix.Controls.Web.EmbeddedPageProvider.EmbeddedPageHelper")
                .GetField("ACCEPTED_PAGES", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            Assert.All(accepted.Where(page => page != "CaptureSignatureDialog.aspx"), page =>
            {
                Assert.True(pages.FileExists("/EmbeddedPage/" + page.ToLowerInvariant()), page);
                using (var reader = new StreamReader(pages.GetFile("/EmbeddedPage/" + page).Open()))
                {
                    string inherits = System.Text.RegularExpressions.Regex.Match(reader.ReadToEnd(), "Inherits=\"([^\"]+)\"").Groups[1].Value;
                    Assert.True(typeof(System.Web.UI.Page).IsAssignableFrom(typeof(EmbeddedPageVirtualPathProvider).Assembly.GetType(inherits, true)), page);
                }
            });
        }

        [Fact]
        public void TheLoginPageScriptIsEmbeddedAndServedUnderTheNameTheControlIncludes()
        {
            // WebResource.axd serves only the resources that the assembly declares.
            const string name = "Meldanix.Controls.Web.Login.LoginCtrl.js";
            var assembly = typeof(Meldanix.Controls.Web.Login.LoginCtrl).Assembly;
            Assert.Contains(assembly.GetCustomAttributes(typeof(System.Web.UI.WebResourceAttribute), false)
                .Cast<System.Web.UI.WebResourceAttribute>(), attribute => attribute.WebResource == name && attribute.ContentType == "text/javascript");
            using (var reader = new StreamReader(assembly.GetManifestResourceStream(name)))
            {
                string script = reader.ReadToEnd();
                // The functions that the control's script blocks and login panel call.
                Assert.All(new[] { "LoadInitInfo", "Window_OnLoad", "captureKey", "submitForm" },
                    function => Assert.Contains("function " + function + "(", script));
            }
        }

        private static Type HandlerTypeOf(RouteCollection routes, string path)
        {
            RouteData data = routes.GetRouteData(new RequestFor(path));
            Assert.NotNull(data);
            return ((DataAccessRouter)data.RouteHandler).HandlerType;
        }

        private sealed class RequestFor : HttpContextBase
        {
            private readonly HttpRequestBase _request;

            public RequestFor(string path)
            {
                _request = new PathRequest(path);
            }

            public override HttpRequestBase Request => _request;

            private sealed class PathRequest : HttpRequestBase
            {
                private readonly string _path;

                public PathRequest(string path)
                {
                    _path = path;
                }

                public override string AppRelativeCurrentExecutionFilePath => _path;
                public override string PathInfo => string.Empty;
            }
        }
    }
}
