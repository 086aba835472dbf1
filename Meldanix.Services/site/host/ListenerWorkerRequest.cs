/*
 * Adapts one HttpListenerContext to ASP.NET's worker-request interface so HttpRuntime can process
 * it. Request data (verb, URL parts, endpoints, headers, body) is read from the listener request,
 * and the status, headers and body that ASP.NET writes go straight to the listener response.
 * SplitPath divides the URL path into file path and path info. Nothing is preloaded: the body is
 * read on demand, and EndOfRequest closes the response.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Web;
using System.Web.Hosting;

namespace Meldanix.AppServerHost
{
    /// <summary>
    /// One HttpListener request as ASP.NET sees it: method, headers and body in; status, headers
    /// and body out.
    /// </summary>
    public class ListenerWorkerRequest : SimpleWorkerRequest
    {
        private readonly HttpListenerContext _context;

        /// <summary>
        /// The base receives the page path without its leading slash and the query without its '?'.
        /// Its TextWriter output is discarded because every Send override here writes to the
        /// listener response instead.
        /// </summary>
        public ListenerWorkerRequest(HttpListenerContext context)
            : base(context.Request.Url.AbsolutePath.TrimStart('/'), context.Request.Url.Query.TrimStart('?'), TextWriter.Null)
        {
            _context = context;
        }

        // As IIS does: the file is the path up to its first segment with an extension
        // (Service.asmx, Provider/Method/HttpServiceHandler.ashx); what follows is the path info.
        public override string GetFilePath() => SplitPath(out _);

        public override string GetPathInfo()
        {
            SplitPath(out string pathInfo);
            return pathInfo;
        }

        public override string GetFilePathTranslated() => Path.Combine(GetAppPathTranslated(), GetFilePath().TrimStart('/'));

        /// <summary>
        /// The first '.' in the path marks the file segment, and the next '/' after it starts the
        /// path info; Math.Max keeps the search start at 0 when there is no dot. For
        /// "/P/M/HttpServiceHandler.ashx/x" the file path is "/P/M/HttpServiceHandler.ashx" and the
        /// path info is "/x". For "/P/M" the path info is empty and the file path is the whole
        /// path.
        /// </summary>
        private string SplitPath(out string pathInfo)
        {
            string path = _context.Request.Url.AbsolutePath;
            int end = path.IndexOf('/', Math.Max(path.IndexOf('.'), 0));
            pathInfo = path.IndexOf('.') < 0 || end < 0 ? string.Empty : path.Substring(end);
            return path.Substring(0, path.Length - pathInfo.Length);
        }

        public override string GetHttpVerbName() => _context.Request.HttpMethod;

        public override string GetHttpVersion() => "HTTP/" + _context.Request.ProtocolVersion;

        public override string GetRawUrl() => _context.Request.RawUrl;

        public override string GetRemoteAddress() => _context.Request.RemoteEndPoint.Address.ToString();

        public override int GetRemotePort() => _context.Request.RemoteEndPoint.Port;

        public override string GetLocalAddress() => _context.Request.LocalEndPoint.Address.ToString();

        public override int GetLocalPort() => _context.Request.LocalEndPoint.Port;

        public override string GetServerName() => _context.Request.Url.Host;

        public override string GetKnownRequestHeader(int index) => _context.Request.Headers[GetKnownRequestHeaderName(index)];

        public override string[][] GetUnknownRequestHeaders()
        {
            var headers = new List<string[]>();
            foreach (string name in _context.Request.Headers.AllKeys)
            {
                if (GetKnownRequestHeaderIndex(name) < 0)
                {
                    headers.Add(new[] { name, _context.Request.Headers[name] });
                }
            }
            return headers.ToArray();
        }

        /// <summary>
        /// With nothing preloaded, HttpRuntime reads the whole body through ReadEntityBody, which
        /// returns 0 at the end of the input stream.
        /// </summary>
        public override byte[] GetPreloadedEntityBody() => null;

        public override bool IsEntireEntityBodyIsPreloaded() => false;

        public override int ReadEntityBody(byte[] buffer, int size) => _context.Request.InputStream.Read(buffer, 0, size);

        public override void SendStatus(int statusCode, string statusDescription)
        {
            _context.Response.StatusCode = statusCode;
            _context.Response.StatusDescription = statusDescription;
        }

        public override void SendKnownResponseHeader(int index, string value)
        {
            SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value);
        }

        public override void SendUnknownResponseHeader(string name, string value)
        {
            // Content-Length is set through ContentLength64 rather than as a header, and
            // long.Parse throws on a non-numeric value. Transfer-Encoding, Connection and
            // Keep-Alive are not copied, which leaves framing and connection handling to the
            // listener response.
            if (string.Equals(name, "Content-Length", StringComparison.OrdinalIgnoreCase))
            {
                _context.Response.ContentLength64 = long.Parse(value);
            }
            else if (!string.Equals(name, "Transfer-Encoding", StringComparison.OrdinalIgnoreCase)
                && !string.Equals(name, "Connection", StringComparison.OrdinalIgnoreCase)
                && !string.Equals(name, "Keep-Alive", StringComparison.OrdinalIgnoreCase))
            {
                _context.Response.AppendHeader(name, value);
            }
        }

        public override void SendResponseFromMemory(byte[] data, int length)
        {
            _context.Response.OutputStream.Write(data, 0, length);
        }

        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (var file = File.OpenRead(filename))
            {
                file.Seek(offset, SeekOrigin.Begin);
                var buffer = new byte[64 * 1024];
                // A negative length means up to the end of the file: a 100-byte file with offset
                // 30 and length -1 sends 70 bytes.
                long left = length < 0 ? file.Length - offset : length;
                int read;
                // Copies in 64 KB chunks and stops early if the file ends before length bytes have
                // been read.
                while (left > 0 && (read = file.Read(buffer, 0, (int)Math.Min(buffer.Length, left))) > 0)
                {
                    _context.Response.OutputStream.Write(buffer, 0, read);
                    left -= read;
                }
            }
        }

        public override void SendResponseFromFile(IntPtr handle, long offset, long length)
        {
            throw new NotSupportedException("Responses from file handles are not served by this host.");
        }

        public override void FlushResponse(bool finalFlush)
        {
            _context.Response.OutputStream.Flush();
        }

        public override void EndOfRequest()
        {
            // Closing the response ends the listener request. FlushResponse only flushes and
            // ignores finalFlush.
            _context.Response.Close();
        }
    }
}
