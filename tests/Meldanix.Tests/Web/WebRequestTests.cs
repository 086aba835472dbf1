using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Web;
using System.Web.Routing;
using System.Web.SessionState;
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.DataAccess;
using Meldanix.Applications.Web.DataAccess.Handlers;
using Meldanix.MultipartForm;
using Xunit;

namespace Meldanix.Tests.Web
{
    /// <summary>
    /// The web parts' request jobs that run without a database server: part 072's multipart parser
    /// as the ArchiveLink entry handler runs it, and part 080's data access routes.
    /// </summary>
    public class WebRequestTests
    {
        // The request an ASP.NET host would hand in; its body arrives partly preloaded and the rest
        // in small reads, as a large upload does. No server is started.
        private sealed class WorkerRequest : HttpWorkerRequest
        {
            private readonly string _verb, _path, _query;
            private readonly byte[] _body;
            private readonly int _preloaded, _chunk;
            private readonly Dictionary<string, string> _headers;
            private int _read;
            public readonly MemoryStream Output = new MemoryStream();

            public WorkerRequest(string verb, string path, string query, byte[] body = null, int preloaded = 0, int chunk = 1, string contentType = null)
            {
                _verb = verb; _path = path; _query = query; _body = body ?? new byte[0];
                _preloaded = Math.Min(preloaded, _body.Length); _chunk = chunk; _read = _preloaded;
                _headers = new Dictionary<string, string> { ["Content-Length"] = _body.Length.ToString() };
                if (contentType != null)
                {
                    _headers["Content-Type"] = contentType;
                }
            }

            public override byte[] GetPreloadedEntityBody() => _body.Take(_preloaded).ToArray();
            public override bool IsEntireEntityBodyIsPreloaded() => _preloaded == _body.Length;
            public override int ReadEntityBody(byte[] buffer, int size)
            {
                int n = Math.Min(Math.Min(size, _chunk), _body.Length - _read);
                Array.Copy(_body, _read, buffer, 0, n);
                _read += n;
                return n;
            }
            public override string GetKnownRequestHeader(int index)
            {
                _headers.TryGetValue(GetKnownRequestHeaderName(index), out string value);
                return value;
            }
            public override string GetUriPath() => _path;
            public override string GetQueryString() => _query;
            public override string GetRawUrl() => _path + "?" + _query;
            public override string GetFilePath() => _path;
            public override string GetAppPath() => "/";
            public override string GetAppPathTranslated() => Path.GetTempPath();
            public override string GetHttpVerbName() => _verb;
            public override string GetHttpVersion() => "HTTP/1.1";
            public override string GetRemoteAddress() => "127.0.0.1";
            public override int GetRemotePort() => 0;
            public override string GetLocalAddress() => "127.0.0.1";
            public override int GetLocalPort() => 80;
            public override void SendStatus(int statusCode, string statusDescription) { }
            public override void SendKnownResponseHeader(int index, string value) { }
            public override void SendUnknownResponseHeader(string name, string value) { }
            public override void SendResponseFromMemory(byte[] data, int length) => Output.Write(data, 0, length);
            public override void SendResponseFromFile(string filename, long offset, long length) { }
            public override void SendResponseFromFile(IntPtr handle, long offset, long length) { }
            public override void FlushResponse(bool finalFlush) { }
            public override void EndOfRequest() { }
        }

        [Theory]
        [InlineData(400, 1)] // all of the body preloaded
        [InlineData(30, 7)]  // the rest read in pieces that split part header lines and the content
        public void AnArchiveLinkUploadIsCutToItsDocumentFileWithItsPartHeaders(int preloaded, int chunk)
        {
            // What an SAP content server client posts to create a document: one part with its own
            // Content-Length, component id, charset and version headers.
            byte[] content = Encoding.ASCII.GetBytes("%PDF-1.4 first page\r\n--not the boundary\r\nlast line");
            string head = "--XyZ\r\nX-compId: data\r\nContent-Type: application/pdf\r\ncharset: UTF-8\r\nversion: 0046\r\n"
                + "Content-Length: " + content.Length + "\r\n\r\n";
            byte[] body = Encoding.ASCII.GetBytes(head).Concat(content).Concat(Encoding.ASCII.GetBytes("\r\n--XyZ--\r\n")).ToArray();

            // As 013 DataArchiveHandler.ProcessRequest hands a multipart request on.
            var request = new WorkerRequest("POST", "/DataArchive.ashx", "create&contRep=A1", body, preloaded, chunk, "multipart/form-data; boundary=XyZ");
            string path = SimpleMPFHandler.HandleMultipartRequest(request, new HttpContext(request),
                out string contentType, out string charset, out string version, out string compId);
            try
            {
                Assert.Equal(content, File.ReadAllBytes(path));
                Assert.Equal("application/pdf", contentType);
                Assert.Equal("UTF-8", charset);
                Assert.Equal("0046", version);
                Assert.Equal("data", compId);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void TheIlmWebDavHandlerRefusesARequestWhileNoLicenceIsAcquired()
        {
            // The ArchiveLink site's ILMDataArchiveHandler.ashx entry: a WebDAV PROPFIND from SAP ILM.
            var request = new WorkerRequest("PROPFIND", "/ILMDataArchiveHandler.ashx/ilm/", string.Empty);
            var error = Assert.Throws<Meldanix.ArchiveLink.ilmwebdav.Exceptions.WebDavInternalServerException>(
                () => new Meldanix.ArchiveLink.ilmwebdav.ILMDataArchiveHandler().ProcessRequest(new HttpContext(request)));
            Assert.Contains("LicenseManager", error.InnerException.StackTrace);
            Assert.Equal(0, request.Output.Length);
        }

        // The route lookup sees only the application-relative path.
        private sealed class RouteContext : HttpContextBase
        {
            private sealed class RouteRequest : HttpRequestBase
            {
                private readonly string _path;
                public RouteRequest(string path) { _path = path; }
                public override string AppRelativeCurrentExecutionFilePath => _path;
                public override string PathInfo => string.Empty;
            }
            private readonly HttpRequestBase _request;
            public RouteContext(string path) { _request = new RouteRequest(path); }
            public override HttpRequestBase Request => _request;
        }

        [Fact]
        public void TheDataServiceRoutesHandTheirMethodToTheHandlerWhichAnswersJson()
        {
            // What the web client's start runs before requests arrive.
            DataAccessRouter.Initialize();

            RouteData dialogs = RouteTable.Routes.GetRouteData(new RouteContext("~/Resources/DialogManager"));
            var dialogRouter = Assert.IsType<DataAccessRouter>(dialogs.RouteHandler);
            Assert.Equal(typeof(EmbeddedResourceHandler), dialogRouter.HandlerType);
            Assert.Equal("GetDialogManagerUrls", dialogRouter.MethodName);

            var stringsContext = new RouteContext("~/Strings/STR_WEB_ONE,str_web_two");
            RouteData strings = RouteTable.Routes.GetRouteData(stringsContext);
            var router = Assert.IsType<DataAccessRouter>(strings.RouteHandler);
            var handler = Assert.IsType<LanguageHandler>(router.GetHttpHandler(new RequestContext(stringsContext, strings)));

            // The handler runs in the site's session (IRequiresSessionState).
            var request = new WorkerRequest("GET", "/Strings/STR_WEB_ONE,str_web_two", "locale=en-US");
            var context = new HttpContext(request);
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("s1", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            // Outside a hosted site, configuration read while a request is current looks for that
            // request's Web.config: the web utilities and the serializer read their settings first.
            RuntimeHelpers.RunClassConstructor(typeof(MeldanixWebUtility).TypeHandle);
            Assert.NotNull(MeldanixWebUtility.JSON.Instance);
            HttpContext.Current = context;
            try
            {
                // MeldanixBaseHandler.ProcessRequest's heartbeat names the session manager, whose
                // field of type System.Web.SameSiteMode Mono cannot load; the routed part runs.
                typeof(MeldanixRoutableHandler).GetMethod("ProcessHandlerRequest", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(handler, new object[] { context });
                context.Response.Flush();
            }
            finally
            {
                HttpContext.Current = null;
            }
            Assert.Equal(200, context.Response.StatusCode);
            Assert.Equal("application/json", context.Response.ContentType);
            // No text stands for these keys, so each answers its upper-cased key.
            Assert.Contains("{\"STR_WEB_ONE\":\"STR_WEB_ONE\",\"STR_WEB_TWO\":\"STR_WEB_TWO\"}", Encoding.UTF8.GetString(request.Output.ToArray()));
        }
    }
}
