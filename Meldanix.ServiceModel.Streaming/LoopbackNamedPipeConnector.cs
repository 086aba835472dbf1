using System;
using System.IO.Pipes;

namespace Meldanix.ServiceModel.Streaming
{
    /// <summary>
    /// Connects the two ends of a named pipe inside this process: what is written to the
    /// connection's Target is read from its Source, and a write blocks while the pipe is full.
    /// </summary>
    public class LoopbackNamedPipeConnector : IPipeConnector
    {
        public PipeConnection Connect(int maxCacheBytes = int.MaxValue)
        {
            if (maxCacheBytes < 0)
                throw new ArgumentOutOfRangeException(nameof(maxCacheBytes));

            var name = "Meldanix.Loopback." + Guid.NewGuid().ToString("N");
            var server = new NamedPipeServerStream(name, PipeDirection.In, 1, PipeTransmissionMode.Byte,
                PipeOptions.Asynchronous, maxCacheBytes, 0);
            try
            {
                var client = new NamedPipeClientStream(".", name, PipeDirection.Out, PipeOptions.Asynchronous);
                try
                {
                    var waiting = server.WaitForConnectionAsync();
                    client.Connect();
                    waiting.Wait();
                    return new PipeConnection(this, server, client, maxCacheBytes);
                }
                catch
                {
                    client.Dispose();
                    throw;
                }
            }
            catch
            {
                server.Dispose();
                throw;
            }
        }
    }
}
