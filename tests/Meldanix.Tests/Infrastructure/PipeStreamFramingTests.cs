using System;
using System.Threading;
using NamedPipeCore;
using Xunit;

namespace Meldanix.Tests.Infrastructure
{
    public class PipeStreamFramingTests
    {
        public class RenderRequest
        {
            public string Path { get; set; }
            public int Page { get; set; }
        }

        // The rendering services' transport: a NamedPipeServer answers each framed request on the
        // connection it came in on, as 023, 039 and 114 do.
        [Fact]
        public void ARequestSentOverTheNamedPipeIsAnsweredWhole()
        {
            string pipeName = "meldanix-test-" + Guid.NewGuid().ToString("N");
            var server = new NamedPipeServer<RenderRequest, RenderRequest>(pipeName,
                (connection, request) => connection.PushMessage(new RenderRequest { Path = request.Path, Page = request.Page + 1 }));
            var serverThread = new Thread(server.Start) { IsBackground = true };
            serverThread.Start();

            using (var client = new NamedPipeClient<RenderRequest, RenderRequest>(pipeName, "."))
            {
                client.Start();
                Assert.True(client.PushMessage(new RenderRequest { Path = @"c:\docs\page 1.tif", Page = 3 }).Result);

                RenderRequest answer = client.GetMessage().Result;

                Assert.Equal(@"c:\docs\page 1.tif", answer.Path);
                Assert.Equal(4, answer.Page);
            }
        }
    }
}
