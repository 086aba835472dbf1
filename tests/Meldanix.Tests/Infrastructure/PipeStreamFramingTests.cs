/*
 * Round-trips one object over an anonymous pipe pair: the writer frames it on the server's out
 * end, the reader rebuilds it on the client's in end, and disposing the server ends the stream.
 */
using System.IO.Pipes;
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

        // The rendering services' framing (023, 039, 114): what PipeStreamWriter writes,
        // PipeStreamReader reads back whole, and a closed pipe reads as null.
        [Fact]
        public void AFramedObjectIsReadBackWholeAndAClosedPipeGivesNull()
        {
            using (var server = new AnonymousPipeServerStream(PipeDirection.Out))
            using (var client = new AnonymousPipeClientStream(PipeDirection.In, server.ClientSafePipeHandle))
            {
                var writer = new PipeStreamWriter<RenderRequest>(server);
                var reader = new PipeStreamReader<RenderRequest>(client);

                // Wait and Result block, so the write completes before the read is checked.
                writer.WriteObject(new RenderRequest { Path = @"c:\docs\page 1.tif", Page = 3 }).Wait();
                var read = reader.ReadObject().Result;
                // Disposing the write end closes the pipe, so the later ReadObject sees end of
                // stream and returns null instead of blocking.
                server.Dispose();

                Assert.Equal(@"c:\docs\page 1.tif", read.Path);
                Assert.Equal(3, read.Page);
                Assert.Null(reader.ReadObject().Result);
            }
        }
    }
}
