/*
 * Builds the workflow's ShareBase client against a LoopbackServer that answers three folder
 * listings, then asks for the subfolders of a path inside library 5. The recorded requests show
 * the path resolved one folder level at a time, each step using the id found in the previous
 * listing. Every request carries the token in a PHOENIX-TOKEN authorization.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.ShareBaseClient;
using Xunit;

namespace Meldanix.Tests.Canvas
{
    /// <summary>
    /// The ShareBase client as the workflow builds it (WorkflowUtilsForShareBase.GetShareBaseClient,
    /// used by the ShareBase workflow actions and the workflow configuration's folder lookup),
    /// against a loopback stand-in for the ShareBase server.
    /// </summary>
    public class ShareBaseWorkflowClientTests
    {
        [Fact]
        public void AFolderPathIsWalkedSegmentBySegmentWithTheWorkflowsToken()
        {
            using (var server = new LoopbackServer(new Dictionary<string, string>
            {
                ["GET /api/libraries/5/folders"] = Folders((10, "Claims"), (20, "Other")),
                ["GET /api/folders/10/folders"] = Folders((11, "2024")),
                ["GET /api/folders/11/folders"] = Folders((12, "Open"), (13, "Closed")),
            }))
            {
                var client = WorkflowUtilsForShareBase.GetShareBaseClient(server.Url, "abc", "Meldanix.OnBase.Workflow");

                // The leading backslash, mixed separators and lower-case "claims" require the
                // client to split on both separators and match names regardless of case. Claims
                // gives 10, 2024 gives 11, and the listing for 11 is returned.
                var folders = client.GetFoldersInLibraryAsync(5, @"\claims/2024").Result;

                Assert.Equal(new[] { "Open", "Closed" }, folders.Select(f => f.FolderName));
                Assert.Equal(new[] { "GET /api/libraries/5/folders", "GET /api/folders/10/folders", "GET /api/folders/11/folders" },
                    server.Asked.Select(a => a.Request));
                Assert.All(server.Asked, a => Assert.Equal("PHOENIX-TOKEN abc", a.Authorization));
            }
        }

        private static string Folders(params (long id, string name)[] folders) =>
            "[" + string.Join(",", folders.Select(f => $"{{\"FolderId\":{f.id},\"FolderName\":\"{f.name}\",\"LibraryId\":5,\"Links\":{{}}}}")) + "]";
    }
}
