using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.ContentComposer;
using Xunit;

namespace Meldanix.Tests.Canvas
{
    /// <summary>
    /// The Content Composer service the bundle workflow actions (085 GenerateBundle, ResumeBundle,
    /// CancelBundle) are handed: registered by ContentComposerProviderInitializer in the program's
    /// container as a typed HTTP client, pointed at the profile's URL, against a loopback stand-in
    /// for the Content Composer server.
    /// </summary>
    public class ContentComposerServiceTests
    {
        [Fact]
        public void TheContainersServiceCreatesACommunicationWithTheDataSelectionAndClosesIt()
        {
            using (var server = new LoopbackServer(new Dictionary<string, string>
            {
                ["POST /communications"] = "{\"mws\":{\"process\":{\"id\":\"p-7\"}}}",
                ["PUT /communications/p-7/state"] = "{}",
            }))
            {
                var service = ServiceProvider.GetRequiredService<IContentComposerService>();
                service.Url = server.Url;

                Assert.True(service.CreateCommunication("tok", "sys1", "Letters", "Workflow", "Claims", "<data/>", out string id));
                Assert.Equal("p-7", id);
                Assert.True(service.CloseCommunication("tok", id, CommunicationStatus.Completed));

                Assert.Equal(new[] { "POST /communications", "PUT /communications/p-7/state" }, server.Asked.Select(a => a.Request));
                Assert.All(server.Asked, a => Assert.Equal("Bearer tok", a.Authorization));
                Assert.Contains("\"bundleSystemOid\":\"sys1\"", server.Asked[0].Body);
                Assert.Contains("\"objectdata\":\"<data/>\"", server.Asked[0].Body);
                Assert.Contains("\"name\":\"DATASELECTION\"", server.Asked[0].Body);
                Assert.Contains("\"action\":\"close\"", server.Asked[1].Body);

                // The commands the Generate and Resume bundle actions start a communication with.
                foreach (var command in new[] { StartCommand.FastClose, StartCommand.StartPreview, StartCommand.ResumeProcessEverything })
                {
                    Assert.True(service.StartCommunication("tok", id, command, out _, out _));
                }
                Assert.Contains("\"command\":\"PRINT_AND_ARCHIVE\"", server.Asked[2].Body);
            }
        }
    }
}
