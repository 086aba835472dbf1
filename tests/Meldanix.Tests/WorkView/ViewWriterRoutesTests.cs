/*
 * Builds the service registry with the part assembly resolver attached and checks that the Styles
 * path maps to ViewWriterServices.Styles. It then routes a request for an unknown stylesheet,
 * using a context that records every parameter name read. The nested classes supply the smallest
 * context, sign-in and response the router needs: an authenticator that returns itself, and a
 * response that drops headers and keeps the status code for the assertions.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using Meldanix.Core.Workview.Services.ApplicationServerViewWriter;
using Meldanix.Services;
using Meldanix.Services.Common.Services.Http;
using Meldanix.Types;
using Xunit;

namespace Meldanix.Tests.WorkView
{
    /// <summary>
    /// The viewer's HTTP routes as the application server builds them: Global's assembly resolver
    /// maps the part assembly names onto the one built assembly, and HttpServiceHandler's registry
    /// and router send "WorkView/ViewWriter/..." requests to ViewWriterServices.
    /// </summary>
    public class ViewWriterRoutesTests
    {
        [Fact]
        public void TheViewersStylesheetLinkReachesViewWriterServicesAndAnUnknownFileIsNotFound()
        {
            // The resolver is a private static method, bound here as an AssemblyResolve handler.
            var resolve = (ResolveEventHandler)Delegate.CreateDelegate(typeof(ResolveEventHandler),
                typeof(Global).GetMethod("ResolvePartAssembly", BindingFlags.NonPublic | BindingFlags.Static));
            HttpServiceMethodRegistry registry;
            // The handler is attached only while the registry loads its types and is removed in
            // finally, so later tests in the process run without it.
            AppDomain.CurrentDomain.AssemblyResolve += resolve;
            try { registry = new HttpServiceMethodRegistry(); }
            finally { AppDomain.CurrentDomain.AssemblyResolve -= resolve; }

            // The registry key uses backslashes, while the routed path below uses forward slashes.
            Assert.Equal(typeof(ViewWriterServices).GetMethod("Styles"),
                registry.GetServiceMethodDefinition(@"WorkView\ViewWriter\Styles").Method);

            // The path HtmlWorkViewViewerHeader links, as HttpServiceHandler hands it to the router.
            var context = new TestContext("nosuch.min.css");
            new HttpRequestRouter(registry, new HttpServiceDispatcher())
                .Route("~/WorkView/ViewWriter/Styles/HttpServiceHandler.ashx", context);

            // The handler reads only the file parameter.
            Assert.Equal(new[] { "file" }, context.Asked);
            // StatusCode starts at 0 in TestResponse, so the 404 was set during the route, and no
            // content type was set for the missing file.
            Assert.Equal(404, context.Response.StatusCode);
            Assert.Null(context.Response.ContentType);
        }

        private sealed class TestContext : HttpServiceContext
        {
            private readonly string _file;
            public readonly List<string> Asked = new List<string>();

            public TestContext(string file)
            {
                _file = file;
                Response = new TestResponse();
            }

            public override AuthenticationContextBase AuthenticationContext { get; } = new SignedIn();
            /// <summary>
            /// Never assigned, so Request stays null during the route.
            /// </summary>
            public override IHttpRequest Request { get; protected set; }
            public override IHttpResponse Response { get; protected set; }

            public override string Get(string name)
            {
                Asked.Add(name);
                return name == "file" ? _file : null;
            }

            public override IHttpPostedFile GetFile(string name) => null;
        }

        private sealed class SignedIn : AuthenticationContextBase
        {
            public SignedIn() : base(new Authenticator(), false) { }
            public override ICoreContext CreateCoreContext() => null;
        }

        private sealed class Authenticator : IAuthenticator
        {
            /// <summary>
            /// Both overloads return a non-null object, so authentication always yields a result.
            /// </summary>
            public object Authenticate() => this;
            public object Authenticate(params object[] extra) => this;
            public void Close() { }
        }

        private sealed class TestResponse : IHttpResponse
        {
            public string CacheControl { get; set; }
            public string ContentType { get; set; }
            public string ContentDisposition { get; set; }
            public string EntityTag { get; set; }
            public DateTime Expires { get; set; }
            public DateTime LastModifiedDate { get; set; }
            public Stream OutputStream { get; } = new MemoryStream();
            public int StatusCode { get; set; }
            /// <summary>
            /// Stream and OutputStream are the same MemoryStream.
            /// </summary>
            public Stream Stream => OutputStream;
            public void AddHeader(string name, string value) { }
        }
    }
}
