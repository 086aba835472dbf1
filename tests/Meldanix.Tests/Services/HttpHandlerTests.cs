/*
 * Drives the application server's HTTP handlers in process through a fake ASP.NET worker request,
 * with no server started. The tests cover uploads and downloads against streams placed in the
 * shared stream pool, a compressed request list sent through the optimized pipeline, and routing
 * through a minimal in-process service context. Run loads the logger, configuration and service
 * classes first, then makes the request current only for the handler call. Pooled streams are
 * addressed by the id that PoolStream returns, and each test removes its stream in a finally block
 * or through a removeOnly request. A loopback server makes one upload fail when the stream closes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using Meldanix.Services;
using Meldanix.Services.Common.Services.Http;
using Meldanix.Types;
using Xunit;

namespace Meldanix.Tests.Services
{
    /// <summary>
    /// The application server's handlers that Web.config registers: HttpServiceHandler.ashx
    /// (routed service methods), OptUploadHandler.ashx and DownloadHandler.ashx (FileTransferStream).
    /// </summary>
    public class HttpHandlerTests
    {
        // The request an ASP.NET host would hand the handler; no server is started.
        internal sealed class WorkerRequest : HttpWorkerRequest
        {
            /// <summary>
            /// These are returned as given by the overrides below and nothing is parsed, so the
            /// query string reaches ASP.NET exactly as the test wrote it.
            /// </summary>
            private readonly string _verb, _path, _query;
            private readonly byte[] _body;
            private readonly Dictionary<string, string> _headers;
            /// <summary>
            /// The handler's response body bytes and headers are captured here for the tests to
            /// read afterwards, and header names compare without regard to case.
            /// </summary>
            public readonly MemoryStream Output = new MemoryStream();
            public readonly Dictionary<string, string> ResponseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            public WorkerRequest(string verb, string path, string query, byte[] body, Dictionary<string, string> headers)
            {
                // A null body becomes empty and a null header set becomes a new dictionary.
                _verb = verb; _path = path; _query = query; _body = body ?? new byte[0];
                _headers = headers ?? new Dictionary<string, string>();
                // Content-Length is always set from the body and replaces any value the caller
                // passed, so ASP.NET expects exactly the preloaded bytes.
                _headers["Content-Length"] = _body.Length.ToString();
            }

            public override string GetUriPath() => _path;
            public override string GetQueryString() => _query;
            /// <summary>
            /// The raw URL always carries a question mark, even when the query is empty.
            /// </summary>
            public override string GetRawUrl() => _path + "?" + _query;
            public override string GetFilePath() => _path;
            public override string GetAppPath() => "/";
            public override string GetAppPathTranslated() => Path.GetTempPath();
            /// <summary>
            /// The application root and file paths map into the temp folder, so
            /// /DownloadHandler.ashx becomes DownloadHandler.ashx under Path.GetTempPath().
            /// </summary>
            public override string GetFilePathTranslated() => Path.Combine(Path.GetTempPath(), _path.TrimStart('/'));
            public override string GetHttpVerbName() => _verb;
            public override string GetHttpVersion() => "HTTP/1.1";
            public override string GetRemoteAddress() => "127.0.0.1";
            public override int GetRemotePort() => 0;
            public override string GetLocalAddress() => "127.0.0.1";
            public override int GetLocalPort() => 80;
            public override string GetKnownRequestHeader(int index)
            {
                // Known headers are looked up under ASP.NET's standard name for the index, and a
                // header the test did not set returns null.
                _headers.TryGetValue(GetKnownRequestHeaderName(index), out string value);
                return value;
            }
            /// <summary>
            /// Every other header is passed as unknown, such as guid, checksum or COMPRESSION,
            /// because GetKnownRequestHeaderIndex is negative for names outside the known set.
            /// </summary>
            public override string[][] GetUnknownRequestHeaders() => _headers
                .Where(h => GetKnownRequestHeaderIndex(h.Key) < 0).Select(h => new[] { h.Key, h.Value }).ToArray();
            public override byte[] GetPreloadedEntityBody() => _body;
            /// <summary>
            /// The whole body is declared preloaded, so ASP.NET takes it from
            /// GetPreloadedEntityBody and has nothing left to read.
            /// </summary>
            public override bool IsEntireEntityBodyIsPreloaded() => true;
            public override void SendStatus(int statusCode, string statusDescription) { }
            /// <summary>
            /// Known response headers are stored under their standard names and unknown ones as
            /// given, so tests can read FTS_ERR or pos by name.
            /// </summary>
            public override void SendKnownResponseHeader(int index, string value) => ResponseHeaders[GetKnownResponseHeaderName(index)] = value;
            public override void SendUnknownResponseHeader(string name, string value) => ResponseHeaders[name] = value;
            /// <summary>
            /// Only in-memory response bytes are captured, because the file-based sends below
            /// discard what they are given.
            /// </summary>
            public override void SendResponseFromMemory(byte[] data, int length) => Output.Write(data, 0, length);
            public override void SendResponseFromFile(string filename, long offset, long length) { }
            public override void SendResponseFromFile(IntPtr handle, long offset, long length) { }
            public override void FlushResponse(bool finalFlush) { }
            public override void EndOfRequest() { }
        }

        /// <summary>
        /// Processes one request on a handler and returns its context for the status code. The
        /// response is flushed so buffered output reaches the worker request's Output.
        /// </summary>
        private static HttpContext Run(IHttpHandler handler, WorkerRequest request)
        {
            // Read the configuration first: outside a hosted site, configuration read while a request
            // is current looks for a Web.config of that request. So does the service class scan
            // (some classes read settings as they load): it runs first too.
            Assert.NotNull(Meldanix.Logging.Logger.ILogger);
            Assert.NotNull(Meldanix.Services.Configuration.Config);
            Assert.True(Meldanix.Services.ServiceItemCache.IsServiceProviderDefined("CANVAS"));
            var context = new HttpContext(request);
            // The context is current only for the handler call and is cleared in finally even if
            // the handler throws, so no later test runs with this request current.
            HttpContext.Current = context;
            try
            {
                handler.ProcessRequest(context);
                context.Response.Flush();
            }
            finally
            {
                HttpContext.Current = null;
            }
            return context;
        }

        /// <summary>
        /// Wraps a stream as a streamed file and registers it in the process-wide stream pool. It
        /// returns the lookup id that upload and download requests send as guid.
        /// </summary>
        private static string PoolStream(Stream stream)
        {
            var file = new StreamedFile(stream, "upload.bin");
            StreamService.AddStreamedFileToPool(file, stream);
            return file.LookupId;
        }

        [Fact]
        public void AnUploadIsWrittenToItsPooledStreamAndABadChecksumIsRefused()
        {
            byte[] body = Encoding.ASCII.GetBytes("page one, page two");
            string checksum;
            using (var sha = SHA256.Create())
            {
                // The checksum is the lowercase hex of the body's SHA-256, 64 characters with the
                // dashes removed. The corrupted request below sends 64 zeros, which has the same
                // length but does not match.
                checksum = BitConverter.ToString(sha.ComputeHash(body)).Replace("-", "").ToLowerInvariant();
            }
            var target = new MemoryStream();
            string guid = PoolStream(target);
            try
            {
                var upload = new WorkerRequest("POST", "/OptUploadHandler.ashx", "", body,
                    new Dictionary<string, string> { ["guid"] = guid, ["checksum"] = checksum });
                // With a matching checksum the handler answers 200 and the body lands unchanged in
                // the pooled MemoryStream.
                Assert.Equal(200, Run(new FileUploadHandler(), upload).Response.StatusCode);
                Assert.Equal(body, target.ToArray());

                var corrupted = new WorkerRequest("POST", "/OptUploadHandler.ashx", "", body,
                    new Dictionary<string, string> { ["guid"] = guid, ["checksum"] = new string('0', 64) });
                // The same pooled id sent with a wrong checksum is answered 417.
                Assert.Equal(417, Run(new FileUploadHandler(), corrupted).Response.StatusCode);

                var unknown = new WorkerRequest("POST", "/OptUploadHandler.ashx", "", body,
                    new Dictionary<string, string> { ["guid"] = Guid.NewGuid().ToString() });
                HttpContext refused = Run(new FileUploadHandler(), unknown);
                // An id that is not in the pool is answered 400, and the reason comes back in the
                // FTS_ERR response header.
                Assert.Equal(400, refused.Response.StatusCode);
                Assert.StartsWith("Could not find stream for handle", unknown.ResponseHeaders["FTS_ERR"]);
            }
            finally
            {
                // The stream is removed even when an assertion fails, because the pool outlives
                // this test.
                StreamService.RemoveStreamedFileFromPool(guid);
            }
        }

        [Fact]
        public void ADownloadSendsThePooledStreamFromTheSeekPositionAndRemoveOnlyDropsIt()
        {
            string guid = PoolStream(new MemoryStream(Encoding.ASCII.GetBytes("0123456789")));

            // seek=4 with org=Begin starts the send at byte 4 of 0123456789, so the body is 456789
            // and the pos header reports 4.
            var download = new WorkerRequest("GET", "/DownloadHandler.ashx", "guid=" + guid + "&seek=4&org=Begin", null, null);
            Run(new FileDownloadHandler(), download);
            Assert.Equal("456789", Encoding.ASCII.GetString(download.Output.ToArray()));
            Assert.Equal("4", download.ResponseHeaders["pos"]);

            // A removeOnly request takes the stream out of the pool, and its response body is not
            // checked.
            Run(new FileDownloadHandler(), new WorkerRequest("GET", "/DownloadHandler.ashx", "guid=" + guid + "&removeOnly=1", null, null));
            Assert.False(StreamService.DoesStreamedFileFromPoolExist(guid));
        }

        [Fact]
        public void AnUploadThatTheServerRefusesFailsOnClose()
        {
            // The loopback server answers 404 to the upload handler it does not know.
            using (var server = new Meldanix.Tests.Canvas.LoopbackServer(new Dictionary<string, string>()))
            {
                // The target is a URL the loopback server has no handler for. Setting the length
                // and writing all four bytes succeed, and the refusal only shows as a WebException
                // when Close runs.
                var upload = new FileTransferStream(server.Url + "/AppServer/Service.asmx", (System.Net.CookieContainer)null, Guid.NewGuid());
                upload.SetLength(4);
                upload.Write(new byte[4], 0, 4);
                Assert.Throws<System.Net.WebException>(() => upload.Close());
            }
        }

        [Fact]
        public void TheOptimizedPipelineAnswersACompressedRequestListFromTheClientsSerializer()
        {
            // What OptimizedSoapServiceClient sends for a version 2 client with compression on.
            var requests = new RequestList { LanguageCode = "1033", LanguageCodeUI = "1033" };
            // The tracer request leaves out its delay input, so the service's own
            // missing-parameter error in the answer shows the request made the full round trip.
            requests.Add(new Request { ServiceProvider = "CANVAS", Name = "Diagnostics\\Tracer" });
            byte[] body;
            using (var serializer = new DRANERELSerializerV2())
            using (var buffer = new MemoryStream())
            {
                serializer.Serialize(requests, buffer);
                body = buffer.ToArray();
            }
            var lzf = new Meldanix.Types.Lzf.LZF();
            // The output buffer is one byte shorter than the input, so a zero result from Compress
            // fails the next assertion. A positive result is the compressed length, and the buffer
            // is trimmed to it.
            var compressed = new byte[body.Length - 1];
            int compressedLength = lzf.Compress(body, body.Length, compressed, compressed.Length);
            Assert.True(compressedLength > 0);
            Array.Resize(ref compressed, compressedLength);

            // The flags header marks the body as coming from a version 2 client and as compressed.
            // The COMPRESSION header carries the length of the serialized body before compression.
            var flags = (int)(SerializationFlags.ClientVersion2 | SerializationFlags.Compression);
            var post = new WorkerRequest("POST", "/OptimizedServicePipeline.ashx", "", compressed, new Dictionary<string, string>
            {
                ["x-hylandtypesflags"] = flags.ToString(),
                ["COMPRESSION"] = body.Length.ToString(),
            });
            Run(new ServicePipeline(), post);

            byte[] answer = post.Output.ToArray();
            // The answer's COMPRESSION header gives its uncompressed size. The test treats zero or
            // less as an uncompressed answer and deserializes it as sent.
            int size = int.Parse(post.ResponseHeaders["COMPRESSION"]);
            if (size > 0)
            {
                var expanded = new byte[size];
                // Decompress must produce exactly the announced number of bytes, or the test
                // fails.
                Assert.Equal(size, lzf.Decompress(answer, answer.Length, expanded, size));
                answer = expanded;
            }
            ResponseList responses;
            using (var serializer = new DRANERELSerializerV2())
            {
                responses = serializer.DeserializeResponseList(new MemoryStream(answer));
            }
            Assert.Equal(1, responses.Count);
            Assert.Contains("Required input parameter 'delay' is missing for: Tracer", ((Response)responses[0]).Error.Message);
        }

        // A context for a request that comes in process (named pipe, in-proc client), which
        // HttpServiceHandler.RouteRequest takes.
        private sealed class InProcContext : HttpServiceContext
        {
            /// <summary>
            /// This response keeps only a status code, which starts at 200, and a memory output
            /// stream. Headers added through AddHeader are discarded.
            /// </summary>
            private sealed class InProcResponse : IHttpResponse
            {
                public string CacheControl { get; set; }
                public string ContentType { get; set; }
                public string ContentDisposition { get; set; }
                public string EntityTag { get; set; }
                public DateTime Expires { get; set; }
                public DateTime LastModifiedDate { get; set; }
                public Stream OutputStream { get; } = new MemoryStream();
                public int StatusCode { get; set; } = 200;
                public Stream Stream => OutputStream;
                public void AddHeader(string name, string value) { }
            }

            /// <summary>
            /// A blank authenticator gives routed handlers no signed-in session, which is why the
            /// registered route below answers 403.
            /// </summary>
            public override AuthenticationContextBase AuthenticationContext { get; } = new AuthenticationContext(new BlankAuthenticator(), false);
            public override IHttpRequest Request { get; protected set; }
            public override IHttpResponse Response { get; protected set; } = new InProcResponse();
            /// <summary>
            /// Every parameter and posted file reads as null, so a routed handler sees a request
            /// with no inputs.
            /// </summary>
            public override string Get(string name) => null;
            public override IHttpPostedFile GetFile(string name) => null;
        }

        /// <summary>
        /// Routes a path through the static router with an empty in-process context and returns the
        /// status code the router or handler set.
        /// </summary>
        private static int Route(string path)
        {
            var context = new InProcContext();
            HttpServiceHandler.RouteRequest(path, context, "1033", "1033");
            return context.Response.StatusCode;
        }

        [Fact]
        public void ARoutedJsonRequestWithACharsetGivesItsParametersAndItsBody()
        {
            const string json = "{\"name\":\"value\"}";
            var request = new WorkerRequest("POST", "/HttpServiceHandler.ashx", "", Encoding.UTF8.GetBytes(json),
                new Dictionary<string, string> { ["Content-Type"] = "application/json; charset=utf-8" });
            // The context HttpServiceHandler.ProcessRequest hands its router.
            var context = (HttpServiceContext)Activator.CreateInstance(
                typeof(HttpServiceHandler).GetNestedType("WebServiceContext", System.Reflection.BindingFlags.NonPublic),
                new object[] { new AuthenticationContext(new BlankAuthenticator(), false), new HttpContext(request) });

            // The handler's private context type is built by reflection. A JSON field is read as a
            // parameter even though Content-Type carries a charset suffix, and the body stream
            // still reads back whole after that.
            Assert.Equal("value", context.Get("name"));
            Assert.Equal(json, new StreamReader(context.Request.Stream).ReadToEnd());
        }

        [Fact]
        public void ARegisteredRouteAsksForAuthenticationAndAnUnregisteredOneIsNotFound()
        {
            // Global's start lets the registry find a handler type named with its part's assembly.
            var resolve = typeof(Global).GetMethod("ResolvePartAssembly", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
            // The private static resolver is bound as an AssemblyResolve handler and removed in
            // finally, so other tests run without it.
            var handler = (ResolveEventHandler)Delegate.CreateDelegate(typeof(ResolveEventHandler), resolve);
            AppDomain.CurrentDomain.AssemblyResolve += handler;
            try
            {
                // BatchProcessService.RenderIndexingFormInstance: without a session the request is refused.
                Assert.Equal(403, Route("~/UnityForm/Indexing/Form/HttpServiceHandler.ashx"));
                // No part holds Meldanix.Core.ServiceHandlers.MediaStream.HttpServices.
                Assert.Equal(404, Route("~/MediaStream/GetTheme/HttpServiceHandler.ashx"));
                // A path with no route is answered 404, and that includes the service endpoint
                // itself.
                Assert.Equal(404, Route("~/Service.asmx"));
            }
            finally
            {
                AppDomain.CurrentDomain.AssemblyResolve -= handler;
            }
        }
    }
}
