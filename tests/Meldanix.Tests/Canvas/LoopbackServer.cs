/*
 * Starts an HttpListener on a port found by briefly binding a TcpListener to port 0, then serves
 * requests one at a time on a background task until it is disposed. Each request is keyed as
 * method plus path and query, and is recorded with its Authorization header and body. It is
 * answered with the matching JSON, or with status 404 and an empty object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Meldanix.Tests.Canvas
{
    /// <summary>
    /// Stands in for an outside REST server (ShareBase, Content Composer) on a free loopback port:
    /// answers each path with its JSON and records what was asked.
    /// </summary>
    internal sealed class LoopbackServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        /// <summary>
        /// The listener task adds to this list under a lock before it sends the response, so a
        /// caller that has its reply can read its own entry.
        /// </summary>
        public readonly List<(string Request, string Authorization, string Body)> Asked = new List<(string, string, string)>();
        public string Url { get; }

        public LoopbackServer(IDictionary<string, string> answers)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = $"http://127.0.0.1:{port}";
            _listener.Prefixes.Add(Url + "/");
            _listener.Start();
            Task.Run(() =>
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    // GetContext throws once Dispose closes the listener, and returning from the
                    // task ends the loop.
                    try { context = _listener.GetContext(); } catch { return; }
                    string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    string request = context.Request.HttpMethod + " " + context.Request.Url.PathAndQuery;
                    lock (Asked) Asked.Add((request, context.Request.Headers["Authorization"], body));
                    context.Response.StatusCode = answers.TryGetValue(request, out string answer) ? 200 : 404;
                    context.Response.ContentType = "application/json";
                    byte[] bytes = Encoding.UTF8.GetBytes(answer ?? "{}");
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            });
        }

        public void Dispose() => _listener.Close();
    }
}
