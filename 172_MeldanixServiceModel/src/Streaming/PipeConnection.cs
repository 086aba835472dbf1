using System;
using System.IO;

namespace Meldanix.ServiceModel.Streaming
{
    /// <summary>
    /// One end of a connected pipe: the stream to read or write, and the connector it came from.
    /// </summary>
    public class PipeConnection
    {
        public PipeConnection(IPipeConnector connector, Stream stream, int maxCacheBytes = int.MaxValue)
        {
            if (connector == null)
                throw new ArgumentNullException(nameof(connector));
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));
            if (maxCacheBytes < 0)
                throw new ArgumentOutOfRangeException(nameof(maxCacheBytes));

            Connector = connector;
            Stream = stream;
            MaxCacheBytes = maxCacheBytes;
        }

        /// <summary>
        /// The connector that made this connection.
        /// </summary>
        public IPipeConnector Connector { get; }

        /// <summary>
        /// The stream of the connection.
        /// </summary>
        public Stream Stream { get; }

        /// <summary>
        /// How many bytes written to the pipe may wait for the reader before the writer waits.
        /// </summary>
        public int MaxCacheBytes { get; }
    }
}
