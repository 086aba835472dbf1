/*
 * Checks in memory that the Unity form routes resolve and answer. The private static
 * Global.ResolvePartAssembly is hooked onto AssemblyResolve only while HttpServiceMethodRegistry
 * is built, and the registry is then asked which method three request keys map to. A router then
 * sends a resource request through a dispatcher into a stub context. That context records every
 * parameter name it is asked for and answers only "resourceid". Its response object keeps the
 * status code and content type, so the not-found outcome can be read back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Meldanix.Canvas.Services.Common.UnityForms;
using Meldanix.Services;
using Meldanix.Services.Common.Services.Http;
using Meldanix.Types;
using Xunit;

namespace Meldanix.Tests.Canvas
{
    /// <summary>
    /// The Unity form routes as the application server builds them: Global's assembly resolver maps
    /// the part assembly name onto the one built assembly, and the registry and router send
    /// "CANVAS/Core/UnityForm/..." requests to UnityFormsServices.
    /// </summary>
    public class UnityFormsRoutesTests
    {
        [Fact]
        public void TheFormResourceLinkReachesUnityFormsServicesAndAnUnknownResourceIsNotFound()
        {
            // CreateDelegate binds the private static method as a ResolveEventHandler, so its
            // signature must take (object, ResolveEventArgs) and return Assembly; if the method is
            // renamed, GetMethod gives null and CreateDelegate throws.
            var resolve = (ResolveEventHandler)Delegate.CreateDelegate(typeof(ResolveEventHandler),
                typeof(Global).GetMethod("ResolvePartAssembly", BindingFlags.NonPublic | BindingFlags.Static));
            HttpServiceMethodRegistry registry;
            // The handler is attached only around the registry constructor, so any assembly load
            // that construction triggers can be resolved; the finally removes it even when
            // construction throws, so other tests in this AppDomain are not affected.
            AppDomain.CurrentDomain.AssemblyResolve += resolve;
            try { registry = new HttpServiceMethodRegistry(); }
            finally { AppDomain.CurrentDomain.AssemblyResolve -= resolve; }

            MethodInfo getResource = typeof(UnityFormsServices).GetMethod("GetUnityFormResource");
            // Keys use backslashes, and two different keys give the same GetUnityFormResource
            // method, so the upload resource path is an alias for it.
            Assert.Equal(getResource, registry.GetServiceMethodDefinition(@"CANVAS\Core\UnityForm\GetUnityFormResource").Method);
            Assert.Equal(getResource, registry.GetServiceMethodDefinition(@"CANVAS\Core\UnityForm\Upload\Resource").Method);
            Assert.Equal(typeof(UnityFormsServices).GetMethod("RenderFormInstance"),
                registry.GetServiceMethodDefinition(@"UnityForm\Form").Method);

            // The static resource link a written form makes: a name that is not embedded is not
            // found, without a database.
            var context = new TestContext("nosuch.js");
            // The router takes the app-relative URL with forward slashes and the handler file
            // name; the asserts below show the request reached GetUnityFormResource, because the
            // only parameter it read was resourceid.
            new HttpRequestRouter(registry, new HttpServiceDispatcher())
                .Route("~/CANVAS/Core/UnityForm/GetUnityFormResource/HttpServiceHandler.ashx", context);

            // Exactly one lookup, for "resourceid": the method read no other request parameter
            // before answering.
            Assert.Equal(new[] { "resourceid" }, context.Asked);
            // A 404 with ContentType still null means no resource body was written for the unknown
            // name.
            Assert.Equal(404, context.Response.StatusCode);
            Assert.Null(context.Response.ContentType);
        }

        private sealed class TestContext : HttpServiceContext
        {
            private readonly string _resourceID;
            /// <summary>
            /// Every name passed to Get is appended in call order, repeats included, so the exact
            /// sequence of lookups can be compared.
            /// </summary>
            public readonly List<string> Asked = new List<string>();

            public TestContext(string resourceID)
            {
                _resourceID = resourceID;
                Response = new TestResponse();
            }

            public override AuthenticationContextBase AuthenticationContext { get; } = new SignedIn();
            public override IHttpRequest Request { get; protected set; }
            public override IHttpResponse Response { get; protected set; }

            public override string Get(string name)
            {
                Asked.Add(name);
                // Any other name gives null, as a missing request parameter would.
                return name == "resourceid" ? _resourceID : null;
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
            /// <summary>
            /// A MemoryStream keeps anything written in memory, and Stream returns this same
            /// instance.
            /// </summary>
            public Stream OutputStream { get; } = new MemoryStream();
            public int StatusCode { get; set; }
            public Stream Stream => OutputStream;
            public void AddHeader(string name, string value) { }
        }
    }
}
