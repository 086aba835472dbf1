/*
 * Serves web service calls in process instead of over HTTP. Once the prefix is registered, every
 * WebRequest to that host becomes a Request that buffers the written body and, on GetResponse,
 * hands the URI, headers and body to Serve. Serve finds the .asmx file in the services project's
 * site folder and takes the class it names. It picks the method named by the SOAPAction header,
 * maps child elements of the SOAP call to that method's parameters by name, and invokes the method
 * on a new instance inside a temporary HttpContext. The result is wrapped in a SOAP envelope and
 * returned as a UTF-8 Response. Requested records every file name asked for and is shared by all
 * callers until someone clears it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml.Linq;
using Meldanix.Tests.Services;
using Xunit;

namespace Meldanix.Tests.Unity
{
    /// <summary>
    /// The application server's site in this process, for web service clients: a request to
    /// http://appserver.inprocess/NAME.asmx is answered by the class that the site's NAME.asmx file
    /// names (a missing file is a 404), its SOAP method called with the request's headers in the
    /// current HttpContext, as ASP.NET would call it.
    /// </summary>
    internal sealed class InProcessSite : IWebRequestCreate
    {
        /// <summary>
        /// Only the file name after the last slash selects the served class, so other .asmx names
        /// on this host are served the same way.
        /// </summary>
        public const string Url = "http://appserver.inprocess/Service.asmx";

        /// <summary>
        /// Walks five levels up from the test output folder to the services project; the path holds
        /// only for that folder layout.
        /// </summary>
        private static readonly string SiteFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
            "..", "..", "..", "..", "..", "Meldanix.Services", "site");

        /// <summary>The file names requested, in order.</summary>
        public static readonly List<string> Requested = new List<string>();

        /// <summary>Sends the site's URLs here; a second call changes nothing.</summary>
        public static void Register()
        {
            WebRequest.RegisterPrefix("http://appserver.inprocess/", new InProcessSite());
        }

        public WebRequest Create(Uri uri)
        {
            return new Request(uri);
        }

        private static string Serve(Uri uri, WebHeaderCollection headers, byte[] body)
        {
            // The last URI segment, for example Service.asmx for Url, is both the name recorded
            // and the file looked up.
            string name = uri.Segments.Last();
            Requested.Add(name);
            string file = Path.Combine(SiteFolder, name);
            if (!File.Exists(file))
            {
                // Thrown with ProtocolError status so that clients handle it as a failed HTTP
                // answer rather than a connection failure.
                throw new WebException("404 " + name, WebExceptionStatus.ProtocolError);
            }

            // With throwOnError set to true, an unknown class name fails here instead of yielding
            // null.
            Type serviceType = Type.GetType(Regex.Match(File.ReadAllText(file), "Class=\"([^\"]+)\"").Groups[1].Value, true);
            string methodName = headers["SOAPAction"].Trim('"').Split('/').Last();
            XNamespace ns = "http://tempuri.org/";
            // Single throws unless the body holds exactly one element named after the method in
            // the tempuri namespace.
            XElement call = XDocument.Load(new MemoryStream(body)).Descendants(ns + methodName).Single();
            MethodInfo method = serviceType.GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance);
            // Each parameter gets the string value of the child element with its name, or null
            // when that element is absent; a parameter that is not a string makes Invoke fail.
            object[] arguments = method.GetParameters().Select(p => (object)(string)call.Element(ns + p.Name)).ToArray();

            // Read the configuration first: outside a hosted site, configuration read while a request
            // is current looks for a Web.config of that request. So does the service class scan
            // (some classes read settings as they load): it runs first too.
            Assert.NotNull(Meldanix.Logging.Logger.ILogger);
            Assert.NotNull(Meldanix.Services.Configuration.Config);
            Assert.True(Meldanix.Services.ServiceItemCache.IsServiceProviderDefined("CANVAS"));
            // The worker request from HttpHandlerTests carries the POST, the path and the body,
            // with headers in a case-insensitive dictionary so that lookups match in any case.
            HttpContext.Current = new HttpContext(new HttpHandlerTests.WorkerRequest("POST", uri.AbsolutePath, "", body,
                headers.AllKeys.ToDictionary(key => key, key => headers[key], StringComparer.OrdinalIgnoreCase)));
            try
            {
                // A new instance is created for every call, so no service state carries over
                // between requests.
                object result = method.Invoke(Activator.CreateInstance(serviceType), arguments);
                XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
                return new XDocument(new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap),
                    new XElement(soap + "Body", new XElement(ns + (methodName + "Response"),
                        new XElement(ns + (methodName + "Result"), result))))).ToString();
            }
            finally
            {
                // Cleared even when the method throws, so a later configuration read in this
                // process does not see a finished request.
                HttpContext.Current = null;
            }
        }

        /// <summary>
        /// Supports buffered synchronous use only: the body is written to memory and served when
        /// GetResponse is called.
        /// </summary>
        private sealed class Request : WebRequest
        {
            private readonly Uri _uri;
            private readonly MemoryStream _body = new MemoryStream();
            private readonly WebHeaderCollection _headers = new WebHeaderCollection();

            public Request(Uri uri)
            {
                _uri = uri;
            }

            public override Uri RequestUri => _uri;
            /// <summary>
            /// The setter ignores its value, so the collection that callers add to is the same one
            /// that Serve reads.
            /// </summary>
            public override WebHeaderCollection Headers { get => _headers; set { } }
            public override string Method { get; set; }
            public override string ContentType { get; set; }
            /// <summary>
            /// These properties only hold what the client sets; Serve reads none of them.
            /// </summary>
            public override long ContentLength { get; set; }
            public override int Timeout { get; set; }
            public override ICredentials Credentials { get; set; }
            public override bool UseDefaultCredentials { get; set; }
            public override bool PreAuthenticate { get; set; }
            public override string ConnectionGroupName { get; set; }
            public override IWebProxy Proxy { get; set; }

            public override Stream GetRequestStream()
            {
                return _body;
            }

            public override WebResponse GetResponse()
            {
                // ToArray copies what has been written so far; anything written after GetResponse
                // is not seen.
                return new Response(_uri, Serve(_uri, _headers, _body.ToArray()));
            }
        }

        private sealed class Response : WebResponse
        {
            private readonly Uri _uri;
            private readonly byte[] _body;

            public Response(Uri uri, string envelope)
            {
                _uri = uri;
                // Encoded once as UTF-8, matching the charset in ContentType.
                _body = Encoding.UTF8.GetBytes(envelope);
            }

            public override Uri ResponseUri => _uri;
            public override string ContentType { get => "text/xml; charset=utf-8"; set { } }
            public override long ContentLength { get => _body.Length; set { } }
            public override WebHeaderCollection Headers { get; } = new WebHeaderCollection();

            public override Stream GetResponseStream()
            {
                // Returns a fresh stream on each call, so the body can be read more than once.
                return new MemoryStream(_body);
            }
        }
    }
}
