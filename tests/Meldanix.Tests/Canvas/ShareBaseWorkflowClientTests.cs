using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Meldanix.ShareBaseClient;
using Meldanix.ShareBaseSdk.Models;
using Xunit;

namespace Meldanix.Tests.Canvas
{
    /// <summary>
    /// The ShareBase client as the workflow builds it (WorkflowUtilsForShareBase.GetShareBaseClient,
    /// used by the ShareBase workflow actions and the workflow configuration's folder lookup),
    /// against a loopback stand-in for the ShareBase server on a free port.
    /// </summary>
    public class ShareBaseWorkflowClientTests
    {
        [Fact]
        public void AFolderPathIsWalkedSegmentBySegmentWithTheWorkflowsTokenAndAppHeaders()
        {
            var answers = new Dictionary<string, string>
            {
                ["/api/libraries/5/folders"] = Folders((10, "Claims"), (20, "Other")),
                ["/api/folders/10/folders"] = Folders((11, "2024")),
                ["/api/folders/11/folders"] = Folders((12, "Open"), (13, "Closed")),
            };
            var asked = new List<string>();
            string authorization = null, app = null;

            int port;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            using (var server = new HttpListener())
            {
                server.Prefixes.Add($"http://127.0.0.1:{port}/");
                server.Start();
                Task.Run(() =>
                {
                    while (server.IsListening)
                    {
                        HttpListenerContext context;
                        try { context = server.GetContext(); } catch { return; }
                        lock (asked) asked.Add(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath);
                        authorization = context.Request.Headers["Authorization"];
                        app = context.Request.Headers["x-sharebase-app"];
                        string body;
                        context.Response.StatusCode = answers.TryGetValue(context.Request.Url.AbsolutePath, out body) ? 200 : 404;
                        context.Response.ContentType = "application/json";
                        byte[] bytes = Encoding.UTF8.GetBytes(body ?? "{}");
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        context.Response.Close();
                    }
                });

                var client = WorkflowUtilsForShareBase.GetShareBaseClient($"http://127.0.0.1:{port}", "abc", "Meldanix.OnBase.Workflow");
                IEnumerable<IShareBaseFolder> folders = client.GetFoldersInLibraryAsync(5, @"\claims/2024").Result;

                Assert.Equal(new[] { "Open", "Closed" }, folders.Select(f => f.FolderName));
                Assert.Equal(new[] { "GET /api/libraries/5/folders", "GET /api/folders/10/folders", "GET /api/folders/11/folders" }, asked);
                Assert.Equal("PHOENIX-TOKEN abc", authorization);
                Assert.Equal("Meldanix.OnBase.Workflow", app);
                server.Stop();
            }
        }

        private static string Folders(params (long id, string name)[] folders) =>
            "[" + string.Join(",", folders.Select(f => $"{{\"FolderId\":{f.id},\"FolderName\":\"{f.name}\",\"LibraryId\":5,\"Links\":{{}}}}")) + "]";
    }
}
