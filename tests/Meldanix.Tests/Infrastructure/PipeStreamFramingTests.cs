using System;
using System.IO.Pipes;
using System.Net;
using System.Text;
using NamedPipeCore.IO;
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

        // PipeStreamWriter waits for the pipe to drain, which Mono on Linux does not support, so the
        // frame it writes (a big-endian length, then UTF-16 JSON) is written here by hand.
        [Fact]
        public void AFramedObjectIsReadBackWholeAndAClosedPipeGivesNull()
        {
            using (var server = new AnonymousPipeServerStream(PipeDirection.Out))
            using (var client = new AnonymousPipeClientStream(PipeDirection.In, server.ClientSafePipeHandle))
            {
                var reader = new PipeStreamReader<RenderRequest>(client);
                var json = Encoding.Unicode.GetBytes("{\"Path\":\"c:\\\\docs\\\\page 1.tif\",\"Page\":3}");
                var length = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(json.Length));
                server.Write(length, 0, length.Length);
                server.Write(json, 0, json.Length);

                var read = reader.ReadObject().Result;
                server.Dispose();

                Assert.Equal(@"c:\docs\page 1.tif", read.Path);
                Assert.Equal(3, read.Page);
                Assert.Null(reader.ReadObject().Result);
            }
        }
    }
}
