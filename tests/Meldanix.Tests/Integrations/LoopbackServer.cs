/*
 * Runs an HttpListener on a loopback port and serves requests on a background task until disposed.
 * Each request is appended to Received, and the reply comes from the function passed in. Tests
 * read Received after their calls to check what was sent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Meldanix.Tests.Integrations
{
    /// <summary>
    /// An HTTP listener on a free loopback port that stands for an outside service: it records each
    /// request ("METHOD path?query body") and answers with what the test's function returns.
    /// </summary>
    internal sealed class LoopbackServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        /// <summary>
        /// Appended under a lock from the listener's task, in arrival order.
        /// </summary>
        public readonly List<string> Received = new List<string>();
        public readonly string Url;

        public LoopbackServer(Func<HttpListenerRequest, Tuple<int, string>> answer)
        {
            // Binding a TcpListener to port 0 makes the OS pick a free port; it is stopped at once
            // so the HttpListener can take that port.
            var tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            int port = ((IPEndPoint)tcp.LocalEndpoint).Port;
            tcp.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            _listener.Prefixes.Add(Url);
            _listener.Start();
            Task.Run(() =>
            {
                while (true)
                {
                    HttpListenerContext context;
                    // GetContext throws once the listener is closed, which ends the loop.
                    try { context = _listener.GetContext(); }
                    catch (Exception) { return; }
                    // The body is read in full first, so the recorded entry includes it.
                    string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    lock (Received)
                        Received.Add(context.Request.HttpMethod + " " + context.Request.Url.PathAndQuery + " " + body);
                    Tuple<int, string> reply = answer(context.Request);
                    context.Response.StatusCode = reply.Item1;
                    // A null reply body is sent as empty.
                    byte[] bytes = Encoding.UTF8.GetBytes(reply.Item2 ?? "");
                    // A reply to HEAD carries only the status code, with no body.
                    if (context.Request.HttpMethod != "HEAD")
                    {
                        context.Response.ContentType = "application/xml";
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    }
                    context.Response.Close();
                }
            });
        }

        public void Dispose()
        {
            // Closing makes the pending GetContext throw, so the background loop exits.
            _listener.Close();
        }
    }
}
